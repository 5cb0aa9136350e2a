using System.Linq;
using Synetro;
using Xunit;

public class BonusDropTests : LevelTest
{
	// Plays level 2 with a present due at the first refill and taps a group holding it.
	static void CollectAPresent()
	{
		ConfigurationManager.Get<BonusDropConfig>().MovesBetweenDrops = 0;
		PlayLevel(1);
		TapGroupOf(GroupCell().piece.MatchFlag);
		Hex drop = GameBoard.Instance.ActiveCells.First(c => c.piece is BonusDrop && c.GetActiveNeighboors().Any(n => n.piece is Normal && n.piece.MatchFlag == c.piece.MatchFlag));
		Tap(drop.Index);
		Wait(5f);
	}

	[Fact]
	public void APresentIsCollectedOnTheBoardAndExplainsItself()
	{
		CollectAPresent();
		Assert.True(Open<BonusDropFirstTimeView>());
		Assert.True(UserSettingsManager.Get<BonusDropManager.PersistableState>().HasSeenExplanation);
		Assert.Equal(BonusDropManager.Instance.DropsRequiredForPrize, BonusDropManager.Instance.DropsCollected);
	}

	// Returns to the map as a level flow does, which runs the map's popups.
	static void OpenMap()
	{
		Level(0).SaveSessionAccomplishment(100);
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(5f);
	}

	[Fact]
	public void ReachingTheRequiredDropsGivesABoosterOnceEvenOnADoubleTap()
	{
		int bombs = InventoryManager.Instance.GetAmount("BoosterBomb");
		InventoryManager.Instance.SetAmount("BonusDrop", BonusDropManager.Instance.DropsRequiredForPrize, "test");
		OpenMap();
		// Both taps land before the view has closed.
		NinjaUI.UIButton claim = UIViewManager.Instance.FindView<BonusDropRewardView>().GetComponentsInChildren<NinjaUI.UIButton>().First(b => b.methodName == "Claim");
		claim.SendMessage("OnClick");
		claim.SendMessage("OnClick");
		Wait(3f);
		Assert.Equal(bombs + 1, InventoryManager.Instance.GetAmount("BoosterBomb"));
		Assert.Equal(0, BonusDropManager.Instance.DropsCollected);
		Assert.False(Open<BonusDropRewardView>());
	}

	[Fact]
	public void BelowTheRequiredDropsTheMapShowsProgressAndNoPrize()
	{
		InventoryManager.Instance.SetAmount("BonusDrop", 3, "test");
		OpenMap();
		Assert.False(Open<BonusDropRewardView>());
		Click("BonusDropClicked");
		Assert.Equal("3 Presents Collected!", Label<BonusDropInfoView>("title"));
		Assert.Equal("Collect 7 presents and get a booster!", Label<BonusDropInfoView>("subtitle"));
		Assert.Equal(0.3f, UIViewManager.Instance.FindView<BonusDropInfoView>().progressSprite.FillAmount, 3);
	}
}
