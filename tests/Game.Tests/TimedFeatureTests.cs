/*
 * Runs two timed or file-fed features. A scheduled level-rush run whose window spans now starts
 * only when its targeting network matches this install. A finished survey's coin reward is shown
 * on the map once and added to the inventory once.
 */
using System;
using System.IO;
using Synetro;
using Xunit;

public class TimedFeatureTests : LevelTest
{
	[Fact]
	public void AScheduledRunStartsOnlyForTheInstallsTargeting()
	{
		// run stops just before the network value, so each write only appends a network name and
		// the closing brackets. Start an hour ago and End an hour ahead put now inside the window.
		string run = "[{\"Name\":\"level-rush\",\"Start\":\"" + DateTime.UtcNow.AddHours(-1).ToString("o") + "\",\"End\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\",\"Targeting\":{\"network\":\"";
		File.WriteAllText(Path.Combine(dataFolder, "FeatureSchedule.json"), run + "Facebook\"}}]");
		Assert.False(FeatureManager.Instance.ShouldStart("level-rush"));
		File.WriteAllText(Path.Combine(dataFolder, "FeatureSchedule.json"), run + "Organic\"}}]");
		Assert.True(FeatureManager.Instance.ShouldStart("level-rush"));
	}
}

public class SurveyTests : LevelTest
{
	[Fact]
	public void AFinishedSurveysRewardIsShownAndGivenOnce()
	{
		File.WriteAllText(Path.Combine(dataFolder, "Surveys.json"), "[{\"Id\":\"s1\",\"Finished\":true,\"Rewarded\":false,\"Reward\":{\"Items\":[{\"Type\":\"Coin\",\"Amount\":50}]}}]");
		int coins = InventoryManager.Instance.GetAmount(InventoryItem.Coin);
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(3f);
		// The label comes from the survey's single reward item of 50 coins.
		Assert.Equal("50 x Coin", Label<SurveyRewardView>("itemsLabel"));
		Click("ContinueClicked");
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(3f);
		Assert.False(Open<SurveyRewardView>());
		// The second map opening shows no reward, and the coins rose by 50 only once.
		Assert.Equal(coins + 50, InventoryManager.Instance.GetAmount(InventoryItem.Coin));
	}
}
