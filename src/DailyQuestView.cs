using UnityEngine;

/// <summary>
/// The day's quest: play it, or see that it is done. Missed days are told over it. Opened with
/// whether the level start view of the map's next level opens when it is dismissed.
/// </summary>
public class DailyQuestView : UIView {

	[SerializeField] private UILabel statusLabel;

	private bool showLevelStartViewOnClose;

	protected override void ViewLoad(object[] parameters) {
		showLevelStartViewOnClose = (bool)parameters[0];
		statusLabel.text = DailyQuestManager.Instance.IsCurrentDailyQuestCompleted
			? L.Get("Quest completed! Come back tomorrow.")
			: L.Get("Today's quest is waiting!");
	}

	protected override void ViewDidAppear() {
		int missedDays = DailyQuestManager.Instance.TakeMissedDaysToTell();
		if (missedDays > 0) {
			UIViewManager.Instance.ShowView<DailyQuestInfoDaysView>(missedDays);
		}
	}

	private void PlayClicked(UIEvent e) {
		if (!DailyQuestManager.Instance.IsCurrentDailyQuestCompleted) {
			Close(0);
			Flow.Start(new DailyQuestFlow(DailyQuestManager.Instance.CurrentDailyQuestLevel, showLevelStartViewOnClose));
		}
	}

	private void DismissClicked(UIEvent e) {
		Close(0);
		if (showLevelStartViewOnClose) {
			Flow.Start(new NormalLevelFlow(SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy()));
		}
	}
}
