// Stand-in for the game server's feature schedule: which timed features (such as "level-rush") run,
// from when until when (UTC), for which players. It answers from FeatureSchedule.json in the data
// folder, a list of {"Name", "Start", "End"} with an optional "Targeting" ({parameter: value}, such
// as {"network": "Organic"}): a run with one is only for players whose parameters all match. With no
// file, nothing is scheduled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
		public Dictionary<string, string> Targeting { get; set; }
	}

	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "FeatureSchedule.json"); } }

	public static List<ScheduledFeature> GetSchedule(Hashtable targeting)
	{
		return File.Exists(FilePath)
			? JsonSerializer.Deserialize<List<ScheduledFeature>>(File.ReadAllText(FilePath))
				.Where(f => f.Targeting == null || f.Targeting.All(t => Equals(targeting[t.Key], t.Value))).ToList()
			: new List<ScheduledFeature>();
	}
}
