/*
 * Decides when interstitial and video ads may be requested or shown, on top of AdManagerBase. Each
 * gate combines several inputs: the farthest unlocked level index, AdConfig thresholds,
 * paying-user and blocked flags from the state provider, and elapsed time since install and since
 * the last interstitial. The constructor subscribes to resume events and tries to initialize.
 * Initialization is skipped until the free booster video level is reached, so InitializeIfEnabled
 * has to be called again later. Show methods return coroutines. The overrides supply the loading
 * and failure dialogs, pause and resume handling, and the interstitial-blocked check for the base
 * class.
 */
namespace PuzzleGame {
	using System;
	using System.Collections;
	using Synetro;
	using UnityEngine;

	public class AdManager : AdManagerBase {

		/// <summary>
		/// Seconds the loading dialog waits for a video before RequestVideoCallback stops waiting.
		/// </summary>
		private static int allowedWaitingTime = 5;

		/// <summary>
		/// Saved by PauseGame and restored by ResumeGame, so a time scale other than 1 survives an
		/// ad.
		/// </summary>
		private float orgTimeScale = 1f;
		private bool orgGamePaused;

		private IAdManagerStateProvider stateProvider;

		/// <summary>
		/// Limits start-session interstitials to one attempt per foreground session; cleared on
		/// each resume.
		/// </summary>
		private bool showStartSessionInterstitialCalledThisSession;

		public AdManager(IAdManagerStateProvider stateProvider, GameServiceClientBase gameServiceClient)
			: base(gameServiceClient) {

			this.stateProvider = stateProvider;

			ActivityManager.onResumeEvent += this.ApplicationWillEnterForeground;
			this.InitializeIfEnabled();
		}

		private void ApplicationWillEnterForeground() {
			// Cleared before the coroutine starts so the resumed session may show its
			// start-session interstitial.
			this.showStartSessionInterstitialCalledThisSession = false;
			FiberCtrl.Pool.Run(this.ShowStartSessionInterstitial(), false);
		}

		public void InitializeIfEnabled() {
			int farthestLevel = PlayerState.FarthestUnlockedLevelIndex;
			int minLevelForVideoAvailability = Config.LevelRequiredForFreeBoosterVideo;
			// Once initialized, later calls do nothing.
			if (this.IsInitialized) {
				return;
			}
			// Example: with a threshold of 5 and a farthest level of 3, the manager stays
			// uninitialized and request methods return early.
			if (farthestLevel >= minLevelForVideoAvailability && !stateProvider.IsRequestsBlocked) {
				base.Initialize(
						Constants.FYBER_APP_ID,
						Constants.FYBER_SECURITY_TOKEN,
						this.stateProvider,
						null
					);
			}
		}

		public bool IsFreeBoostVideoEnabledForLevel() {
			int minLevelForVideoAvailability = Config.LevelRequiredForFreeBoosterVideo;
			int farthestLevel = PlayerState.FarthestUnlockedLevelIndex;
			return farthestLevel >= minLevelForVideoAvailability;
		}

		public void RequestFreeBoostVideoForLevel() {
			if (!this.IsInitialized) {
				return;
			}
			if (!this.IsFreeBoostVideoEnabledForLevel()) {
				return;
			}

			RequestVideo();
		}

		#region Ad settings

		private bool IsPayingUser
		{
			get
			{
				return this.stateProvider.IsPayingUser;
			}
		}

		public bool AreInterstitialAdsEnabled
		{
			get
			{
				var nowUtc = DateTime.UtcNow;
				// True once more than MinSecondsBeforeFirstAd have passed since install, or when
				// the clock reads earlier than the install time. With 300, 301 seconds after
				// install gives true and 120 gives false.
				return (nowUtc - this.PersistedFirstInstallTime).TotalSeconds > Config.MinSecondsBeforeFirstAd
					|| nowUtc < this.PersistedFirstInstallTime;
			}
		}

		public bool IsStartSessionInterstitialEnabled
		{
			get
			{
				int minLevelForSessionAd = Config.LevelRequiredForStartSession;
				int farthestLevel = PlayerState.FarthestUnlockedLevelIndex;
				return this.AreInterstitialAdsEnabled && farthestLevel >= minLevelForSessionAd && !this.IsPayingUser;
			}
		}

		public bool IsSceneTransitionInterstitialEnabled
		{
			get
			{
				int minLevelForSceneAd = Config.LevelRequiredForSceneTransitions;
				int farthestLevel = PlayerState.FarthestUnlockedLevelIndex;
				return this.AreInterstitialAdsEnabled && farthestLevel >= minLevelForSceneAd && !this.IsPayingUser;
			}
		}

		#endregion

		#region Caching

		public void RequestSceneTransitionInterstitial() {
			if (!this.IsInitialized) {
				return;
			}

			if (!this.IsSceneTransitionInterstitialEnabled) {
				return;
			}

			this.RequestInterstitial();
		}

		#endregion

		#region Showing ads

		IEnumerator ShowInterstitialInternal(int level, int requiredLevel, bool requireCached) {
			// Stops without showing when below the level threshold or for paying users.
			if(level < requiredLevel || this.IsPayingUser) {
				yield break;
			}

			var nowUtc = DateTime.UtcNow;
			if(this.AreInterstitialAdsEnabled) {
				// Same rule as the install check, applied to the last shown time and
				// MinSecondsBetweenInterstitials.
				if ((nowUtc - this.PersistedLastInterstitialShown).TotalSeconds > Config.MinSecondsBetweenInterstitials ||
					nowUtc < this.PersistedLastInterstitialShown) {

					yield return base.ShowInterstitial(requireCached);
				}
			}
		}

		public IEnumerator ShowSceneTransitionInterstitial() {
			int requiredLevel = Config.LevelRequiredForSceneTransitions;
			int farthestLevel = PlayerState.FarthestUnlockedLevelIndex;

			// Scene transitions need an already cached interstitial; the start-session path passes
			// false.
			return this.ShowInterstitialInternal(farthestLevel, requiredLevel, true);
		}

		public IEnumerator ShowStartSessionInterstitial() {
			int levelRequired = Config.LevelRequiredForStartSession;
			int farthestLevel = PlayerState.FarthestUnlockedLevelIndex;

			// The very first session shows nothing and only clears the persisted flag.
			if (!this.PersistedIsFirstSession) {
				if (!this.showStartSessionInterstitialCalledThisSession) {
					yield return this.ShowInterstitialInternal(farthestLevel, levelRequired, false);
				}
			} else {
				this.PersistedIsFirstSession = false;
			}

			// Set even when nothing was shown, so later calls in this session skip.
			this.showStartSessionInterstitialCalledThisSession = true;
		}

		#endregion

		#region Persistence

		bool PersistedIsFirstSession
		{
			get
			{
				// Defaults to true when the key has never been stored.
				return SynetroPlayerPrefs.GetBool("AdProviderManagerIsFirstSession", true);
			}
			set
			{
				SynetroPlayerPrefs.SetBool("AdProviderManagerIsFirstSession", value);
			}
		}

		#endregion

		#region Configuration

		AdConfig Config
		{
			get
			{
				// Looked up on every access rather than kept in a field.
				return ConfigurationManager.Get<AdConfig>();
			}
		}

		#endregion

		#region AdManagerBase

		protected override IEnumerator RequestVideoCallback(Func<bool> shouldStopLoading) {

			var vs = DialogViews.ShowProgressView(L.Get("Loading Video..."));
			var waitTimeRemaining = (float)allowedWaitingTime;
			// Polls once per frame until the base says to stop or the wait runs out.
			// Time.deltaTime is scaled, so the countdown does not advance while timeScale is 0.
			while(!shouldStopLoading() && waitTimeRemaining > 0f) {
				waitTimeRemaining -= Time.deltaTime;
				yield return null;
			}
			// Closed on both exits, whether loading finished or the wait expired.
			DialogViews.CloseView(vs);
		}

		protected override IEnumerator RequestVideoFailedCallback() {
			var vs = DialogViews.ShowMessageBox(L.Get("No Video"), L.Get("Please try again in a few seconds."), L.Get("Ok"), null);
			yield return DialogViews.WaitForClosingView(vs);
		}

		protected override bool ShowInterstitialAllowed() {
			return !this.stateProvider.IsInterstitialsBlocked;
		}

		protected override void PauseGame() {
			// Pause must come before Resume, since Resume restores this saved value.
			this.orgTimeScale = Time.timeScale;
			Time.timeScale = 0;
			AudioManager.Instance.PauseMusic(true);
		}

		protected override void ResumeGame() {
			Time.timeScale = this.orgTimeScale;
			AudioManager.Instance.PauseMusic(false);
		}

		#endregion

		#region state provider

		/// <summary>
		/// Adds two flags to the Fyber user settings: IsRequestsBlocked prevents initialization,
		/// and IsInterstitialsBlocked prevents showing interstitials.
		/// </summary>
		public interface IAdManagerStateProvider : FyberManager.IFyberUserSettings {
			bool IsRequestsBlocked { get; }
			bool IsInterstitialsBlocked { get; }
		}

		#endregion

	}
}
