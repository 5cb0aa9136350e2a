using System;
using System.Collections;
using Synetro;

/// <summary>
/// Daily quests: each day (UTC) one level of the DailyQuestLevelDatabase is the quest, in turn.
/// They open once the main map reaches DailyQuestConfig.LevelRequiredForDailyQuests; the days
/// between the last completed quest and today that were not played are told once.
/// </summary>
public class DailyQuestManager : MapPopupManager.IMapPopup {

	[SettingsProvider("dq")]
	public class PersistableState {
		public PersistableState() {
			LastCompletedDay = -1;
			MissedDaysToldDay = -1;
		}

		// Days since DateHelper.DefaultTime.
		[JsonSerializable("cd")]
		public int LastCompletedDay { get; set; }

		[JsonSerializable("md")]
		public int MissedDaysToldDay { get; set; }
	}

	public static DailyQuestManager Instance { get; private set; }

	public DailyQuestManager() {
		Instance = this;
		MapPopupManager.Instance.RegisterPopupObject(this);
	}

	static PersistableState State {
		get { return UserSettingsManager.Get<PersistableState>(); }
	}

	static int Today {
		get { return (int)(DateTime.UtcNow - DateHelper.DefaultTime).TotalDays; }
	}

	static MainLevelDatabase MainLevels {
		get { return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>(); }
	}

	static int LevelRequired {
		get { return ConfigurationManager.Get<DailyQuestConfig>().LevelRequiredForDailyQuests; }
	}

	public bool IsUnlocked {
		get { return MainLevels.GetFarthestUnlockedLevelHumanNumber() >= LevelRequired; }
	}

	public LevelProxy CurrentDailyQuestLevel {
		get {
			DailyQuestLevelDatabase quests = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<DailyQuestLevelDatabase>();
			return quests.GetLevel(Today % quests.NumberOfAvailableLevels);
		}
	}

	public bool IsCurrentDailyQuestCompleted {
		get { return State.LastCompletedDay == Today; }
	}

	public void SubmitCurrentDailyQuestCompletion() {
		State.LastCompletedDay = Today;
		UserSettingsManager.Instance.SaveLocalSettings();
	}

	/// <summary>
	/// The quests missed since the last one completed, the first time it is asked today; else 0.
	/// </summary>
	public int TakeMissedDaysToTell() {
		if (State.LastCompletedDay < 0 || State.MissedDaysToldDay == Today) {
			return 0;
		}
		State.MissedDaysToldDay = Today;
		UserSettingsManager.Instance.SaveLocalSettings();
		return Math.Max(0, Today - State.LastCompletedDay - 1);
	}

	/// <summary>
	/// From the map: the quest view once unlocked, else the view that tells the level needed.
	/// </summary>
	public void ShowDailyQuestView() {
		if (IsUnlocked) {
			UIViewManager.Instance.ShowView<DailyQuestView>(false);
		} else {
			UIViewManager.Instance.ShowView<DailyQuestLockedView>();
		}
	}

	public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow) {
		if (unlockedLevelIndex >= 0 && MainLevels.GetHumanNumber(unlockedLevelIndex) == LevelRequired) {
			popupFlow.AddPopup(ShowUnlockedView(popupFlow));
		}
	}

	IEnumerator ShowUnlockedView(MapPopupManager.PopupFlow popupFlow) {
		yield return UIViewManager.Instance.ShowView<DailyQuestUnlockedView>().WaitForClose();
		// Its dismiss opens the quest view, which opens the level start view when it is closed.
		popupFlow.levelStartViewOpensElsewhere = true;
	}
}
