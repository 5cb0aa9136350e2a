// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in PlayerPrefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		static string file;

		internal static void Open(string dataFolder)
		{
			file = Path.Combine(dataFolder, "PlayerPrefs.json");
			values = File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
				: new Dictionary<string, JsonElement>();
		}

		static void Put(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			// Every set writes the file at once, while Unity keeps changes in memory until Save or
			// quit.
			Save();
		}

		public static void Save()
		{
			if (file != null)
				File.WriteAllText(file, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Put(key, value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Put(key, value);
		}
	}
}
