using System;
using UnityEngine;

/// <summary>
/// Shows the level's goals and moves before play begins, until the player closes it. When the
/// free gift's rule allows, the player may take it instead.
/// </summary>
public class LevelObjectiveView : UIView
{
	public enum ClosingResult
	{
		Close,
		FreeGiftBought,
		FreeGift,
	}

	public class SetupParameters
	{
		public LevelSession levelSession;
		public Action onClosed;
	}

	[SerializeField] private CollectBoxRow goals;
	[SerializeField] private UILabel movesLabel;
	[SerializeField] private UILabel freeGift;

	private SetupParameters setup;

	protected override void ViewLoad(object[] parameters)
	{
		setup = (SetupParameters)parameters[0];
		goals.CreateGoalBoxes(setup.levelSession.Level);
		movesLabel.text = setup.levelSession.MovesLeft.ToString();
		int fails = Synetro.ConfigurationManager.Get<ExperienceConfig>().FreeGiftAfterFails;
		freeGift.gameObject.SetActive(fails > 0 && setup.levelSession.GetContinuousFailsForThisLevel() >= fails);
	}

	protected override void ViewDidDisappear()
	{
		setup.onClosed();
	}

	private void CloseClicked(UIEvent e)
	{
		Close(ClosingResult.Close);
	}

	private void FreeGiftClicked(UIEvent e)
	{
		if (freeGift.gameObject.activeSelf)
		{
			Close(ClosingResult.FreeGift);
		}
	}
}
