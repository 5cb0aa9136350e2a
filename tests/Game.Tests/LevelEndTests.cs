using System.Linq;
using Synetro;
using UnityEngine;
using Xunit;

public class LevelEndTests : LevelTest
{
	[Fact]
	public void ReachingTheGoalsCompletesTheLevelWithStarsFromThePoints()
	{
		Level data = LevelData(1);
		data.collectGoals.RemoveAt(1);
		data.collectGoals[0].amount = 2;
		PlayLevel(1);
		MatchFlag blue = data.collectGoals[0].pieceId.MatchFlag;
		TapGroupOf(blue);
		Assert.Equal(0, Session.TotalGoalAmountLeft);
		LevelSession session = Session;
		Wait(40f);
		Assert.Equal(LevelSession.SessionState.Completed, session.State);
		Assert.True(Open<LevelResultView>());
		Assert.True(Level(1).IsCompleted);
		Assert.Equal(Level(1).NumberOfStarsFromPoints(session.Points), Level(1).Stars);
	}

	[Fact]
	public void OutOfMovesOffersMovesForCoins()
	{
		LevelData(1).moves = 1;
		PlayLevel(1);
		TapGroupOf(Session.LevelAsset.collectGoals[0].pieceId.MatchFlag);
		Wait(2f);
		Assert.True(Open<OutOfMovesView>());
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
		LevelData(1).moves = 1;
		PlayLevel(1);
		LevelSession session = Session;
		TapGroupOf(Session.LevelAsset.collectGoals[0].pieceId.MatchFlag);
		Wait(2f);
		Tap(GroupCell().Index);
		Assert.Equal(0, session.MovesLeft);
		Click("GiveUpClicked");
		Wait(3f);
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
}
