/*
 * On load, fills the bonus drop popup from BonusDropManager. It sets a title with the collected
 * count in singular or plural form, a subtitle with how many more drops are needed, and a progress
 * fill.
 */
using Synetro;
using UnityEngine;

public class BonusDropInfoView : UIView {

	public UILabel title;
	public UILabel subtitle;
	public UIFillModifier progressSprite;

	protected override void ViewLoad(object[] parameters) {

		var bonusDropCollected = BonusDropManager.Instance.DropsCollected;

		if(bonusDropCollected > 1) {
			title.text = string.Format(L.Get("{0} Presents Collected!"), bonusDropCollected);
		} else {
			title.text = string.Format(L.Get("{0} Present Collected!"), bonusDropCollected);
		}


		// For example, 5 required and 3 collected give 2. A result of exactly 1 switches to the
		// singular text.
		var dropsTillPrize = BonusDropManager.Instance.DropsRequiredForPrize - bonusDropCollected;

		var description = string.Format(L.Get("Collect {0} presents and get a booster!"), dropsTillPrize);
		if(dropsTillPrize == 1) {
			description = string.Format(L.Get("Collect {0} present and get a booster!"), dropsTillPrize);
		}

		subtitle.text = description;
		
		progressSprite.FillAmount = Mathf.Lerp(0, 1, BonusDropManager.Instance.NormalizedPrizeProgress);
	}

	private void Dismiss(UIEvent e) {
		Close(0);
	}
}
