/*
 * Plays level 0's tutorial. Taps outside a step's cells are ignored, a valid tap spends a move and
 * moves on to the next step, and a tap on the last step closes it without acting on the board.
 */
using Xunit;

public class TutorialTests : LevelTest
{
	[Fact]
	public void TheStepsShowInTurnAndTapsOutsideTheirCellsAreIgnored()
	{
		Level data = LevelData(0);
		PlayLevel(0);
		Assert.Equal(data.tutorialSteps[0].message, Label<TutorialStepView>("message"));
		// Cell 13 lies outside the first step's cells, so no move is spent.
		Tap(13);
		Wait(2f);
		Assert.Equal(data.moves, Session.MovesLeft);
		Tap(40);
		Wait(3f);
		Assert.Equal(data.moves - 1, Session.MovesLeft);
		Assert.Equal(data.tutorialSteps[1].message, Label<TutorialStepView>("message"));
		// A tap anywhere continues, the board under the step takes none.
		Tap(3);
		Wait(2f);
		Assert.False(Open<TutorialStepView>());
		Assert.Equal(data.moves - 1, Session.MovesLeft);
	}
}
