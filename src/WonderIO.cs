using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Provides methods for saving data.
/// Can handle serialization of data objects that is of Serializable type
/// </summary>
public class WonderIO {

	private static void SetMonoReflectionSerializer()
	{
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
	}
	

	//internal members
	/// <summary>
	/// Builds the path to a file from the internal save device.
	/// </summary>
	/// <returns>The absolute path to the file</returns>
	/// <param name="filename">Filename.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	private static string BuildPath(string filename, string pathInLocalFolder)
	{
		// All paths live under the persistent data folder joined with forward slashes; a null or
		// empty folder puts the file at the top level.
		string path = Application.persistentDataPath + "/";
		if (!string.IsNullOrEmpty(pathInLocalFolder))
		{
			path += pathInLocalFolder + "/";
		}
		path += filename;

		return path;
	}


	
	//public members
	/// <summary>
	/// Is called to determine wether file exist or not.
	/// </summary>
	/// <returns><c>true</c> if exist<c>false</c> if the file doesn't exist</returns>
	/// <param name="filename">Filename.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static bool FileExists(string filename, string pathInLocalFolder = "")
	{
		bool exist = false;

		// The pair of arguments must match those used for saving, since both go through BuildPath.
		exist = File.Exists(BuildPath(filename, pathInLocalFolder));
		
		return exist;
	}

	/// <summary>
	/// Deletes the file.
	/// </summary>
	/// <param name="filename">Filename.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static void DeleteFile(string filename, string pathInLocalFolder = "")
	{
		if (FileExists(filename, pathInLocalFolder))
		{
			File.Delete(BuildPath(filename, pathInLocalFolder));
		}
	}

	/// <summary>
	/// Saves a serializable object
	/// Can handle serialization of data objects that is of Serializable type.
	/// </summary>
	/// <param name="objectToSave">Object to save. Must be serializable</param>
	/// <param name="filename">Filename.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static void SaveObject<T> (T objectToSave, string filename, string pathInLocalFolder = "")
	{
		// A null object or empty filename is silently skipped.
		if (objectToSave != null && !string.IsNullOrEmpty(filename))
		{
			SetMonoReflectionSerializer();
			XmlSerializer serializer = new XmlSerializer (typeof(T));
			string filePath = BuildPath(filename, pathInLocalFolder);

			try
			{
				// FileMode.Create truncates any existing file, so a failed serialize can leave a
				// partial file; the file is closed either way.
				using FileStream file = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

				serializer.Serialize(file, objectToSave);
			}
			// fix for iOS problem with Unity persistent data
			catch (IOException ex)
			{
				Debug.LogWarning ("WonderIO.SaveObject: Could not open file: " + ex.Message);
			}
		}
	}


	/// <summary>
	/// Loads a serializable object. Can handle serialization of data objects that is of Serializable type.
	/// </summary>
	/// <returns>Loaded object of type T. Which returns default object if there is no file to locate, check with FileExists beforehand.</returns>
	/// <param name="filename">Filename.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static T LoadObject<T>(string filename, string pathInLocalFolder = "")
	{
		T objectToReturn = default(T);

		// A missing file or empty name returns default(T), null for reference types.
		if (!string.IsNullOrEmpty(filename) && FileExists(filename, pathInLocalFolder))
		{
			XmlSerializer serializer = new XmlSerializer (typeof(T));
			try
			{
				// The file and the reader are released even when the file can't be read; that error
				// goes on to the caller.
				using FileStream file = File.Open(BuildPath(filename, pathInLocalFolder), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);

				XmlReaderSettings readerSettings = new XmlReaderSettings();
				// A null resolver keeps external resources named in the file from being fetched
				// while reading.
				readerSettings.XmlResolver = null;
				using XmlReader reader = XmlReader.Create(file, readerSettings);

                object loadedObject = serializer.Deserialize(reader);

				// we'll do it like this as this enables us to return null in case the stream holds null
				objectToReturn = (T)loadedObject;
			}
			// fix for iOS problem with Unity persistent data
			catch (IOException ex)
			{
				Debug.LogWarning("WonderIO.LoadObject: Caught exception: " + ex.Message);
			}
		}

		// if there was no file we will return default progression
		return objectToReturn;
	}

	/// <summary>
	/// Saves text file
	/// </summary>
	/// <param name="content">The items from List will be stored in the file according to 
	/// file type (for example end of line for text file)</param>
	/// <param name="fileName">File name.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static void SaveText(string content, string fileName, string pathInLocalFolder = "")
	{
		File.WriteAllText(BuildPath(fileName, pathInLocalFolder), content);
	}


	/// <summary>
	/// Loads text file
	/// </summary>
	/// <returns>The loaded file</returns>
	/// <param name="fileName">File name to load, must have proper extension.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static string LoadText(string fileName, string pathInLocalFolder = "")
	{
		// Returns the empty string when the file does not exist.
		string text = string.Empty;

		if (FileExists(fileName, pathInLocalFolder))
		{
			text = File.ReadAllText(BuildPath(fileName, pathInLocalFolder));
		}

		// if there was no file return empty string
		return text;
	}


	/// <summary>
	/// Saves a image as JPG format - this could be useful in order to save memory, with a higher quality an image will eat more memory.
	/// </summary>
	/// <param name="texture">Texture to save.</param>
	/// <param name="fileName">Filename to load, it should not contain a file extension.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	/// <param name="jpgQuality">Amount of compression, a higher number gives higher quality and more memory usege.</param>
	public static void SaveImageJPG(Texture2D texture, string fileName, string pathInLocalFolder = "", int jpgQuality = 75)
	{
		// A null texture writes nothing; an existing file of the same name is overwritten.
		if (texture != null)
		{
			// serialize texture
			byte[] bytes = texture.EncodeToJPG(jpgQuality);

			// No extension is added, so the caller's file name decides it.
			using (FileStream stream = File.Open(BuildPath(fileName, pathInLocalFolder), FileMode.Create))
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(bytes);
			}
		}
	}


	/// <summary>
	/// Saves a image as PNG format - this could be useful in order to enable transparency in the texture
	/// </summary>
	/// <param name="texture">Texture to save.</param>
	/// <param name="fileName">Filename to load, it should not contain a file extension.</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static void SaveImagePNG(Texture2D texture, string fileName, string pathInLocalFolder = "")
	{
		// PNG keeps the alpha channel, unlike the JPG variant.
		if (texture != null)
		{
			// serialize texture
			byte[] bytes = texture.EncodeToPNG();

			using (FileStream stream = File.Open(BuildPath(fileName, pathInLocalFolder), FileMode.Create))
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(bytes);
			}
		}
	}


	/// <summary>
	/// Loads a image into texture form, as with all procedural textures you can create these with any dimensions you want,
	/// unlike normal textures where we want numbers that are equal to the power of two. This is a Unity limitation,
	/// it is not certain that this is applicable to other game engine solutions.
	/// </summary>
	/// <returns>Texture2D with the loaded image, if there are any problems the texture will be returned with a default checkmate pattern</returns>
	/// <param name="fileName">Filename to load, it should include the file extension but not the path, which
	/// typically should be inside a IMAGE folder</param>
	/// <param name="pathInLocalFolder">If the file is located in persistant data path, but indide folder, you should include the 
	/// name of that forlder here, remember that it is a path, so if its in a folder inside a folder include that also, example
	/// "someFolderInPersistentDataPath/someFolder/inThisFolder".</param>
	public static Texture2D LoadImage(string fileName, string pathInLocalFolder = "")
	{
		// create loaded image texture with standard checkpattern
		Texture2D loadedImage = new Texture2D(2, 2);

		byte[] bytes = null;

		if (FileExists(fileName, pathInLocalFolder))
		{
			using (FileStream filestream = File.OpenRead(BuildPath(fileName, pathInLocalFolder)))
			{
				// The whole file is read into memory at once, sized from the stream length.
				bytes = new byte[filestream.Length];
				filestream.Read(bytes, 0, bytes.Length);
			}

			// Texture2D.LoadImage accepts PNG or JPG data and replaces the texture contents.
			loadedImage.LoadImage(bytes);
		}

		// if there was no file we will return the image as a checkmate
		return loadedImage;
	}
}
