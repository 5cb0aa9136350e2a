/*
 * Drives boosters, the coin shop and lives through the UI, then checks inventory, session and
 * persisted state after each step. Helpers write progress and inventory amounts directly, so each
 * test starts from a chosen point without playing earlier levels. Changes made by reflection to
 * shared booster metadata are queued for undoing, and Dispose runs them together with resetting
 * the billing answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fibers;
using PuzzleGame;
using Synetro;
using UnityEngine;
using Xunit;

// Boosters before and during a level, the free gift, buying with coins, the coin shop,
// booster unlocks and lives.
public class BoosterShopTests : LevelTest, IDisposable
{
	/// <summary>
	/// Undo actions queued by UnlockAt, run in order on Dispose.
	/// </summary>
	readonly List<Action> restore = new List<Action>();

	/// <summary>
	/// Because the class lists IDisposable again, disposal through that interface reaches this
	/// method even though it hides the base one with new. The restores and the billing reset run
	/// before the base cleanup, so the next test sees the asset's own unlock level and unpaid
	/// billing.
	/// </summary>
	public new void Dispose()
	{
		restore.ForEach(a => a());
		Billing.AnswersPaid = false;
		base.Dispose();
	}

	// Booster metadata is a loaded asset that outlives the test: it is put back afterwards.
	void UnlockAt(string booster, int levelIndex)
	{
		// unlockAtLevelIndex is a private instance field reached by reflection; its old value is
		// captured so the queued restore can put it back.
		var field = typeof(BoosterMetaData).GetField("unlockAtLevelIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		BoosterMetaData meta = InventoryManager.Instance.GetMetaData<BoosterMetaData>(booster);
		object old = field.GetValue(meta);
		field.SetValue(meta, levelIndex);
		restore.Add(() => field.SetValue(meta, old));
	}

	static void Completed(int farthest)
	{
		// Sets the farthest completed level directly, which decides below which boosters count as
		// unlocked and which levels are replays.
		UserSettingsManager.Get<MainLevelDatabase.PersistableState>()._farthestCompletedLevelId = farthest;
	}

	static void Own(string item, int amount)
	{
		InventoryManager.Instance.SetAmount(item, amount, "test");
	}

	static int Owned(string item)
	{
		return InventoryManager.Instance.GetAmount(item);
	}

	static void TapName(string name)
	{
		Commands.Tap(name);
		Wait(1f);
	}

	static BoosterButton StartButton(string booster)
	{
		// Matches the start view's buttons by BoosterId compared as a string; First throws if no
		// such button is shown.
		return UIViewManager.Instance.FindView<LevelStartView>().GetComponentsInChildren<BoosterButton>().First(b => (string)b.BoosterId == booster);
	}

	static List<Piece> PiecesOf<T>()
	{
		// Gathers the pieces of type T on active cells, used to count the powers that starting
		// boosters placed.
		return GameBoard.Instance.ActiveCells.Select(c => c.piece).Where(p => p is T).ToList();
	}

	static void StartLevelAndCloseObjective()
	{
		Click("StartLevel");
		// The starting boosters run before the objective view opens.
		for (int i = 0; i < 60 && !Open<LevelObjectiveView>(); i++)
			Wait(1f);
		Click("CloseClicked");
		Wait(3f);
	}

	[Fact]
	public void OnAReplayALockedBoosterOpensTheLockedViewAndOneNotUnlockedDoesNothing()
	{
		Completed(2);
		OpenLevel(1);
		TapName("BoosterBeecasso");
		Assert.False(Open<BoosterLockedView>() || Open<BuyShopItemView>());
		TapName("BoosterBomb");
		Assert.True(Open<BoosterLockedView>());
		// The locked view's first UISprite child must carry the tapped booster's id as its sprite
		// name.
		Assert.Equal("BoosterBomb", UIViewManager.Instance.FindView<BoosterLockedView>().GetComponentInChildren<NinjaUI.UISprite>().SpriteName);
	}

	[Fact]
	public void APreGameBoosterIsBoughtTogglesAndIsUsedUpWhenTheLevelStarts()
	{
		Completed(2);
		Own("Coin", 100);
		OpenLevel(3);
		TapName("BoosterBomb");
		Click("BuyClicked");
		Wait(2f);
		Assert.False(Open<BuyShopItemView>());
		// The bomb costs 50 coins, so 100 owned leaves 50, and the bought booster is selected at
		// once.
		Assert.Equal(50, Owned("Coin"));
		Assert.Equal(1, Owned("BoosterBomb"));
		Assert.True(StartButton("BoosterBomb").Selected);
		// A tap on a selected button clears it and the next tap selects it again, so one bomb is
		// chosen when the level starts.
		TapName("BoosterBomb");
		Assert.False(StartButton("BoosterBomb").Selected);
		TapName("BoosterBomb");
		// The magic booster unlocks on this level: it comes free and chosen.
		Assert.True(StartButton("BoosterMagic").Selected && StartButton("BoosterMagic").Free);
		StartLevelAndCloseObjective();
		// Starting the level spends the chosen bomb, taking the inventory to zero and placing
		// exactly one PowerBomb.
		Assert.Equal(0, Owned("BoosterBomb"));
		Assert.Single(PiecesOf<PowerBomb>());
		PowerMagic magic = (PowerMagic)PiecesOf<PowerMagic>().Single();
		// The magic piece's colour must be one of the level's enabled colours, both compared as
		// strings.
		Assert.Contains((string)magic.ColorToClear, LevelData(3).enabledColors.Select(c => (string)c));
	}

	[Fact]
	public void ThePainterRepaintsOneColour()
	{
		// Unlocking the painter at level index 1 makes it a free choice on level 1.
		UnlockAt("BoosterBeecasso", 1);
		Completed(1);
		OpenLevel(1);
		Assert.True(StartButton("BoosterBeecasso").Free);
		StartLevelAndCloseObjective();
		// Only three distinct colours may remain among Normal pieces once the painter has run.
		Assert.Equal(3, GameBoard.Instance.ActiveCells.Where(c => c.piece is Normal).Select(c => c.piece.MatchFlag).Distinct().Count());
	}

	[Fact]
	public void ThePainterLeavesTheQueensColour()
	{
		UnlockAt("BoosterBeecasso", 1);
		Completed(1);
		Level data = LevelData(1);
		// Red comes first on the board and the queen clears it.
		data.cells[0].piece.id = new PieceId("Normal", "Red");
		// The queen's colour is read from the json field c, here Red.
		data.cells[80].piece = new Level.TileElementInfo { id = new PieceId("PowerMagic", ""), json = "{\"c\": \"Red\"}" };
		OpenLevel(1);
		StartLevelAndCloseObjective();
		List<string> colors = GameBoard.Instance.ActiveCells.Where(c => c.piece is Normal).Select(c => (string)c.piece.MatchFlag).Distinct().ToList();
		// Red must survive among the three colours, so the painter has to choose a colour other
		// than the queen's.
		Assert.Equal(3, colors.Count);
		Assert.Contains("Red", colors);
	}

	[Fact]
	public void ALevelFailedTwiceStartsWithAFreeGift()
	{
		FailLevel(1);
		LevelData(1);
		OpenLevel(1);
		Click("StartLevel");
		Wait(3f);
		// After one failure this click must leave the objective view open and use no gift; after
		// the second failure the same click gives one, counted once in NumFreebieUsed.
		Click("FreeGiftClicked");
		Assert.True(Open<LevelObjectiveView>());
		FailLevel(1);
		LevelData(1);
		OpenLevel(1);
		Click("StartLevel");
		Wait(3f);
		Click("FreeGiftClicked");
		Wait(8f);
		// The first gift is the first of the fixed ones: five more moves.
		Assert.Equal(25, Session.MovesLeft);
		Assert.Equal(1, UserSettingsManager.Get<GameStatsManager.PersistableState>().NumFreebieUsed);
	}

	[Fact]
	public void ClearSingleIsBoughtInTheBarAndHitsTheChosenCellAndItsNeighbours()
	{
		Completed(1);
		Own("Coin", 100);
		PlayLevel(1);
		TapName("BoosterClearSingle");
		Click("BuyClicked");
		Wait(2f);
		Assert.Equal(1, Owned("BoosterClearSingle"));
		// A tap off the board chooses nothing.
		TapName("BoosterClearSingle");
		Assert.Equal(1, Owned("BoosterClearSingle"));
		// A cell with six active neighbours keeps all seven hit cells on the board.
		Hex cell = GameBoard.Instance.ActiveCells.First(c => c.GetActiveNeighboors().Count() == 6);
		List<Hex> hit = cell.GetActiveNeighboors().Concat(new[] { cell }).ToList();
		// Each flower hit of a goal's colour is collected.
		int goalFlowers = hit.Count(c => (string)c.piece.MatchFlag == "Blue" || (string)c.piece.MatchFlag == "Green");
		Tap(cell.Index);
		Wait(6f);
		Assert.Equal(0, Owned("BoosterClearSingle"));
		Assert.Equal(0, Session.MovesUsed);
		// The goal starts at 24 pieces; the booster uses no move, so MovesUsed stays 0 and only
		// the hit goal flowers lower the total.
		Assert.Equal(24 - goalFlowers, Session.TotalGoalAmountLeft);
	}

	[Fact]
	public void ExtraMovesFromTheBarGiveFiveMoves()
	{
		UnlockAt("BoosterExtraMoves", 1);
		Completed(1);
		Own("BoosterExtraMoves", 1);
		PlayLevel(1);
		TapName("BoosterExtraMoves");
		// The chosen booster is applied by the next tap on the board, after which 25 moves must be
		// left and none of the booster in stock.
		Tap(GroupCell().Index);
		Wait(8f);
		Assert.Equal(25, Session.MovesLeft);
		Assert.Equal(0, Owned("BoosterExtraMoves"));
	}

	[Fact]
	public void WithoutEnoughCoinsTheShopOpensAndBillingAddsNothingUnpaid()
	{
		Completed(2);
		Own("Coin", 20);
		OpenLevel(3);
		TapName("BoosterBomb");
		Click("BuyClicked");
		Wait(1f);
		// With 20 coins against a price of 50 the shop opens and shows the 50 needed.
		Assert.Equal("50", Label<ShopView>("neededLabel"));
		Click("BuyCoinsClicked");
		Wait(1f);
		// The first coin purchase comes back unpaid, so coins and paying status stay unchanged;
		// once AnswersPaid is set, the same click takes coins from 20 to 120 and marks the user as
		// paying.
		Assert.Equal(20, Owned("Coin"));
		Assert.Equal(0, Owned("BoosterBomb"));
		Assert.False(UserSettingsManager.Get<InAppPurchaseManager.PersistableState>().IsPayingUser);
		Billing.AnswersPaid = true;
		Click("BuyCoinsClicked");
		Wait(1f);
		Assert.Equal(120, Owned("Coin"));
		Assert.True(UserSettingsManager.Get<InAppPurchaseManager.PersistableState>().IsPayingUser);
	}

	[Fact]
	public void BuyingWithCoinsFliesTheCoins()
	{
		Own("Coin", 100);
		ShopItem item = ShopManager.Instance.GetShopItem("ShopItemBoosterBomb");
		UIViewManager.Instance.ShowView<BuyShopItemView>(item, false);
		Wait(1f);
		Click("BuyClicked");
		Wait(0.5f);
		// Five coin animation clones must be flying, told apart by the (Clone) suffix Unity gives
		// instantiated objects.
		Assert.Equal(5, UIViewManager.Instance.FindOverlay<CurrencyOverlay>().coinAnimator.GetComponentsInChildren<CoinAnimation>().Count(c => c.name.EndsWith("(Clone)")));
		// The counter waits for the coins to land.
		Assert.Equal("100", UIViewManager.Instance.FindOverlay<CurrencyOverlay>().coinButton.coins.text);
		Assert.Equal(50, Owned("Coin"));
	}

	[Fact]
	public void ABoosterUnlockedByProgressIsAnnouncedAndGiven()
	{
		Completed(0);
		CompleteLevel(1);
		Click("NextButtonClicked");
		Wait(6f);
		Assert.True(Open<BoosterUnlockedView>());
		Assert.Equal(3, Owned("BoosterBomb"));
		// Completing level 1 from no progress must leave three bombs and set the bomb's
		// needAttention entry to 1.
		Assert.Equal(1, UserSettingsManager.Get<BoosterManagerPersistableState>().needAttention["BoosterBomb"]);
	}

	[Fact]
	public void WithNoLivesTheMapOpensNoLevelAndSaysWhenTheNextLifeComes()
	{
		Completed(2);
		Own("Life", 1);
		// Using the only life leaves none, so tapping the first map dot must open the no-lives
		// view rather than the level.
		LivesManager.Instance.UseLife();
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>(new MapViewBase.MapViewInitData());
		Wait(5f);
		Commands.Tap("Dot1");
		Wait(2f);
		Assert.True(Open<NoMoreLivesView>());
		// The label may read from 30:00 down to 29:50, allowing up to ten seconds between using
		// the life and reading the view.
		Assert.Matches("Next life in (30:00|29:5[0-9])", Label<NoMoreLivesView>("nextLifeLabel"));
		Click("CloseClicked");
		Wait(2f);
		Assert.False(Open<LevelStartView>());
	}

	[Fact]
	public void LivesComeBackOneByOneUpToTheMaximum()
	{
		Own("Life", 3);
		LivesManager.Instance.Refill();
		var state = UserSettingsManager.Get<LivesManager.PersistableState>();
		// Refilling from three lives schedules the next one about 1800 seconds ahead, with ten
		// seconds allowed for run time.
		Assert.InRange((state.NextLife - DateTime.UtcNow).TotalSeconds, 1790, 1800);
		// NextLife one second in the past makes the next read of Lives count one more; five hours
		// back fills to 5 and resets NextLife to DateHelper.DefaultTime.
		state.NextLife = DateTime.UtcNow.AddSeconds(-1);
		Assert.Equal(4, InventoryManager.Instance.Lives);
		state.NextLife = DateTime.UtcNow.AddHours(-5);
		Assert.Equal(5, InventoryManager.Instance.Lives);
		Assert.Equal(DateHelper.DefaultTime, state.NextLife);
		Assert.Equal(0, LivesManager.Instance.SecondsToNextLife);
	}

	[Fact]
	public void BoostersUnlockAtTheirLevel()
	{
		Completed(0);
		Assert.True(BoosterManager.Instance.IsBoosterUnlocked("BoosterClearSingle"));
		Assert.False(BoosterManager.Instance.IsBoosterUnlocked("BoosterBomb"));
		// At farthest level 0 the bomb is locked, but with the extra argument 2 it counts as
		// unlocked.
		Assert.True(BoosterManager.Instance.IsBoosterUnlocked("BoosterBomb", 2));
		Assert.True(BoosterManager.Instance.IsBoosterUnlockedAtLevelIndex("BoosterMagic", 3));
		Assert.False(BoosterManager.Instance.IsBoosterUnlockedAtLevelIndex("BoosterMagic", 2));
	}

	[Fact]
	public void WithoutEnoughCoinsNothingIsTakenOrGiven()
	{
		Own("Coin", 49);
		ShopItemResult result = ShopItemResult.Bought;
		// BuyShopItem runs as a fiber on the pool; result starts as Bought, so reading Cancelled
		// shows the callback ran.
		FiberCtrl.Pool.Run(ShopManager.Instance.BuyShopItem(ShopManager.Instance.GetShopItem("ShopItemBoosterBomb"), null, r => result = r), false);
		Wait(1f);
		Click("CloseClicked");
		Wait(1f);
		Assert.Equal(ShopItemResult.Cancelled, result);
		Assert.Equal(49, Owned("Coin"));
		Assert.Equal(0, Owned("BoosterBomb"));
	}

	[Fact]
	public void AFreeStartingBoosterIsNotTakenFromTheInventory()
	{
		Completed(2);
		Own("BoosterMagic", 2);
		OpenLevel(3);
		StartLevelAndCloseObjective();
		// Magic is free on level 3 with level 2 completed, so the two owned stay two while one
		// magic piece is still placed.
		Assert.Equal(2, Owned("BoosterMagic"));
		Assert.Single(PiecesOf<PowerMagic>());
	}
}
