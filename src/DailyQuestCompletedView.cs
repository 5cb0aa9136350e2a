/*
 * Completion notice whose close handler just calls Close(0).
 */
using UnityEngine;

public class DailyQuestCompletedView : UIView {

	private void CloseClicked(UIEvent e) {
		Close(0);
	}
}
