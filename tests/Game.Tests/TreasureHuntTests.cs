/*
 * Runs the treasure hunt from its schedule file in dataFolder. A hunt whose window spans now
 * starts on the map, and the last level, cut to a two-piece goal, is played to its reward. The
 * reward is checked to be given only once. A hunt started locally with its time already up ends on
 * the map without paying.
 */
using System;
using System.IO;
using Synetro;
using Xunit;

public class TreasureHuntTests : LevelTest
{
	static int Coins
	{
		get { return InventoryManager.Instance.GetAmount(InventoryItem.Coin); }
	}

	static void OpenMap()
	{
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(3f);
	}

	[Fact]
	public void AScheduledHuntStartsItsLevelsPlayAndTheLastGivesTheRewardOnce()
	{
		File.WriteAllText(Path.Combine(dataFolder, "FeatureSchedule.json"), "[{\"Name\":\"treasure-hunt\",\"Start\":\"" + DateTime.UtcNow.AddHours(-1).ToString("o") + "\",\"End\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\"}]");
		OpenMap();
		Assert.Equal("Treasure hunt: level 1 of 2", Label<TreasureHuntRewardInfoView>("progressLabel"));
		// Points added to the hunt's state move it on to its last level, the one NextLevel then
		// gives.
		TreasureHuntManager.Instance.State.Points.Add(500);
		LevelProxy last = TreasureHuntManager.Instance.NextLevel;
		last.UnLoad();
		Level data = (Level)last.LevelAsset;
		// The goal is cut to two pieces, so one tap on a group wins the level.
		data.collectGoals[0].amount = 2;
		Click("PlayClicked");
		Wait(2f);
		Click("StartLevel");
		Wait(3f);
		if (Open<LevelObjectiveView>())
			Click("CloseClicked");
		Wait(2f);
		TapGroupOf(data.collectGoals[0].pieceId.MatchFlag);
		Wait(40f);
		int coins = Coins;
		Click("NextButtonClicked");
		Wait(6f);
		Assert.True(Open<TreasureHuntRewardView>());
		// One hundred coins are given when the reward view opens, and a later map opening neither
		// shows it again nor adds more.
		Assert.Equal(coins + 100, Coins);
		Click("ContinueClicked");
		OpenMap();
		Assert.False(Open<TreasureHuntRewardView>());
		Assert.False(Open<TreasureHuntRewardInfoView>());
		Assert.Equal(coins + 100, Coins);
	}

	[Fact]
	public void AHuntWhoseTimeIsUpEndsWithoutTheReward()
	{
		// A duration of -1 starts the hunt already out of time, so the next map opening ends it.
		FeatureManager.Instance.StartLocalFeature(TreasureHuntManager.FEATURE_NAME, TreasureHuntManager.Instance.State, -1);
		int coins = Coins;
		OpenMap();
		Assert.True(Open<TreasureHuntEndedView>());
		Assert.Equal(coins, Coins);
		Assert.False(TreasureHuntManager.Instance.IsActive);
	}
}
