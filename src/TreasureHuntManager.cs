using System;
using System.Collections;
using System.Collections.Generic;
using Synetro;

/// <summary>
/// The treasure hunt: a timed feature ("treasure-hunt") that the server's schedule starts. Its levels
/// are played in order; finishing them all gives the config's reward once, and the hunt ends then or
/// when its time is up.
/// </summary>
public class TreasureHuntManager
{
	public const string FEATURE_NAME = "treasure-hunt";

	public interface ITreasureHuntProvider
	{
		PersistableState PersistableState { get; }
		void ResetPersistableState();
		TreasureHuntLevelDatabase TreasureHuntLevelDatabase { get; }
		IEnumerator ClaimReward();
		IEnumerator ShowEventStartView();
		IEnumerator ShowEventEndedView();
	}

	/// <summary>
	/// The remote configuration of the hunt; the game's own class (TreasureHuntConfigPop) holds the reward.
	/// </summary>
	public abstract class TreasureHuntConfig
	{
	}

	[SettingsProvider("th")]
	public class PersistableState : FeatureManager.IRunningFeaturePersistableState
	{
		public PersistableState()
		{
			ClientStartDate = DateHelper.DefaultTime;
			RunningFeature = new FeatureManager.FeatureScheduleInfo();
			Points = new List<int>();
		}

		[JsonSerializable("csd")] public DateTime ClientStartDate { get; set; }
		[JsonSerializable("rf")] public FeatureManager.FeatureScheduleInfo RunningFeature { get; set; }
		// Best points of the hunt's levels completed so far, in order.
		[JsonSerializable("p", typeof(int))] public List<int> Points { get; set; }

		public string GetFeatureName()
		{
			return FEATURE_NAME;
		}
	}

	public static TreasureHuntManager Instance { get; private set; }

	public ITreasureHuntProvider Provider { get; private set; }

	public TreasureHuntManager(ITreasureHuntProvider provider)
	{
		Instance = this;
		Provider = provider;
		FeatureManager.Instance.RegisterFeaturePersistableStataRetriever(() => Provider.PersistableState);
	}

	public PersistableState State
	{
		get { return Provider.PersistableState; }
	}

	public bool IsActive
	{
		get { return FeatureManager.Instance.IsFeatureActiveOnClient(FEATURE_NAME); }
	}

	public bool AllLevelsCompleted
	{
		get { return State.Points.Count >= Provider.TreasureHuntLevelDatabase.NumberOfAvailableLevels; }
	}

	// The first level not completed yet.
	public LevelProxy NextLevel
	{
		get { return Provider.TreasureHuntLevelDatabase.GetLevel(State.Points.Count); }
	}

	public bool ShouldStart()
	{
		return !IsActive && FeatureManager.Instance.ShouldStart(FEATURE_NAME);
	}

	public bool ShouldEnd()
	{
		return IsActive && (AllLevelsCompleted || FeatureManager.Instance.ShouldEnd(State));
	}

	public IEnumerator Start()
	{
		FeatureManager.Instance.StartFeature(FEATURE_NAME);
		UserSettingsManager.Instance.SaveLocalSettings();
		yield return Provider.ShowEventStartView();
	}

	/// <summary>
	/// The reward when every level was completed, else the ended message; then the hunt's state is
	/// cleared, so the reward can't be claimed again.
	/// </summary>
	public IEnumerator End()
	{
		FeatureManager.Instance.EndFeature(FEATURE_NAME);
		bool completed = AllLevelsCompleted;
		Provider.ResetPersistableState();
		yield return completed ? Provider.ClaimReward() : Provider.ShowEventEndedView();
	}
}
