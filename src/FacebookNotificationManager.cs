/*
 * Decides when to offer Facebook popups on the map and on the level result screen, and shows or
 * queues them. The outer class only holds one instance of each nested manager. Building each
 * manager registers it with MapPopupManager.Instance, which later calls TryShowPopup with a
 * PopupFlow, and a coroutine is added to that flow when the manager's conditions hold. The
 * play-with-friends manager also keeps player prefs that record whether and when its result-screen
 * popup was shown, so later showings come at least seven days apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Synetro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// A list of the different Facebook notifications possible
public class FacebookNotificationManager
{
	#region Manager Fields

	/// <summary>
	/// Creating this outer object constructs both managers, so MapPopupManager.Instance must
	/// already be usable at that point.
	/// </summary>
	public readonly PlayWithFriendsManager playWithFriends = new PlayWithFriendsManager();
	public readonly SendLivesToFriendsManager sendLivesToFriends = new SendLivesToFriendsManager();
	#endregion

	public class PlayWithFriendsManager : MapPopupManager.IMapPopup
	{
		#region ResultScreen

		private DateTime LastShowedLevelResultPopup
		{
			get
			{
				// Stored without time zone at second precision. ShowResultScreenPopup writes UtcNow, so
				// the difference in TimeSinceLastShowedLevelResultPopup stays consistent.
				string lastTime = SynetroPlayerPrefs.GetString("LastShowedFacebookLoginPopupInLevelResultScreen", DateHelper.DefaultTime.ToString("yyyy-MM-dd HH:mm:ss"));
				return DateTime.ParseExact(lastTime, "yyyy-MM-dd HH:mm:ss", null);
			}
			set
			{
				SynetroPlayerPrefs.SetString("LastShowedFacebookLoginPopupInLevelResultScreen", value.ToString("yyyy-MM-dd HH:mm:ss"));
			}
		}

		private TimeSpan TimeSinceLastShowedLevelResultPopup
		{
			get
			{
				return DateTime.UtcNow - LastShowedLevelResultPopup;
			}
		}
		#endregion

		#region MapPopup
		public FacebookNotification Config
		{
			get
			{
				return ConfigurationManager.Get<FacebookNotification>();
			}
		}

		private bool ShouldShowPopup
		{
			get
			{
				int levelRequirement = Config.LevelRequiredForPlayWithFriendsView;

				if (FacebookUtils.IsLoggedInAndUserRegistered) return false;
				// A zero or negative level requirement in the configuration turns this popup off
				// entirely.
				if (levelRequirement <= 0) return false;
				if (PuzzleGame.PlayerState.FarthestUnlockedLevelIndex < levelRequirement) return false;

				return true;
			}
		}

		public bool ShouldShowPopupInResultView()
		{
			int levelRequirement = Config.LevelRequiredForPlayWithFriendsView;

			if (FacebookUtils.IsLoggedInAndUserRegistered) return false;
			if (levelRequirement <= 0) return false;

			// The first showing skips both the seven-day wait and the farthest-unlocked-level
			// check, while later showings need both; for example, a popup last shown 6.5 days ago
			// gives false.
			if (!SynetroPlayerPrefs.GetBool("HasShownFacebookLoginPopupInLevelResultScreen", false)) return true;

			bool need7Days = TimeSinceLastShowedLevelResultPopup.TotalDays >= 7;

			return need7Days && ShouldShowPopup;
		}

		public IEnumerator ShowResultScreenPopup()
		{
			// Because this is an iterator, these stamps are written only when the coroutine is
			// first advanced, before the view opens, so a view that is closed or abandoned still
			// counts as shown.
			LastShowedLevelResultPopup = DateTime.UtcNow;
			SynetroPlayerPrefs.SetBool("HasShownFacebookLoginPopupInLevelResultScreen", true);
			yield return ShowPopup();
		}

		private IEnumerator ShowPopup()
		{
			UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<PlayWithFriendsView>();
			yield return vs.WaitForClose();
		}

		public PlayWithFriendsManager() : base()
		{
			MapPopupManager.Instance.RegisterPopupObject(this);
		}

		public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
		{
			if (ShouldShowPopup)
			{
				popupFlow.AddPopup(ShowPopup());
			}
		}
		#endregion
	}

	public class SendLivesToFriendsManager : MapPopupManager.IMapPopup
	{
		#region MapPopup

		private static bool ShouldShowPopup
		{
			get
			{
				return Director.Get<FacebookClient>().IsSessionValid && Director.Get<SendLivesAtStartManager>().CanShowSendLivesAtStart();
			}
		}

		private IEnumerator ShowPopup()
		{
			UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<FacebookSelectFriendsAndRequestView>(
				FacebookSelectFriendsAndRequestView.RequestType.GiftLives,
				true
			);
			yield return vs.WaitForClose();
			// The timer is reset only after the view has closed.
			Director.Get<SendLivesAtStartManager>().ResetTimer();
		}

		public SendLivesToFriendsManager() : base()
		{
			MapPopupManager.Instance.RegisterPopupObject(this);
		}

		public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
		{
			if (ShouldShowPopup)
			{
				popupFlow.AddPopup(ShowPopup());
			}
		}
		#endregion
	}
}
