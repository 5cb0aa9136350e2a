// Stand-in for the survey service: the surveys this player was offered, whether each was finished,
// its reward (an item package as JSON) and whether that was given, kept in Surveys.json in the data
// folder, a list of {"Id", "Finished", "Rewarded", "Reward"}. With no file there are none.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class SurveyServer
{
	public class Survey
	{
		public string Id { get; set; }
		public bool Finished { get; set; }
		public bool Rewarded { get; set; }
		public JsonNode Reward { get; set; }
	}

	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "Surveys.json"); } }

	static List<Survey> Load()
	{
		return File.Exists(FilePath) ? JsonSerializer.Deserialize<List<Survey>>(File.ReadAllText(FilePath)) : new List<Survey>();
	}

	public static bool HasUnrewardedSurvey()
	{
		return Load().Any(s => s.Finished && !s.Rewarded);
	}

	// The reward of a finished survey, as JSON, marked as given; null when there is none.
	public static string TakeReward()
	{
		List<Survey> surveys = Load();
		Survey survey = surveys.FirstOrDefault(s => s.Finished && !s.Rewarded);
		if (survey == null)
			return null;
		survey.Rewarded = true;
		File.WriteAllText(FilePath, JsonSerializer.Serialize(surveys));
		return survey.Reward.ToJsonString();
	}
}
