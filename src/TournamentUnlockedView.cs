/*
 * Runs a reward popup. ViewLoad stores the parameters, hides the celebration state, sets the
 * localized title and description, and fills the reward grid; the celebration state is shown once
 * the view appears. The first continue click runs a pooled fiber that closes the view, animates
 * the rewards and then calls Completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class TournamentUnlockedView : UIView {
	public GameObject celebrationState;
	
	public RewardGrid rewardGrid;
	public UILabel title;
	public UILabel description;

	private TournamentUnlockedViewParameters parameters;

	/// <summary>
	/// This flag is reset in ViewLoad and blocks repeated continue clicks from starting a second
	/// reward flow.
	/// </summary>
	private bool continueIsClicked;

	public class TournamentUnlockedViewParameters {
		public InventoryItem itemUnlocked;
		public List<ItemAmount> rewards;
		public Action Completed;
	}

	protected override void ViewLoad (object[] parameters) {
		// The first parameter must be a TournamentUnlockedViewParameters, otherwise this cast
		// throws.
		this.parameters = (TournamentUnlockedViewParameters) parameters[0];
		continueIsClicked = false;
		celebrationState.SetActive(false);
		title.text = string.Format(L.Get("You just received {0} FREE Bronze Tickets!"), 3);
		description.text = L.Get("Prove you are the chambeeon by joining a tournament!");
		rewardGrid.Initialize(this.parameters.rewards, true);
	}

	protected override void ViewDidAppear() {
		celebrationState.SetActive(true);
	}

	private void ContinueClicked (UIEvent e) {
		if (continueIsClicked) {
			return;
		}
		continueIsClicked = true;
		FiberCtrl.Pool.Run(RewardFlow(), false);
	}

	private IEnumerator RewardFlow () {
		// The view is closed before the reward grid animates, and Completed runs only after that
		// animation finishes. A null Completed would throw at that point.
		Close(0);
		yield return rewardGrid.Animate(true, true);
		parameters.Completed();
	}
}
