/*
 * Plays level index 1 through the LevelTest helpers. It checks the start view, what a tap does to
 * moves and points, that the awesome message counts one turn's clears and not a running total, and
 * that a score bar replaced by a rotation stops updating.
 */
using System.Linq;
using Xunit;

public class LevelPlayTests : LevelTest
{
	[Fact]
	public void TheStartViewShowsTheLevelAndStartLevelPlaysIt()
	{
		// Saving the second star threshold gives the level two stars, the count checked on the
		// start view below.
		Level(1).SaveSessionAccomplishment(Level(1).StarThresholds[1]);
		OpenLevel(1);
		// Indices count from zero and labels from one, so index 1 is labelled "Level 2".
		Assert.Equal("Level 2", Label<LevelStartView>("levelLabel"));
		Assert.Equal("12", Label<LevelStartView>("Normal:Blue"));
		Assert.Equal(2, Synetro.UIViewManager.Instance.FindView<LevelStartView>().stars.Count(s => s.activeSelf));
		Click("StartLevel");
		Wait(3f);
		Assert.True(Open<GameView>());
		Assert.Equal(20, Session.MovesLeft);
	}

	[Fact]
	public void DismissLeavesTheLevelUnplayed()
	{
		OpenLevel(1);
		Click("DismissClicked");
		Wait(3f);
		Assert.False(Open<GameView>());
		Assert.False(Level(1).IsCompleted);
	}

	[Fact]
	public void TapOnAGroupClearsItAndUsesAMove()
	{
		PlayLevel(1);
		Hex cell = GroupCell();
		Tap(cell.Index);
		Wait(3f);
		Assert.Equal(19, Session.MovesLeft);
		Assert.True(Session.Points > 0);
		Assert.All(GameBoard.Instance.ActiveCells, c => Assert.NotNull(c.piece));
	}

	[Fact]
	public void ALoneFlowerOrATapBesideTheBoardUsesNoMove()
	{
		PlayLevel(1);
		Tap(LoneCell().Index);
		Wait(2f);
		UnityEngine.Vector3 corner = new UnityEngine.Vector3(2f, 2f, 0f);
		UnityEngine.Input.SetPointer(corner, true);
		UnityEngine.EngineHost.Frame();
		UnityEngine.Input.SetPointer(corner, false);
		Wait(2f);
		Assert.Equal(20, Session.MovesLeft);
		Assert.Equal(0, Session.Points);
	}

	[Fact]
	public void TheAwesomeMessageCountsTheClearsOfOneTurnOnly()
	{
		LevelData(1).collectGoals[0].amount = 100;
		PlayLevel(1);
		int threshold = Synetro.SingletonAsset<ResolverSettings>.Instance.awesomeMessageThreshold;
		int cleared = 0, total = 0;
		Session.TurnLogic.PieceCleared += (p, points, hit, merged) => cleared++;
		// Each turn is asserted to stay within the threshold while the total passes it. With a
		// threshold of 5, turns of 3 and 3 make 6, and still no message may show.
		while (total <= threshold)
		{
			cleared = 0;
			Tap(GroupCell().Index);
			Wait(3f);
			Assert.InRange(cleared, 2, threshold);
			total += cleared;
		}
		// Inactive children are searched too, so any object named AwesomeMessage fails the test
		// even if it is hidden.
		Assert.DoesNotContain(EffectPool.Instance.GetComponentsInChildren<UnityEngine.Transform>(true), t => t.name.StartsWith("AwesomeMessage"));
	}

	[Fact]
	public void AScoreBarRotatedAwayNoLongerFollowsTheSession()
	{
		PlayLevel(1);
		ScoreBar portrait = Synetro.UIViewManager.Instance.FindView<GameView>().ScoreBar;
		Commands.Rotate("1");
		Wait(0.1f);
		Tap(GroupCell().Index);
		Wait(3f);
		Assert.Equal("19", Synetro.UIViewManager.Instance.FindView<GameView>().ScoreBar.MovesLabel.text);
		Assert.Equal("20", portrait.MovesLabel.text);
	}
}
