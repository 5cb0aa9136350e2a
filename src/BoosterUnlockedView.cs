/*
 * Reads one parameters object when the view loads, fills the icon and title from the booster's
 * metadata, and shows the summed reward amount. Continue closes the view, and the disappearance
 * hands control back to the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tells the player a booster has unlocked and what they got of it. Completed runs once the view
/// has closed.
/// </summary>
public class BoosterUnlockedView : UIView
{
	public class BoosterUnlockedViewParameters
	{
		public InventoryItem itemUnlocked;
		public List<ItemAmount> rewards;
		public Action Completed;
	}

	[SerializeField] private UISprite boosterIcon;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel rewardLabel;

	private BoosterUnlockedViewParameters parameters;

	protected override void ViewLoad(object[] parameters)
	{
		// The first parameter must be a BoosterUnlockedViewParameters, or the cast throws.
		this.parameters = (BoosterUnlockedViewParameters)parameters[0];
		BBBoosterMetaData metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>(this.parameters.itemUnlocked);
		boosterIcon.SpriteName = metaData.IconSpriteName;
		titleLabel.text = L.Get(metaData.Title);

		// Adds up every reward's amount whatever its item: rewards of 2 and 1 show "x3", and an
		// empty list shows "x0".
		int amount = 0;
		foreach (ItemAmount reward in this.parameters.rewards)
		{
			amount += reward.Amount;
		}
		rewardLabel.text = "x" + amount;
	}

	protected override void ViewDidDisappear()
	{
		parameters.Completed();
	}

	private void ContinueClicked(UIEvent e)
	{
		Close(0);
	}
}
