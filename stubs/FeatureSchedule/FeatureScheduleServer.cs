// Stand-in for the game server's feature schedule: which timed features (such as "level-rush") run,
// from when until when (UTC). It answers from FeatureSchedule.json in the data folder, a list of
// {"Name", "Start", "End"}; with no file, nothing is scheduled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class FeatureScheduleServer
{
	public class ScheduledFeature
	{
		public string Name { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
	}

	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "FeatureSchedule.json"); } }

	public static List<ScheduledFeature> GetSchedule()
	{
		return File.Exists(FilePath)
			? JsonSerializer.Deserialize<List<ScheduledFeature>>(File.ReadAllText(FilePath))
			: new List<ScheduledFeature>();
	}
}
