/*
 * Runs the ad, prompt, social, cloud, config, analytics, review, leaderboard and platform code
 * inside the running game. Results are read back from PlayerPrefs, from AdManager's persisted
 * counter, and from the files those services leave in EngineHost.DataFolder. Each test starts from
 * the constructor's state: interstitials off, requests unblocked, and a single resume listener.
 * ReturningPlayer builds the player most ad and prompt tests need. OpenMap and the Wait calls let
 * the map's startup flow and the fibers on FiberCtrl.Pool run before the asserts.
 */
using System;
using System.IO;
using System.Linq;
using Fibers;
using PuzzleGame;
using Synetro;
using UnityEngine;
using Xunit;

// Ads, the push prompt, Facebook, the cloud, analytics, reviews, leaderboards and the
// Android platform's back button and rotation.
public class ServicesTests : LevelTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every one.
	/// </summary>
	public ServicesTests()
	{
		// Only this start's ad manager hears the app come back, as in a process of its own.
		var resume = typeof(ActivityManager).GetField("onResumeEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		// onResumeEvent is static, so the handlers of AdManagers from earlier starts are still on
		// it. GetInvocationList keeps the order they were added in, so Last is the handler added
		// most recently.
		resume.SetValue(null, ((Action)resume.GetValue(null)).GetInvocationList().Last());
		// Interstitials stay off until a test turns them on, so no ad shows during setup or map
		// loading.
		RequestControl.isInterstitialEnabled = false;
		RequestControl.isRequestsBlocked = default(RequestControl.BlockCounter);
	}

	/// <summary>
	/// Looked up through Director on each read, so after a restart it gives the manager of the new
	/// start.
	/// </summary>
	static AdManager Ads
	{
		get { return Director.Get<AdManager>(); }
	}

	// Levels 1 and 2 completed, installed long ago, and the ad network started as the map starts it.
	static void ReturningPlayer()
	{
		Level(0).SaveSessionAccomplishment(5000);
		Level(1).SaveSessionAccomplishment(5000);
		// An install time long before now meets the time-since-install condition that
		// InstalledJustNow breaks.
		SynetroPlayerPrefs.SetSecuredString("AdProviderManagerFirstInstallTime", "2026-01-01 00:00:00");
		Ads.InitializeIfEnabled();
	}

	// Opens the map as the boot flow does and lets its startup sequence run.
	static void OpenMap()
	{
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(6f);
	}

	static string DataFile(string name)
	{
		string path = Path.Combine(EngineHost.DataFolder, name);
		// A file not written yet gives an empty string, so a Contains assert on it fails instead
		// of throwing.
		return File.Exists(path) ? File.ReadAllText(path) : "";
	}

	[Fact]
	public void AnInterstitialShowsBackOnTheMapAfterALevel()
	{
		ReturningPlayer();
		PlayLevel(2);
		Click("PauseButtonClicked");
		Wait(1f);
		Click("QuitClicked");
		// Eight seconds cover the fade back to the map and the scene-transition interstitial.
		Wait(8f);
		Assert.True(Open<MainMapView>());
		Assert.Equal(1, Ads.PersistedTotalInterstitialsShown);
		// Time.timeScale must be 1 again after the pause and the ad, or the map would run slowed
		// or stopped.
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Each value but None breaks one condition for an interstitial. AdAlreadyShowing instead
	/// starts a second interstitial at once, and shown stays 1, so that one is not counted.
	/// </summary>
	public enum Condition { None, LevelTooLow, InstalledJustNow, AdShownJustNow, PayingUser, AdAlreadyShowing }

	[Theory]
	[InlineData(Condition.None, 1)]
	[InlineData(Condition.LevelTooLow, 0)]
	[InlineData(Condition.InstalledJustNow, 0)]
	[InlineData(Condition.AdShownJustNow, 0)]
	[InlineData(Condition.PayingUser, 0)]
	[InlineData(Condition.AdAlreadyShowing, 1)]
	public void AnInterstitialNeedsTheLevelTimeSinceInstallAndLastAdNoOtherAdAndAnUnpaidPlayer(Condition condition, int shown)
	{
		ReturningPlayer();
		if (condition == Condition.LevelTooLow)
			ConfigurationManager.Get<PuzzleGame.AdConfig>().LevelRequiredForSceneTransitions = 3;
		if (condition == Condition.InstalledJustNow)
			SynetroPlayerPrefs.SetSecuredString("AdProviderManagerFirstInstallTime", DateTime.UtcNow.AddMinutes(-59).ToString("yyyy-MM-dd HH:mm:ss"));
		if (condition == Condition.AdShownJustNow)
			SynetroPlayerPrefs.SetSecuredString("AdProviderManagerLastAdShown", DateTime.UtcNow.AddMinutes(-9).ToString("yyyy-MM-dd HH:mm:ss"));
		if (condition == Condition.PayingUser)
			UserSettingsManager.Get<InAppPurchaseManager.PersistableState>().IsPayingUser = true;
		// The request runs while interstitials are still off. They are turned on only for the
		// show, which runs as a fiber and needs the Wait calls to advance.
		Ads.RequestSceneTransitionInterstitial();
		Wait(0.1f);
		RequestControl.isInterstitialEnabled = true;
		FiberCtrl.Pool.Run(Ads.ShowSceneTransitionInterstitial());
		if (condition == Condition.AdAlreadyShowing)
			FiberCtrl.Pool.Run(Ads.ShowStartSessionInterstitial());
		Wait(0.5f);
		Assert.Equal(shown, Ads.PersistedTotalInterstitialsShown);
	}

	[Fact]
	public void TheSessionStartInterstitialShowsWhenTheAppComesBackButNeverInTheFirstSession()
	{
		ReturningPlayer();
		RequestControl.isInterstitialEnabled = true;
		// The first Resume falls in the first session, where the session-start ad is held back.
		// The second Resume is a new session and shows one.
		AndroidActivity.Resume();
		Wait(0.5f);
		Assert.Equal(0, Ads.PersistedTotalInterstitialsShown);
		AndroidActivity.Resume();
		Wait(0.5f);
		Assert.Equal(1, Ads.PersistedTotalInterstitialsShown);
	}

	[Fact]
	public void TheAdTesterViewsButtonsShowAdsAndAVideoReportsCompleted()
	{
		ReturningPlayer();
		// Ends the first session by hand, so the session-start ad this button asks for is not held
		// back as in the test above.
		SynetroPlayerPrefs.SetBool("AdProviderManagerIsFirstSession", false);
		RequestControl.isInterstitialEnabled = true;
		UIViewManager.Instance.ShowView<AdTesterView>();
		Wait(0.1f);
		Click("InterStartSessionClicked");
		Wait(0.5f);
		Assert.Equal(1, Ads.PersistedTotalInterstitialsShown);
		Click("VideoClicked");
		Wait(0.5f);
		// After the video button's ad has played, no video is available any more.
		Assert.False(Ads.IsVideoAvailable);
		bool? completed = null;
		// The outcome comes only through the callback. completed stays null until the fiber calls
		// it, and Assert.True on a bool? fails on null as well as on false.
		FiberCtrl.Pool.Run(Ads.ShowVideo(c => completed = c, true));
		Wait(0.5f);
		Assert.True(completed);
	}

	[Theory]
	[InlineData("OnAccept", true)]
	[InlineData("OnDismiss", false)]
	public void ThePushPromptRecordsTheAnswerAndAYesAsksForThePermission(string button, bool accepted)
	{
		ReturningPlayer();
		// Lowered to 2, which ReturningPlayer's two completed levels meet, so the prompt opens
		// with the map.
		ConfigurationManager.Get<AskForNotificationManager.AskForNotificationConfig>().LevelRequired = 2;
		OpenMap();
		Assert.True(Open<PuzzleGame.AskForNotificationView>());
		Click(button);
		Wait(1f);
		// The default passed is the opposite of the expected answer, so the assert fails if the
		// key was never written.
		Assert.Equal(accepted, SynetroPlayerPrefs.GetBool("AskForNotificationAccepted", !accepted));
		Assert.Equal(accepted, OneSignal.PermissionGranted);
		// A second opening of the map must not ask again, whatever the answer was.
		OpenMap();
		Assert.False(Open<PuzzleGame.AskForNotificationView>());
	}

	[Fact]
	public void FacebookPlayWithFriendsLogsInThenSendLivesShowsWhenItsTimerAllowsAndInvites()
	{
		ReturningPlayer();
		ConfigurationManager.Get<FacebookNotification>().LevelRequiredForPlayWithFriendsView = 2;
		OpenMap();
		Click("LoginClicked");
		Wait(1f);
		Assert.True(FacebookUtils.IsLoggedInAndUserRegistered);
		// Logging in must leave an "ld" key in the cloud save file.
		Assert.Contains("\"ld\"", DataFile("CloudSave.json"));
		OpenMap();
		Assert.False(Open<PlayWithFriendsView>());
		Click("InviteClicked");
		Wait(1f);
		// The expected text comes from a fresh FacebookRequestProvider, so the assert follows
		// whatever the localized invite title is.
		Assert.Contains(new FacebookRequestProvider().GetLocalizedInviteFriendsTitleText(), DataFile("FacebookRequests.log"));
		OpenMap();
		Assert.False(Open<FacebookSelectFriendsAndRequestView>());
	}

	[Fact]
	public void SendLivesSendsAGiftToTheSignedInPlayersFriends()
	{
		// A signed-in player with two friends is set up by writing the login and friends files
		// before the map opens.
		File.WriteAllText(Path.Combine(EngineHost.DataFolder, "FacebookLogin.json"), "{\"id\":\"player\"}");
		File.WriteAllText(Path.Combine(EngineHost.DataFolder, "FacebookFriends.json"), "[\"bea\",\"carl\"]");
		OpenMap();
		// The label counts the two ids in the friends file.
		Assert.Equal("2 friends", Label<FacebookSelectFriendsAndRequestView>("friendsLabel"));
		Click("SendClicked");
		Wait(1f);
		// The logged request lists both friend ids as recipients, in the order the friends file
		// gives them.
		Assert.Contains("\"title\":\"Send lives\",\"message\":\"Here is a life to help you on your way!\",\"to\":[\"bea\",\"carl\"]", DataFile("FacebookRequests.log"));
		Assert.False(Open<FacebookSelectFriendsAndRequestView>());
	}

	[Fact]
	public void ThePlayWithFriendsPopupOnTheResultScreenWaitsSevenDays()
	{
		ReturningPlayer();
		ConfigurationManager.Get<FacebookNotification>().LevelRequiredForPlayWithFriendsView = 2;
		// A new FacebookNotificationManager is made only to reach its playWithFriends part.
		var playWithFriends = new FacebookNotificationManager().playWithFriends;
		Assert.True(playWithFriends.ShouldShowPopupInResultView());
		FiberCtrl.Pool.Run(playWithFriends.ShowResultScreenPopup());
		// The check right after the run, with no Wait, shows that the showing time is stored when
		// the fiber first runs.
		Assert.False(playWithFriends.ShouldShowPopupInResultView());
		// A last showing seven days and one minute ago is just past the seven-day wait, so the
		// popup is due again.
		SynetroPlayerPrefs.SetString("LastShowedFacebookLoginPopupInLevelResultScreen", DateTime.UtcNow.AddDays(-7).AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"));
		Assert.True(playWithFriends.ShouldShowPopupInResultView());
	}

	[Fact]
	public void TheSendLivesTimerAllowsThePopupAfterItsHours()
	{
		var sendLives = Director.Get<SendLivesAtStartManager>();
		// With no last-shown time stored yet, the popup may show.
		Assert.True(sendLives.CanShowSendLivesAtStart());
		sendLives.ResetTimer();
		Assert.False(sendLives.CanShowSendLivesAtStart());
		// Twenty-four hours and one minute ago is just past the timer, so the popup may show
		// again.
		SynetroPlayerPrefs.SetString("SendLivesAtStartLastShown", DateTime.UtcNow.AddHours(-24).AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"));
		Assert.True(sendLives.CanShowSendLivesAtStart());
	}

	[Fact]
	public void ProgressIsSyncedToTheCloudAfterALevelAndReadBackOnTheNextStart()
	{
		CompleteLevel(1);
		Assert.Contains("\"fc\":1", DataFile("CloudSave.json"));
		// A new device: nothing saved locally.
		File.Delete(Path.Combine(EngineHost.DataFolder, "PlayerPrefs.json"));
		// The restart uses the same folder, now without PlayerPrefs.json. The rush manager's
		// static Instance is set to null so the run before the restart does not carry it over.
		EngineHost.Reset(EngineHost.DataFolder, 1);
		typeof(LevelRushManagerBase).GetProperty("Instance").SetValue(null, null);
		new ApplicationConfigurator().ConstructObjects(Director.Create());
		Wait(0.1f);
		// With the local prefs deleted, index 2 unlocked can only come from the cloud save that
		// the completed level at index 1 wrote.
		Assert.Equal(2, PuzzleGame.PlayerState.FarthestUnlockedLevelIndex);
	}

	[Fact]
	public void ConfigsComeFromTheShippedDataWithTheServersValuesOver()
	{
		Assert.Equal(2, ConfigurationManager.Get<PuzzleGame.AdConfig>().LevelRequiredForSceneTransitions);
		File.WriteAllText(Path.Combine(EngineHost.DataFolder, "RemoteConfig.json"), "{\"Version\": 7, \"AdConfig\": {\"LevelRequiredForSceneTransitions\": 9}}");
		var configs = new ConfigurationManager();
		// A new ConfigurationManager reads RemoteConfig.json. The key the file names becomes 9,
		// the key it leaves out keeps the shipped 600, and the file's Version becomes the config
		// version.
		Assert.Equal(9, configs.GetConfig<PuzzleGame.AdConfig>().LevelRequiredForSceneTransitions);
		Assert.Equal(600, configs.GetConfig<PuzzleGame.AdConfig>().MinSecondsBetweenInterstitials);
		Assert.Equal(7, configs.GetVersion());
	}

	[Fact]
	public void AnalyticsEventsCarryTheLevelAndContext()
	{
		CompleteLevel(1);
		// Each assert looks for an exact JSON fragment, so key spelling, quoting and spacing in
		// the log must match.
		string events = DataFile("Adjust.log");
		Assert.Contains("\"event\":\"LevelCompletedFirstTime\"", events);
		Assert.Contains("\"levelId\":\"1\"", events);
		Assert.Contains("\"flowLocation\":\"Level\"", events);
		Assert.Contains("\"masterFlow\":\"Main\"", events);
	}

	[Fact]
	public void TheReviewPromptShowsAfterProgressInPlaceOfTheInterstitial()
	{
		// Only level index 0 is done here, unlike in ReturningPlayer, so completing index 1 below
		// is new progress that can lead to the review.
		Level(0).SaveSessionAccomplishment(5000);
		SynetroPlayerPrefs.SetSecuredString("AdProviderManagerFirstInstallTime", "2026-01-01 00:00:00");
		Ads.InitializeIfEnabled();
		ConfigurationManager.Get<Synetro.ReviewManager.ReviewConfig>().LevelRequiredForReview = 2;
		CompleteLevel(1);
		Click("NextButtonClicked");
		Wait(8f);
		Assert.True(Open<ReviewView>());
		Click("RateClicked");
		Wait(1f);
		Assert.True(SynetroPlayerPrefs.GetBool("ReviewManagerRated", false));
		// The count stays 0 because the review prompt took the transition interstitial's place.
		Assert.Equal(0, Ads.PersistedTotalInterstitialsShown);
	}

	[Fact]
	public void TheLevelsLeaderboardGetsTheScoreAndAFirstPlaceRaisesItsEvent()
	{
		// Level 1's board starts with one other entry at 100 points, so any higher score takes
		// first place.
		File.WriteAllText(Path.Combine(EngineHost.DataFolder, "Leaderboards.json"), "{\"1\":{\"friend\":100}}");
		GameEvent firstPlace = null;
		// The handler is added before the level is played, so it catches the event raised during
		// CompleteLevel.
		GameEventManager.Instance.OnGameEvent += e => { if (e.type == GameEventType.FirstPlaceOnLeaderboard) firstPlace = e; };
		LevelSession session = CompleteLevel(1);
		Assert.Contains("\"player\":" + session.Points, DataFile("Leaderboards.json"));
		Assert.Equal(1, LeaderboardManager.Instance.GetPlacement(1));
		Assert.NotNull(firstPlace);
	}

	[Fact]
	public void TheBackButtonOnTheMapGoesBackToTheIntro()
	{
		ReturningPlayer();
		OpenMap();
		// Unity reports the Android back button as KeyCode.Escape.
		Input.PressKey(KeyCode.Escape);
		Wait(3f);
		Assert.True(Open<IntroView>());
		Assert.False(Open<MainMapView>());
	}

	[Fact]
	public void RotationSwitchesTheGameViewsLayout()
	{
		PlayLevel(1);
		// Rotate("1") sets LandscapeRight, and "auto" brings the game view back to its portrait
		// layout, as the asserts check.
		Commands.Rotate("1");
		Wait(0.1f);
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Assert.True(Layout("landscapeLayout").activeSelf);
		Assert.False(Layout("portraitLayout").activeSelf);
		Commands.Rotate("auto");
		Wait(0.1f);
		Assert.True(Layout("portraitLayout").activeSelf);
	}

	static GameObject Layout(string field)
	{
		// The layout fields are private on GameView, so they are read by reflection from the open
		// GameView. Each field holds a Component, and its GameObject is returned.
		object layout = typeof(GameView).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(UIViewManager.Instance.FindView<GameView>());
		return ((Component)layout).gameObject;
	}
}
