// Stand-in for the OneSignal push SDK: the system's permission prompt that registering opens is
// answered yes, and the permission is recorded in OneSignal.json in the data folder.
using System.IO;
using UnityEngine;

public static class OneSignal
{
	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "OneSignal.json"); } }

	public static bool PermissionGranted { get { return File.Exists(FilePath); } }

	public static void RegisterForPushNotifications()
	{
		File.WriteAllText(FilePath, "{\"permission\":true}");
	}
}
