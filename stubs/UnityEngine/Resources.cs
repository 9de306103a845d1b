// Stand-in for the Unity engine: Resources (host prefabs, .tsv text, blank placeholder art), TextAsset and Sprite, written for this project.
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

		internal static void Clear() { cache.Clear(); }

		public static Object Load(string path) {
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			return Placeholder(typeof(AudioClip), path);
		}

		public static T Load<T>(string path) where T : Object {
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab as T ?? prefab.GetComponent<T>();
			if (typeof(T) == typeof(TextAsset)) return LoadText(path) as T;
			return Placeholder(typeof(T), path) as T;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		static TextAsset LoadText(string path) {
			string key = "TextAsset:" + path;
			if (cache.TryGetValue(key, out Object cached)) return (TextAsset)cached;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".tsv");
			if (!File.Exists(file)) return null;
			var asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			cache[key] = asset;
			return asset;
		}

		/// <summary>
		/// Where Unity returns null for a missing asset, this gives a blank AudioClip, Sprite or
		/// AudioMixer named after the path, cached per type and path.
		/// </summary>
		static Object Placeholder(Type type, string path) {
			if (type != typeof(AudioClip) && type != typeof(Sprite) && type != typeof(AudioMixer)) return null;
			string key = type.Name + ":" + path;
			if (!cache.TryGetValue(key, out Object asset)) {
				asset = (Object)Activator.CreateInstance(type);
				asset.name = Path.GetFileName(path);
				cache[key] = asset;
			}
			return asset;
		}
	}
}
