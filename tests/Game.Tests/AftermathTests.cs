/*
 * Drives level 9 to its goal with one tap and checks the aftermath through the PieceCleared event.
 * It checks the powers fired before the aftermath, one rocket per remaining move during it, and
 * aftermath clears scoring five times their points. A separate case checks that the aftermath ends
 * at once when no moves are left.
 */
using Xunit;

public class AftermathTests : PowerTest
{
	[Fact]
	public void TheGoalReachedWithMovesLeftFiresThePowersAndTurnsEachMoveIntoARocket()
	{
		LevelData(9);
		Play(9);
		LevelSession session = Session;
		int powersBefore = 0, rockets = 0;
		// The handler splits clears by the session's InAftermath flag, so one event counts the
		// powers fired before the aftermath and the rockets made during it.
		session.TurnLogic.PieceCleared += (piece, points, hit, merged) =>
		{
			if (piece is PowerPiece && !session.InAftermath)
				powersBefore++;
			if (piece is PowerRocket && session.InAftermath)
				rockets++;
		};
		Tap(40);
		Wait(40f);
		// The bomb and the rocket the level holds, then a rocket for each of the 7 moves left.
		Assert.Equal(2, powersBefore);
		Assert.Equal(7, rockets);
		Assert.Equal(0, session.MovesLeft);
		Assert.Equal(LevelSession.SessionState.Completed, session.State);
		Assert.True(Open<LevelResultView>());
	}

	[Fact]
	public void WhatTheAftermathClearsScoresFiveTimesItsPoints()
	{
		LevelData(9);
		Play(9);
		LevelSession session = Session;
		Tap(40);
		for (int i = 0; i < 40 && !Open<AfterMathView>(); i++)
			Wait(0.5f);
		int before = session.Points, points = 0;
		// Subscribed only once the aftermath view is open, so only aftermath clears add to the
		// expected total; seven rockets alone would give 7 × 5 × 500 = 17500, which the total must
		// exceed.
		session.TurnLogic.PieceCleared += (piece, p, hit, merged) => points += 5 * (piece is PowerRocket ? 500 : 50);
		Wait(40f);
		Assert.True(points > 7 * 5 * 500);
		Assert.Equal(before + points, session.Points);
	}

	[Fact]
	public void AnAftermathWithNoMovesLeftEndsAtOnce()
	{
		LevelSession session = FailLevel(1);
		// The enumerator is drained by hand rather than over engine frames; on a failed session it
		// must finish with InAftermath false.
		System.Collections.IEnumerator run = new AftermathAllAtOnce().Run(session, null);
		while (run.MoveNext())
		{
		}
		Assert.False(session.InAftermath);
	}
}
