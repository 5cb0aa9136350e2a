/*
 * Tells the player how many daily quests were missed. The count comes as an int in the first load
 * parameter.
 */
using UnityEngine;

public class DailyQuestInfoDaysView : UIView {
	
	public UILabel message;

	protected override void ViewLoad(object[] parameters) {
		var missedQuesteCount = (int)parameters[0];
		// Both zero and one use the singular wording.
		if(missedQuesteCount <= 1) {
			message.text = string.Format(L.Get("You missed {0} daily quest!"), missedQuesteCount);
		} else {
			message.text = string.Format(L.Get("You missed {0} daily quests!"), missedQuesteCount);
		}
	}

	private void DismissClicked(UIEvent e) {
		Close(0);
	}
}
