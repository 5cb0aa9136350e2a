/*
 * Reward popup for the bonus drop prize. Claim starts ClaimRewards only once, guarded by the
 * claimed flag. ClaimRewards blocks input, swaps in the disabled button, claims the prize, shows
 * it in the grid and closes the view. It then waits for the grid animation before restoring input
 * and calling finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Synetro;
using UnityEngine;

public class BonusDropRewardView : UIView {

	[SerializeField] private UIInstantiator claimButton;
	[SerializeField] private UIInstantiator claimButtonDisabled;
	[SerializeField] private RewardGrid rewardGrid;
	[SerializeField] private GameObject ornament;

	private bool claimed;
	private Params parameters;

	public class Params {
		public Action finished;
	}

	protected override void ViewLoad(object[] parameterArray) {
		parameters = parameterArray[0] as Params;

		claimButtonDisabled.gameObject.SetActive(false);
		claimButton.gameObject.SetActive(true);
		rewardGrid.gameObject.SetActive(false);
	}

	private void SetClaimButtonEnabled(bool enable) {
		claimButtonDisabled.gameObject.SetActive(!enable);
		claimButton.gameObject.SetActive(enable);
	}

	private IEnumerator ClaimRewards() {

		UICamera.DisableInput();
		SetClaimButtonEnabled(false);
		ornament.SetActive(false);

		var reward = BonusDropManager.Instance.ClaimPrize();

		rewardGrid.Initialize(new List<ItemAmount>() { reward }, true);
		rewardGrid.gameObject.SetActive(true);

		Close(1);
		yield return rewardGrid.Animate(true, true);

		UICamera.EnableInput();
		// This runs only after the animation has ended and input is back on, so the caller
		// continues once the reward has been shown.
		parameters.finished();
	}

	private void Claim(UIEvent e) {
		if(!claimed) {
			claimed = true;
			FiberCtrl.Pool.Run(ClaimRewards(), false);
		}
	}
}
