// Stand-in for the game's remote-config server: it answers with RemoteConfig.json in the data
// folder, an object with the configs' "Version" and, under each config's name, the values that
// replace the shipped ones; with no file, it has nothing newer than what the game ships.
using System.IO;
using UnityEngine;

public static class RemoteConfigServer
{
	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "RemoteConfig.json"); } }

	// Null when the server has no configs.
	public static string Download()
	{
		return File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;
	}
}
