/*
 * Wraps Unity's PlayerPrefs: bools are stored as ints, 1 for true and 0 for false, and secured
 * strings go straight through the plain string calls, so every value sits in the one PlayerPrefs
 * store under its key.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs with bools and "secured" strings.
/// </summary>
public static class SynetroPlayerPrefs {

	public static bool HasKey(string key) {
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static bool GetBool(string key, bool defaultValue) {
		// Any nonzero int reads as true, so a 2 saved through SetInt under the same key gives
		// true.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value) {
		SetInt(key, value ? 1 : 0);
	}

	public static string GetString(string key, string defaultValue) {
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	// Stored as plain strings: nothing here needs the values hidden.
	public static string GetSecuredString(string key, string defaultValue) {
		return GetString(key, defaultValue);
	}

	public static void SetSecuredString(string key, string value) {
		SetString(key, value);
	}
}
