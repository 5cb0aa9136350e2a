/*
 * Shows the first load parameter as its message text.
 */
using UnityEngine;

public class BoosterMessageView : UIView {
	
	public UILabel message;

	protected override void ViewLoad(object[] parameters) {
		message.text = parameters[0] as string;
	}
}
