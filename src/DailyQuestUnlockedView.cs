/*
 * Dismissing this notice closes it and then opens DailyQuestView.
 */
using UnityEngine;

public class DailyQuestUnlockedView : UIView {

	private void Dismiss(UIEvent e) {
		Close(0);
		UIViewManager.Instance.ShowView<DailyQuestView>(true);
	}
}
