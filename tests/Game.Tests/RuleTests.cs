/*
 * Checks game rules away from the board. These are which piece counts for a collect goal, that a
 * session on level 2 takes the hard moves and hard goal amounts, how an angle snaps to a
 * Direction, how points map to stars, and that a failed level's continuous-fail count starts again
 * when a different level is failed.
 */
using System.Collections.Generic;
using Synetro;
using Xunit;

public class RuleTests : LevelTest
{
	[Fact]
	public void APieceCountsForAGoalOfItsKindAndColour()
	{
		PieceId redGoal = new PieceId("Normal", "Red");
		Assert.True(global::Level.IsElligableForGoal(redGoal, new PieceId("Normal", "Red")));
		Assert.False(global::Level.IsElligableForGoal(redGoal, new PieceId("Normal", "Blue")));
		// A power piece has no colour of its own, so it never counts for a coloured goal.
		Assert.False(global::Level.IsElligableForGoal(redGoal, new PieceId("PowerRocket", "")));
	}

	[Fact]
	public void AHardLevelCountsItsHardGoalsAndMoves()
	{
		Level data = LevelData(2);
		LevelSession session = new LevelSession(Level(2), new List<LevelFlowBase.SelectedBooster>());
		Assert.Equal(data.movesHard, session.MovesLeft);
		// Only the first two goals' hard amounts are summed, so this passes only while level 2's
		// data holds exactly two collect goals.
		Assert.Equal(data.collectGoals[0].amountHard + data.collectGoals[1].amountHard, session.TotalGoalAmountLeft);
	}

	[Fact]
	public void AnAngleIsTakenToItsNearestDirectionAcrossTheFullTurn()
	{
		Assert.Equal(Direction.Up, Extensions.DirectionExtension.ApproximateFromAngle(340f));
		// -10 and 340 are the same heading twenty degrees apart, so both must land on Up. Negative
		// angles and those near a full turn wrap to the same direction.
		Assert.Equal(Direction.Up, Extensions.DirectionExtension.ApproximateFromAngle(-10f));
		Assert.Equal(Direction.UpLeft, Extensions.DirectionExtension.ApproximateFromAngle(290f));
	}

	[Fact]
	public void StarsComeFromThePointThresholds()
	{
		IList<int> thresholds = Level(1).StarThresholds;
		// A threshold counts at its exact value: one point below the first gives no stars.
		Assert.Equal(0, Level(1).NumberOfStarsFromPoints(thresholds[0] - 1));
		Assert.Equal(1, Level(1).NumberOfStarsFromPoints(thresholds[0]));
		Assert.Equal(3, Level(1).NumberOfStarsFromPoints(thresholds[2]));
	}

	[Fact]
	public void FailsAreCountedForTheSameLevelOnly()
	{
		FailLevel(1);
		LevelSession session = FailLevel(1);
		Assert.Equal(2, session.GetContinuousFailsForThisLevel());
		session = FailLevel(3);
		Assert.Equal(1, session.GetContinuousFailsForThisLevel());
	}
}
