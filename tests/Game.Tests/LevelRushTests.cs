/*
 * Tests the level rush on the map: its local start on unlocking the trigger level or from a
 * schedule file, its presents on their levels, rewards claimed in order as levels are reached, its
 * countdown and its end. State, Active and Presents read the manager's persisted state, the
 * feature flag and the presents under the map's scroll root each time they are used.
 */
using System;
using System.IO;
using System.Linq;
using Synetro;
using UnityEngine;
using Xunit;

public class LevelRushTests : MapTest
{
	static LevelRushManagerBase.PersistableState State
	{
		get { return LevelRushManagerBase.Instance.GetPersistableState(); }
	}

	static bool Active
	{
		get { return FeatureManager.Instance.IsFeatureActiveOnClient(LevelRushManagerBase.FEATURE_NAME); }
	}

	static LevelRushPresent[] Presents
	{
		get { return UIViewManager.Instance.FindView<MainMapView>().ScrollPanel.ScrollRoot.GetComponentsInChildren<LevelRushPresent>(); }
	}

	// Unlocking level 2, the trigger level, starts a local rush: its start view, then its presents.
	static void StartAtTriggerLevel()
	{
		OpenMap(1, true);
		Assert.True(Open<LevelRushStartView>());
		Click("Dismiss");
		Wait(8f);
	}

	// Wins the next level and returns to the map, which claims what was reached.
	static void ReachNextLevel()
	{
		// After StartAtTriggerLevel only index 0 is completed and 1 is the farthest unlocked. So
		// next is 2, and OpenMap(2) completes 0 and 1, reaching the first present.
		int next = MapsAndLevelsBundle.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelIndex() + 1;
		LevelRushManagerBase.Instance.RefreshPlayerProgress();
		OpenMap(next, true);
	}

	[Fact]
	public void ARushStartsAtItsTriggerLevelAndItsPresentsSitOnTheirLevels()
	{
		StartAtTriggerLevel();
		Assert.True(Active);
		Assert.Equal(1, State.StartLevel);
		// GetComponentsInChildren lists the presents in hierarchy order, and that order is
		// compared here.
		Assert.Equal(new[] { 0, 1 }, Presents.Select(p => p.rewardIndex));
		MapStreamer streamer = UIViewManager.Instance.FindView<MainMapView>().mapStreamer;
		Vector3 dot;
		streamer.TryGetDotPosition(2, out dot);
		// The first present sits level with dot 2, the level after the trigger level, to three
		// decimal places.
		Assert.Equal(dot.y, Presents[0].transform.localPosition.y, 3);
	}

	[Fact]
	public void TappingAPresentShowsWhatItHolds()
	{
		StartAtTriggerLevel();
		Commands.Tap("LevelRushPresent(Clone)");
		Assert.Equal("20 x Coin", Label<LevelRushPresentInfoView>("itemsLabel"));
	}

	[Fact]
	public void ReachingPresentsClaimsTheirRewardsInOrderAndTheLastEndsTheRush()
	{
		StartAtTriggerLevel();
		int coins = InventoryManager.Instance.GetAmount("Coin");
		ReachNextLevel();
		Assert.Equal("20 x Coin", Label<LevelRushRewardView>("itemsLabel"));
		Click("Claim");
		// A second tap while the reward flies finds the claim button gone.
		Assert.False(Commands.Click("Claim"));
		Wait(2f);
		Assert.Equal(coins + 20, InventoryManager.Instance.GetAmount("Coin"));
		Assert.Equal(0, State.LatestRewardClaimed);
		Assert.Equal(new[] { 1 }, Presents.Select(p => p.rewardIndex));
		ReachNextLevel();
		Assert.Equal("1 x BoosterBomb\n50 x Coin", Label<LevelRushRewardView>("itemsLabel"));
		Click("Claim");
		Wait(2f);
		// The first reward's 20 coins and the second's 50 make 70; the booster is not counted
		// here.
		Assert.Equal(coins + 70, InventoryManager.Instance.GetAmount("Coin"));
		Assert.False(Active);
		Assert.Empty(Presents);
	}

	[Fact]
	public void ALevelWonThroughItsFlowClaimsTheRewardAfterTheCloudSyncs()
	{
		// The cloud holds the settings from before the rush, as the story level's end leaves it.
		LevelRushManagerBase.Instance.RefreshPlayerProgress();
		// The sync is a coroutine stepped here with MoveNext until it is done, with no engine
		// frames run between its steps.
		System.Collections.IEnumerator sync = UserSettingsManager.Instance.SyncUserSettingsCr();
		while (sync.MoveNext())
		{
		}
		StartAtTriggerLevel();
		CompleteLevel(1);
		Click("NextButtonClicked");
		Wait(8f);
		SkipBoosterUnlocks();
		Assert.Equal("20 x Coin", Label<LevelRushRewardView>("itemsLabel"));
		Assert.Equal(1, State.StartLevel);
	}

	[Fact]
	public void TheTimeLeftCountsDown()
	{
		StartAtTriggerLevel();
		int left = LevelRushManagerBase.Instance.SecondsLeft;
		// A day is 86400 seconds; the range leaves ten seconds for the time the start took.
		Assert.InRange(left, 86390, 86400);
		// 3725 seconds are 1:02:05. The pattern also takes 1:02:04 in case a second passes before
		// the label is read.
		State.RunningFeature.End = DateTime.UtcNow.AddSeconds(3725);
		UIViewManager.Instance.ShowView<LevelRushStartView>(true);
		Wait(0.1f);
		Assert.Matches("1:02:0[45]", Label<LevelRushStartView>("timeLeftLabel"));
	}

	[Fact]
	public void WhenTheRushEndsItsPresentsGoAndItIsOver()
	{
		StartAtTriggerLevel();
		State.RunningFeature.End = DateTime.UtcNow.AddSeconds(-1);
		OpenMap(2);
		Assert.True(Open<LevelRushEndedView>());
		Click("Dismiss");
		Assert.False(Active);
		Assert.Empty(Presents);
		Assert.Equal(-1, State.StartLevel);
	}

	[Fact]
	public void TheServersScheduleStartsARush()
	{
		// One schedule entry for "level-rush" that started an hour ago and ends in an hour, its
		// times written in the round-trip "o" format.
		File.WriteAllText(Path.Combine(dataFolder, "FeatureSchedule.json"), "[{\"Name\":\"level-rush\",\"Start\":\"" + DateTime.UtcNow.AddHours(-1).ToString("o") + "\",\"End\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\"}]");
		OpenMap(1);
		Assert.True(Open<LevelRushStartView>());
		Assert.True(Active);
		Assert.InRange(LevelRushManagerBase.Instance.SecondsLeft, 3590, 3600);
	}

	[Fact]
	public void NoRushStartsBelowItsLevelOrWithoutRoomForItsRewards()
	{
		File.WriteAllText(Path.Combine(dataFolder, "FeatureSchedule.json"), "[{\"Name\":\"level-rush\",\"Start\":\"" + DateTime.UtcNow.AddHours(-1).ToString("o") + "\",\"End\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\"}]");
		// With no level completed the rush stays off, though it is scheduled.
		OpenMap(0);
		Assert.False(Active);
		// Gate + 1 is the last level, with no levels after it to hold presents.
		OpenMap(Gate + 1, true);
		Assert.False(Active);
	}
}
