namespace Synetro {

	/// <summary>
	/// Crash care. Items taken for a level stay saved until the level ends; saved items found at
	/// start-up mean the last session died during a level.
	/// </summary>
	public class UserCareManager {

		const string SavedItemsKey = "UserCareSavedItems";

		public static UserCareManager Instance { get; private set; }

		public bool CrashedInLastSession { get; private set; }

		public UserCareManager() {
			Instance = this;
			CrashedInLastSession = SynetroPlayerPrefs.GetString(SavedItemsKey, "").Length > 0;
		}

		public void ResetCrashCheck() {
			CrashedInLastSession = false;
		}

		public void ClearSavedItems() {
			SynetroPlayerPrefs.SetString(SavedItemsKey, "");
		}
	}
}
