// Stand-in for the Unity engine: Texture2D, encoded and decoded through StbImageWriteSharp and StbImageSharp, written for this project.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
	/// <summary>
	/// Unlike Unity, where Texture2D derives from Texture, this stub derives straight from Object
	/// and keeps only RGBA bytes.
	/// </summary>
	public class Texture2D : Object {
		byte[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		public int width { get; private set; }
		public int height { get; private set; }

		public byte[] EncodeToPNG() {
			using (var stream = new MemoryStream()) {
				new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		public byte[] EncodeToJPG(int quality) {
			using (var stream = new MemoryStream()) {
				new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
				return stream.ToArray();
			}
		}

		public bool LoadImage(byte[] data) {
			try {
				ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = image.Width;
				height = image.Height;
				pixels = image.Data;
				return true;
			} catch (Exception) {
				return false;
			}
		}
	}
}
