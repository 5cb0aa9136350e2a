using System;
using UnityEngine;

/// <summary>
/// Shows the level's goals and moves before play begins, until the player closes it.
/// </summary>
public class LevelObjectiveView : UIView
{
	public enum ClosingResult
	{
		Close,
		FreeGiftBought,
	}

	public class SetupParameters
	{
		public LevelSession levelSession;
		public Action onClosed;
	}

	[SerializeField] private CollectBoxRow goals;
	[SerializeField] private UILabel movesLabel;

	private SetupParameters setup;

	protected override void ViewLoad(object[] parameters)
	{
		setup = (SetupParameters)parameters[0];
		goals.CreateGoalBoxes(setup.levelSession.Level);
		movesLabel.text = setup.levelSession.MovesLeft.ToString();
	}

	protected override void ViewDidDisappear()
	{
		setup.onClosed();
	}

	private void CloseClicked(UIEvent e)
	{
		Close(ClosingResult.Close);
	}
}
