/*
 * Lock notice that sets its booster icon from a sprite name, if one is passed as the first
 * parameter.
 */
using UnityEngine;

public class BoosterLockedView : UIView {

	[SerializeField]
	private UISprite boosterIcon;
	
	protected override void ViewLoad(object[] parameters) {
		if(parameters.Length > 0)
			boosterIcon.SpriteName = (string)parameters[0];
	}

	private void DismissClicked(UIEvent e) {
		Close(0);
	}
}
