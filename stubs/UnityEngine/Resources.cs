// Stand-in for the Unity engine: Resources (host prefabs, text files, blank placeholder art), TextAsset and Sprite, written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Audio;

namespace UnityEngine {
	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class Sprite : Object { }

	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".tsv", ".bytes" };

		internal static void Clear() { cache.Clear(); }

		public static Object Load(string path) {
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			return (Object)LoadText(path) ?? Placeholder(typeof(AudioClip), path);
		}

		public static T Load<T>(string path) where T : Object {
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab as T ?? prefab.GetComponent<T>();
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && LoadText(path) is T text) return text;
			return Placeholder(typeof(T), path) as T;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		static TextAsset LoadText(string path) {
			string key = "TextAsset:" + path;
			if (cache.TryGetValue(key, out Object cached)) return (TextAsset)cached;
			foreach (string extension in textExtensions) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (!File.Exists(file)) continue;
				var asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				cache[key] = asset;
				return asset;
			}
			return null;
		}

		static Object Placeholder(Type type, string path) {
			if (type != typeof(AudioClip) && type != typeof(Sprite) && type != typeof(AudioMixer) && type != typeof(Texture2D)) return null;
			string key = type.Name + ":" + path;
			if (!cache.TryGetValue(key, out Object asset)) {
				asset = type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type);
				asset.name = Path.GetFileName(path);
				cache[key] = asset;
			}
			return asset;
		}
	}
}
