/*
 * Plays tournaments through their map and views, feeding the tournament server's state through
 * Tournament.json in dataFolder. The helpers control what is played. TournamentLevelData and
 * EasyTournamentLevel edit a level before it is played. JoinBronze spends a bronze ticket and
 * passes the tutorial. StartTournamentLevel opens the selected level. The tests cover unlocking,
 * joining and its saved lives, a win and a loss, prizes by place, a prize claimed elsewhere,
 * refused dot taps, and when a tournament's end shows. Ending a tournament is done by setting
 * Cloud.Status.End to now.
 */
using System;
using System.IO;
using Synetro;
using UnityEngine;
using Xunit;

public class TournamentTests : LevelTest
{
	// The tournament server's file: this player's scores by level, and those of another entrant.
	void WriteTournament(int period, DateTime end, bool claimed, int playerScore, int otherScore)
	{
		// end is written in the round-trip "o" format, and both entrants' scores sit under level
		// key "0".
		File.WriteAllText(Path.Combine(dataFolder, "Tournament.json"), "{\"Period\":" + period + ",\"Rank\":\"Bronze\",\"End\":\"" + end.ToString("o")
			+ "\",\"Claimed\":" + (claimed ? "true" : "false") + ",\"Scores\":{\"player\":{\"0\":" + playerScore + "},\"Bea\":{\"0\":" + otherScore + "}}}");
	}

	static TournamentManager.PersistableState State
	{
		// Read from UserSettingsManager on each use, so writes to it change the saved tournament
		// state itself.
		get { return UserSettingsManager.Get<TournamentManager.PersistableState>(); }
	}

	static int Amount(InventoryItem item)
	{
		return InventoryManager.Instance.GetAmount(item);
	}

	static Level TournamentLevelData(int index)
	{
		LevelProxy level = MapsAndLevelsBundle.Instance.GetLevelDatabase<TournamentLevelDatabase>().GetLevel(index);
		// UnLoad comes before LevelAsset is read, so the tests edit the level data before they
		// play it.
		level.UnLoad();
		return (Level)level.LevelAsset;
	}

	// The tournament's level, its goal cut to two pieces so one tap wins it.
	static Level EasyTournamentLevel(int index)
	{
		Level data = TournamentLevelData(index);
		// Removes every goal after the first; with three goals it removes two, starting at index
		// 1. The level needs at least one goal.
		data.collectGoals.RemoveRange(1, data.collectGoals.Count - 1);
		data.collectGoals[0].amount = 2;
		return data;
	}

	static void OpenTournamentMap()
	{
		// Unlocked is set straight on the saved state, so the map opens without reaching the
		// required level.
		State.Unlocked = true;
		UIViewManager.Instance.FadeAndSwitchView<TournamentMapView>();
		Wait(2f);
	}

	// Joins a bronze tournament from the map's select view and reads its tutorial.
	static void JoinBronze()
	{
		InventoryManager.Instance.Add(InventoryItem.TicketBronze, 1, "test");
		OpenTournamentMap();
		PickBronze();
	}

	static void PickBronze()
	{
		Click("BronzeClicked");
		Click("JoinClicked");
		Wait(1f);
		// The loop ends only once no tutorial view is open, so each Continue must move the
		// tutorial along.
		while (Open<TournamentTutorialView>())
			Click("ContinueClicked");
		Wait(2f);
	}

	static void StartTournamentLevel()
	{
		Click("StartLevel");
		Wait(3f);
		// The objective popup is closed only when the level shows one.
		if (Open<LevelObjectiveView>())
			Click("CloseClicked");
		Wait(2f);
	}

	[Fact]
	public void ReachingItsLevelUnlocksTournamentsWithThreeFreeBronzeTickets()
	{
		// Lowered so the level that CompleteLevel(1) finishes reaches the requirement.
		ConfigurationManager.Get<TournamentConfig>().LevelNrRequiredForTournament = 3;
		CompleteLevel(1);
		Click("NextButtonClicked");
		Wait(6f);
		// Any booster-unlocked popups that come first are dismissed one at a time before the
		// tournament's own view is checked.
		while (Open<BoosterUnlockedView>())
		{
			Click("ContinueClicked");
			Wait(3f);
		}
		Assert.True(Open<TournamentUnlockedView>());
		Assert.Equal(3, Amount(InventoryItem.TicketBronze));
		Click("ContinueClicked");
		Wait(3f);
		Assert.True(Open<TournamentMapView>());
		Assert.True(Open<TournamentSelectView>());
	}

	[Fact]
	public void TheMapJoinsATournamentByRankWithATicketAndOpensItsFirstLevel()
	{
		InventoryManager.Instance.Add(InventoryItem.TicketBronze, 2, "test");
		OpenTournamentMap();
		// With no silver ticket the silver join is refused, and the select view stays open.
		Click("SilverClicked");
		Click("JoinClicked");
		Assert.True(Open<TournamentSelectView>());
		Click("BronzeClicked");
		Click("JoinClicked");
		Wait(1f);
		Assert.True(Open<TournamentTutorialView>());
		Click("ContinueClicked");
		Click("ContinueClicked");
		Wait(2f);
		// One of the two bronze tickets was spent to join, and the tournament starts with 3 lives.
		Assert.Equal(1, Amount(InventoryItem.TicketBronze));
		Assert.Equal(3, TournamentManager.Instance.Lives);
		Assert.True(TournamentManager.Instance.Cloud.TournamentActive);
		Assert.Equal("Level 1", Label<LevelStartView>("levelLabel"));
		Assert.True(Open<TournamentViewButtons>());
		// The next start, from the saved data, keeps the tournament's lives.
		EngineHost.Reset(dataFolder, 1);
		typeof(LevelRushManagerBase).GetProperty("Instance").SetValue(null, null);
		new ApplicationConfigurator().ConstructObjects(Director.Create());
		UIViewManager.Instance.FadeAndSwitchView<TournamentMapView>();
		Wait(2f);
		Assert.Equal("Lives: 3", Label<TournamentViewButtons>("livesLabel"));
		Assert.Equal("Level 1", Label<LevelStartView>("levelLabel"));
	}

	[Fact]
	public void AWinRecordsTheScoreAndTheNextLevelOpens()
	{
		// Edited before joining, so the level that opens has a single goal of two pieces.
		Level data = EasyTournamentLevel(0);
		JoinBronze();
		StartTournamentLevel();
		LevelSession session = Session;
		TapGroupOf(data.collectGoals[0].pieceId.MatchFlag);
		Wait(40f);
		Click("NextButtonClicked");
		Wait(6f);
		Assert.Equal(LevelSession.SessionState.Completed, session.State);
		// The server file now holds the session's points under the player's id for level key "0".
		Assert.Equal(session.Points, TournamentServer.GetStatus().Scores["player"]["0"]);
		// No unsubmitted score is left once the score has reached the server.
		Assert.Null(TournamentManager.Instance.PersistedUnsubmittedScore);
		// Highest unlocked index 1 is the second level, shown as Level 2.
		Assert.Equal(1, TournamentManager.Instance.GetHighestUnlockedLevel());
		Assert.Equal("Level 2", Label<LevelStartView>("levelLabel"));
	}

	[Fact]
	public void ALossSpendsATournamentLifeNotANormalOne()
	{
		// With a single move, the first tap uses it up and the level is lost.
		TournamentLevelData(0).moves = 1;
		JoinBronze();
		int lives = Amount(InventoryItem.Life);
		StartTournamentLevel();
		TapGroupOf(GroupCell().piece.MatchFlag);
		Wait(2f);
		Click("GiveUpClicked");
		Wait(3f);
		Click("DismissClicked");
		Wait(6f);
		// Tournament lives drop from 3 to 2, while the normal lives counted before the level are
		// unchanged.
		Assert.Equal(2, TournamentManager.Instance.Lives);
		Assert.Equal(lives, Amount(InventoryItem.Life));
		Assert.True(Open<TournamentMapView>());
	}

	[Fact]
	public void AnEndedTournamentShowsItsLeaderboardThenThePrizeForThePlace()
	{
		// Tournament period 4, ended a minute ago and not yet claimed. The player's 3000 against
		// the other entrant's 1000 puts the player first.
		WriteTournament(4, DateTime.UtcNow.AddMinutes(-1), false, 3000, 1000);
		int coins = Amount(InventoryItem.Coin);
		OpenTournamentMap();
		Assert.True(Open<TournamentEndedView>());
		Click("ContinueClicked");
		Wait(0.5f);
		// The leaderboard, result and prize title follow each other on timers, so each label is
		// read after its own wait.
		Assert.Contains("1. player 3000", Label<TournamentLeaderboardView>("standingsLabel"));
		Wait(1f);
		Assert.Equal("You finished #1", Label<TournamentInfoView>("resultLabel"));
		Wait(2f);
		Assert.Equal("You are the chambeeon!", Label<TournamentTutorialView>("titleLabel"));
		Click("ContinueClicked");
		Wait(1f);
		// The first-place bronze prize adds 50 coins and one silver ticket.
		Assert.Equal(coins + 50, Amount(InventoryItem.Coin));
		Assert.Equal(1, Amount("TicketSilver"));
		// The claim is written back to the server file.
		Assert.True(TournamentServer.GetStatus().Claimed);
		Assert.True(Open<TournamentSelectView>());
	}

	[Fact]
	public void APrizeClaimedOnAnotherDeviceIsNotGivenAgain()
	{
		// Same as above, but Claimed is already true, as another device would have left it.
		WriteTournament(4, DateTime.UtcNow.AddMinutes(-1), true, 3000, 1000);
		int coins = Amount(InventoryItem.Coin);
		OpenTournamentMap();
		Click("ContinueClicked");
		Wait(2f);
		Assert.Equal("You have already claimed the reward on another device.", Label<MessageBoxView>("messageLabel"));
		Click("ButtonClicked");
		Wait(1f);
		Assert.Equal(coins, Amount(InventoryItem.Coin));
		Assert.True(Open<TournamentSelectView>());
	}

	[Fact]
	public void ADotTapIsRefusedWhenLockedOrOutOfTournamentLivesWhoseViewSellsNoNormalLivesOrOnceTheTournamentHasEnded()
	{
		JoinBronze();
		// Dismisses the level start view that joining opened.
		Click("DismissClicked");
		Wait(1f);
		// Dot2 is not unlocked yet, so no start view opens.
		Commands.Tap("Dot2");
		Wait(1f);
		Assert.False(Open<LevelStartView>());
		// With no tournament lives, tapping Dot0, an open level, brings up NoMoreLivesView.
		State.Lives = 0;
		Commands.Tap("Dot0");
		Wait(1f);
		Assert.True(Open<NoMoreLivesView>());
		int coins = Amount(InventoryItem.Coin), lives = Amount(InventoryItem.Life);
		// The refill sells nothing here: coins and normal lives stay as they were, and the label
		// still reads 0.
		Click("RefillClicked");
		Wait(1f);
		Assert.Equal(coins, Amount(InventoryItem.Coin));
		Assert.Equal(lives, Amount(InventoryItem.Life));
		Assert.Equal("Lives: 0", Label<NoMoreLivesView>("nextLifeLabel"));
		Click("CloseClicked");
		Wait(1f);
		Assert.False(Open<NoMoreLivesView>());
		Assert.True(Open<TournamentMapView>());
		State.Lives = 3;
		// Lives are restored, so the only reason for the refused tap below is the tournament's
		// end.
		TournamentManager.Instance.Cloud.Status.End = DateTime.UtcNow;
		Wait(1f);
		Assert.True(Open<TournamentEndedView>());
		Commands.Tap("Dot0");
		Wait(1f);
		Assert.False(Open<LevelStartView>());
	}

	[Fact]
	public void TheNextTournamentJoinedOnTheMapEndsThereOnlyWhileTheMapIsOpen()
	{
		// The first ends with the map open: its end, its prize, then the next is joined there.
		JoinBronze();
		Click("DismissClicked");
		// The ticket for the next tournament is added before the first one ends.
		InventoryManager.Instance.Add(InventoryItem.TicketBronze, 1, "test");
		TournamentManager.Instance.Cloud.Status.End = DateTime.UtcNow;
		Wait(1f);
		// The first Continue passes the ended view, the second the prize, and PickBronze then
		// joins the next tournament.
		Click("ContinueClicked");
		Wait(3f);
		Click("ContinueClicked");
		Wait(1f);
		PickBronze();
		Click("DismissClicked");
		// Back on the main map, the next one's end waits for the tournament map.
		Click("BackClicked");
		Wait(3f);
		// This tournament ends while the main map is open, and no ended view appears there.
		TournamentManager.Instance.Cloud.Status.End = DateTime.UtcNow;
		Wait(1f);
		Assert.True(Open<MainMapView>());
		Assert.False(Open<TournamentEndedView>());
	}

	[Fact]
	public void SecondPlaceGetsTheRanksSecondPrize()
	{
		// The other entrant's 3000 beats the player's 1000, so the player is second.
		WriteTournament(4, DateTime.UtcNow.AddMinutes(-1), false, 1000, 3000);
		var update = TournamentManager.Instance.UpdateStatusOrShowDialog(ok => { });
		// The enumerator is run to its end by hand, without frames, so the ended status is loaded
		// before the claim.
		while (update.MoveNext())
		{
		}
		TournamentPrizeConfig prize;
		Assert.True(TournamentManager.Instance.TryClaimRewardAndAddToInventory(out prize));
		// Prizes[1] is the second entry in the bronze list, the one for second place.
		Assert.Same(TournamentManager.Instance.GetRewardsForTournamentRank(TournamentRank.Bronze).Prizes[1], prize);
		Assert.Equal(1, Amount(InventoryItem.TicketBronze));
		// After claiming, the player is no longer joined to a tournament.
		Assert.False(TournamentManager.Instance.Cloud.TournamentJoined);
	}
}
