// Stand-in for Unity's UnityEngine.Resources: Load reads src/Resources/<path>.json (copied beside
// the program) into the asset's serialized fields; a prefab or art that isn't there is a blank
// placeholder built from the requested class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(GameObject));
		}

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset)
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			// A text asset is the file's text; as in Unity, one that isn't there is null.
			if (type == typeof(TextAsset))
				return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
			JsonElement? data = null;
			if (File.Exists(file))
			{
				using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
					data = document.RootElement.Clone();
			}
			asset = Create(Path.GetFileName(path), type, data);
			cache[key] = asset;
			return asset;
		}

		static Object Create(string name, Type type, JsonElement? data)
		{
			type = Serialization.ScriptClass(type, data);
			if (type.IsAbstract)
				return null;
			Object asset;
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, false);
				asset = Serialization.AddPrefabComponent(prefab, type);
			}
			else if (type == typeof(GameObject) || type == typeof(Object))
			{
				// A prefab's data names its components by class.
				GameObject prefab = new GameObject(name, false);
				if (data.HasValue)
					Serialization.FromJson(prefab, data.Value);
				prefab.components.ForEach(c => Serialization.FillBlanks(c, true));
				return prefab;
			}
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
				asset = ScriptableObject.Blank(type);
			else
				asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			if (data.HasValue)
				Serialization.FromJson(asset, data.Value);
			Serialization.FillBlanks(asset, true);
			if (asset is ScriptableObject)
				ScriptableObject.Wake((ScriptableObject)asset);
			return asset;
		}

		// The next Load reads the asset from its file again.
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string key in cache.Where(e => ReferenceEquals(e.Value, assetToUnload)).Select(e => e.Key).ToList())
				cache.Remove(key);
		}
	}
}
