/*
 * Checks how a level ends. Meeting the goals gives stars from points, running out of moves offers
 * moves for coins, and declining that offer fails the level. Quitting from pause abandons the
 * level and costs a life. The result and failed views lead on to the next level, a retry or the
 * map.
 */
using System.Linq;
using Synetro;
using UnityEngine;
using Xunit;

public class LevelEndTests : LevelTest
{
	[Fact]
	public void ReachingTheGoalsCompletesTheLevelWithStarsFromThePoints()
	{
		LevelSession session = CompleteLevel(1);
		Assert.Equal(0, session.TotalGoalAmountLeft);
		Assert.Equal(LevelSession.SessionState.Completed, session.State);
		Assert.True(Open<LevelResultView>());
		Assert.True(Level(1).IsCompleted);
		Assert.Equal(Level(1).NumberOfStarsFromPoints(session.Points), Level(1).Stars);
		// Counts UISprite children named star in the result view, which must equal the stars
		// stored for the level.
		Assert.Equal(Level(1).Stars, UIViewManager.Instance.FindView<LevelResultView>().GetComponentsInChildren<NinjaUI.UISprite>().Count(s => s.SpriteName == "star"));
	}

	[Fact]
	public void OutOfMovesOffersMovesForCoins()
	{
		LevelData(1).moves = 1;
		PlayLevel(1);
		// With one move, a single tap on the first goal's colour uses it up and opens the
		// out-of-moves view.
		TapGroupOf(Session.LevelAsset.collectGoals[0].pieceId.MatchFlag);
		Wait(2f);
		Assert.True(Open<OutOfMovesView>());
		int points = Session.Points;
		Tap(GroupCell().Index);
		// While the offer is open, a tap on the board must add no points.
		Assert.Equal(points, Session.Points);
		int coins = InventoryManager.Instance.GetAmount(InventoryItem.Coin);
		Click("IncreaseMovesClicked");
		Wait(6f);
		Assert.False(Open<OutOfMovesView>());
		Assert.Equal(5, Session.MovesLeft);
		Assert.True(InventoryManager.Instance.GetAmount(InventoryItem.Coin) < coins);
	}

	[Fact]
	public void DecliningTheOfferFailsTheLevel()
	{
		LevelSession session = FailLevel(1);
		Assert.Equal(LevelSession.SessionState.Failed, session.State);
		Assert.True(Open<LevelFailedView>());
	}

	[Fact]
	public void QuittingFromThePauseMenuAbandonsTheLevelAndSpendsALife()
	{
		PlayLevel(1);
		LevelSession session = Session;
		int lives = InventoryManager.Instance.GetAmount(InventoryItem.Life);
		Click("PauseButtonClicked");
		Wait(1f);
		// The pause menu takes a tap on the board under it.
		TapGroupOf(GroupCell().piece.MatchFlag);
		Assert.Equal(0, session.MovesUsed);
		Click("ResumeClicked");
		Wait(1f);
		Assert.Equal(LevelSession.SessionState.Playing, session.State);
		TapGroupOf(GroupCell().piece.MatchFlag);
		Click("PauseButtonClicked");
		Wait(1f);
		Click("QuitClicked");
		Wait(3f);
		Assert.Equal(LevelSession.SessionState.Abandoned, session.State);
		Assert.Equal(lives - 1, InventoryManager.Instance.GetAmount(InventoryItem.Life));
	}

	[Fact]
	public void AFirstWinsResultViewOffersOnlyNextWhichOpensTheNextLevel()
	{
		LevelSession session = CompleteLevel(1);
		Assert.Equal(session.Points.ToString("N0"), Label<LevelResultView>("scoreLabel"));
		// On a first win both Click calls must report false, so only the next button is on offer.
		Assert.False(Commands.Click("RetryButtonClicked"));
		Assert.False(Commands.Click("DismissClicked"));
		Click("NextButtonClicked");
		Wait(6f);
		// Booster unlock announcements may come first, and each is continued until the next
		// level's start view shows.
		while (Open<BoosterUnlockedView>())
		{
			Click("ContinueClicked");
			Wait(3f);
		}
		Assert.Equal("Level 3", Label<LevelStartView>("levelLabel"));
	}

	[Fact]
	public void TheFailedViewRetriesTheLevelOrGoesToTheMap()
	{
		for (int i = 0; i < 3; i++)
			Level(i).SaveSessionAccomplishment(5000);
		FailLevel(1);
		Assert.True(Open<LevelFailedView>());
		Click("RetryButtonClicked");
		Wait(8f);
		// Retry reopens the same level's start view, labelled Level 2 for Level(1), just as
		// completing Level(1) leads to Level 3.
		Assert.Equal("Level 2", Label<LevelStartView>("levelLabel"));
		Click("DismissClicked");
		Wait(3f);
		FailLevel(1);
		Click("DismissClicked");
		Wait(8f);
		Assert.True(Open<MainMapView>());
		Assert.False(Open<LevelStartView>());
	}
}
