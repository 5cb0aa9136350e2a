/*
 * Handles the level-failed screen, closing with a post-level action chosen by the clicked button.
 */
using UnityEngine;

public class LevelFailedView : UIView {

	// Use this for initialization
	protected override void ViewLoad (object[] parameters) {	
		// Stops level music when the view loads.
		AudioManager.Instance.SetMusic(null, true);
	}

	protected void DismissClicked(UIEvent e)
	{
		Close(FlowHelper.PostLevelAction.Exit);
	}

	protected void RetryButtonClicked(UIEvent e)
	{
		Close(FlowHelper.PostLevelAction.ReplayLevel);
	}
}
