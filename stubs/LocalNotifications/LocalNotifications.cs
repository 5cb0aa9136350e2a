// Stand-in for the phone's local notification scheduler: the notifications scheduled, by name, with
// their time (UTC), kept in Notifications.json in the data folder. Nothing is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class LocalNotifications
{
	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "Notifications.json"); } }

	// A notification of the same name is replaced.
	public static void Schedule(string name, DateTime utcTime)
	{
		var scheduled = File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, DateTime>>(File.ReadAllText(FilePath))
			: new Dictionary<string, DateTime>();
		scheduled[name] = utcTime;
		File.WriteAllText(FilePath, JsonSerializer.Serialize(scheduled));
	}
}
