using System.Collections;
using Synetro;

/// <summary>
/// Asks the player, once past the configured level, whether to allow notifications before the
/// system's prompt is opened, as a popup on the map. The answer is kept and the question never
/// asked again; only a yes opens the system's prompt.
/// </summary>
public class AskForNotificationManager : MapPopupManager.IMapPopup
{
	public interface IAskForNotificationManagerProvider
	{
		AskForNotificationConfig Config { get; }
		OneSignalManager OneSignalManager { get; }
	}

	[ConfigProvider("AskForNotificationConfig")]
	public class AskForNotificationConfig
	{
		// The farthest unlocked level index from which the question is asked.
		[JsonSerializable("LevelRequired")]
		public int LevelRequired { get; set; }
	}

	const string PF_ANSWER = "AskForNotificationAccepted";

	readonly IAskForNotificationManagerProvider provider;

	public AskForNotificationManager(IAskForNotificationManagerProvider provider)
	{
		this.provider = provider;
		MapPopupManager.Instance.RegisterPopupObject(this);
	}

	bool HasAnswered
	{
		get { return SynetroPlayerPrefs.HasKey(PF_ANSWER); }
	}

	public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
	{
		if (!HasAnswered && PuzzleGame.PlayerState.FarthestUnlockedLevelIndex >= provider.Config.LevelRequired)
		{
			popupFlow.AddPopup(Ask());
		}
	}

	private IEnumerator Ask()
	{
		var vs = UIViewManager.Instance.ShowView<PuzzleGame.AskForNotificationView>();
		yield return vs.WaitForClose();
		// The view closes with 1 for yes and 0 for no.
		bool accepted = (int)vs.ClosingResult == 1;
		SynetroPlayerPrefs.SetBool(PF_ANSWER, accepted);
		if (accepted)
		{
			provider.OneSignalManager.RegisterForPushNotifications();
		}
	}
}
