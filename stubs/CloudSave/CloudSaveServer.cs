// Stand-in for the game's cloud-save server: it keeps the save it was last sent (the player's
// settings as one JSON text) in CloudSave.json in the data folder, and answers with it. The
// Facebook user the player registered is kept in CloudUser.txt there.
using System.IO;
using UnityEngine;

public static class CloudSaveServer
{
	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "CloudSave.json"); } }

	// Null until a save has been uploaded.
	public static string Download()
	{
		return File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;
	}

	public static void Upload(string save)
	{
		File.WriteAllText(FilePath, save);
	}

	static string UserPath { get { return Path.Combine(EngineHost.DataFolder, "CloudUser.txt"); } }

	// Null until a user has been registered.
	public static string RegisteredFacebookUser()
	{
		return File.Exists(UserPath) ? File.ReadAllText(UserPath) : null;
	}

	public static void RegisterFacebookUser(string facebookId)
	{
		File.WriteAllText(UserPath, facebookId);
	}
}
