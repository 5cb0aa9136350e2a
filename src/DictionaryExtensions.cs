using System.Collections.Generic;

public static class DictionaryExtensions {

	/// <summary>
	/// Adds to the count under key, starting from 0 when the key is new.
	/// </summary>
	public static void IncreaseSafely<K>(this Dictionary<K, int> dictionary, K key, int amount) {
		int value;
		dictionary.TryGetValue(key, out value);
		dictionary[key] = value + amount;
	}
}
