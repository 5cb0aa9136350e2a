/*
 * Covers the presents that drop onto the board and the booster they lead to. It checks collecting
 * one on the board, claiming the prize once when the count reaches the requirement, and the map's
 * progress view below it. Counts are set straight in the inventory under the BonusDrop item.
 */
using System.Linq;
using Synetro;
using Xunit;

public class BonusDropTests : MapTest
{
	// Plays level 2 with presents due at every refill and taps a group holding one.
	static void CollectAPresent()
	{
		ConfigurationManager.Get<BonusDropConfig>().MovesBetweenDrops = 0;
		PlayLevel(1);
		Hex drop = null;
		// Keeps tapping groups until a present sits next to a Normal piece of its own colour, so
		// the tap on it clears a group that includes it.
		while (drop == null)
		{
			TapGroupOf(GroupCell().piece.MatchFlag);
			drop = GameBoard.Instance.ActiveCells.FirstOrDefault(c => c.piece is BonusDrop && c.GetActiveNeighboors().Any(n => n.piece is Normal && n.piece.MatchFlag == c.piece.MatchFlag));
		}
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

	[Fact]
	public void ReachingTheRequiredDropsGivesABoosterOnceEvenOnADoubleTap()
	{
		int bombs = InventoryManager.Instance.GetAmount("BoosterBomb");
		// Setting exactly the required count makes the map offer the reward, and a double click on
		// Claim must still give one bomb and reset the count.
		InventoryManager.Instance.SetAmount("BonusDrop", BonusDropManager.Instance.DropsRequiredForPrize, "test");
		OpenMap(1);
		DoubleClick<BonusDropRewardView>("Claim");
		Wait(3f);
		Assert.Equal(bombs + 1, InventoryManager.Instance.GetAmount("BoosterBomb"));
		Assert.Equal(0, BonusDropManager.Instance.DropsCollected);
		Assert.False(Open<BonusDropRewardView>());
	}

	[Fact]
	public void BelowTheRequiredDropsTheMapShowsProgressAndNoPrize()
	{
		InventoryManager.Instance.SetAmount("BonusDrop", 3, "test");
		OpenMap(1);
		Assert.False(Open<BonusDropRewardView>());
		Click("BonusDropClicked");
		Assert.Equal("3 Presents Collected!", Label<BonusDropInfoView>("title"));
		Assert.Equal("Collect 7 presents and get a booster!", Label<BonusDropInfoView>("subtitle"));
		Assert.Equal(0.3f, UIViewManager.Instance.FindView<BonusDropInfoView>().progressSprite.FillAmount, 3);
	}
}
