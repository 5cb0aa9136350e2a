using System.Collections.Generic;
using com.adjust.sdk;
using Synetro;
using SynetroAnalytics;

/// <summary>
/// The game's analytics: the context the player is in (the master flow, a stack of sub-contexts,
/// the level being played) and the events, each a BasicEvent sent through Adjust.
/// </summary>
public class Analytics : AnalyticsBase
{
	public enum MasterContext
	{
		Main,
		Gate,
		Tournament,
	}

	// The tags of inventory changes.
	public static class Action
	{
		public const string TreasureHunt = "TreasureHunt";
	}

	/// <summary>
	/// The level being played. Not valid outside a level.
	/// </summary>
	public class MissionContext
	{
		public bool IsValid;
		public string GateId;
		public bool IsHard;
		public bool IsTutorial;
		public string LevelContext;
		public int LevelId;
		public string MissionName;
		public string MissionType;
	}

	public static Analytics Instance { get; private set; }

	public OptionalParam<string> masterContext = (string)null;

	public MissionContext missioncontext = new MissionContext();

	readonly List<string> subContexts = new List<string>();

	public Analytics()
	{
		Instance = this;
	}

	// Where the install came from, as Adjust reports it.
	public AdjustAttribution AdjustAttribution
	{
		get { return Adjust.getAttribution(); }
	}

	public void SetMasterContext(MasterContext context)
	{
		masterContext = context.ToString();
	}

	public void AddSubContext(string context)
	{
		subContexts.Add(context);
	}

	public void RemoveSubContext(string context)
	{
		subContexts.Remove(context);
	}

	// The sub-contexts from the outermost, e.g. "Level/Pregame".
	public string GetSubContextStackAsString()
	{
		return string.Join("/", subContexts);
	}

	public void UpdateMissioncontext(LevelProxy level)
	{
		missioncontext = new MissionContext {
			IsValid = true,
			IsHard = level.LevelDifficulty == LevelDifficulty.Hard,
			IsTutorial = ((Level)level.LevelAsset).tutorialSteps.Count > 0,
			LevelContext = level.LevelCollection.GetType().Name,
			LevelId = level.Index,
			MissionName = level.DisplayName,
			MissionType = "level"
		};
	}

	public void InvalidateMissionContext()
	{
		missioncontext = new MissionContext();
	}

	public void RegisterLevelSession(LevelSession session)
	{
	}

	// Sent once the level is unlocked, so the event's user level is the reached one.
	public void LogReachedLevel(LevelProxy level)
	{
		Send("ReachedLevel", new BasicEvent());
	}

	public void LogLevelCompletedFirstTime(LevelProxy level)
	{
		Send("LevelCompletedFirstTime", new BasicEvent());
	}

	static void Send(string eventName, BasicEvent basicEvent)
	{
		var adjustEvent = new AdjustEvent(eventName);
		foreach (KeyValuePair<string, string> parameter in Param.Collect(basicEvent))
		{
			adjustEvent.addCallbackParameter(parameter.Key, parameter.Value);
		}
		Adjust.trackEvent(adjustEvent);
	}
}
