using com.adjust.sdk;
using Synetro;

/// <summary>
/// The game's front for its analytics SDKs. None of them is part of this build, so the contexts and
/// events it is given go nowhere.
/// </summary>
public class Analytics : AnalyticsBase
{
	public enum MasterContext
	{
		Main,
		Tournament,
	}

	// The tags of inventory changes.
	public static class Action
	{
		public const string TreasureHunt = "TreasureHunt";
	}

	public static Analytics Instance { get; private set; }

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
	}

	public void AddSubContext(string context)
	{
	}

	public void RemoveSubContext(string context)
	{
	}

	public void UpdateMissioncontext(LevelProxy level)
	{
	}

	public void InvalidateMissionContext()
	{
	}

	public void RegisterLevelSession(LevelSession session)
	{
	}

	public void LogReachedLevel(LevelProxy level)
	{
	}

	public void LogLevelCompletedFirstTime(LevelProxy level)
	{
	}
}
