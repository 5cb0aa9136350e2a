/*
 * Wraps a single ad-provider manager (created in Initialize) to request and show rewarded videos,
 * interstitials and banners, with the game-specific parts (waiting UI, pause/resume, interstitial
 * permission, banner drawing) supplied by a subclass. Request methods run as fibers and return
 * early when the provider already has an ad cached or loading. The show methods share IsShowingAd,
 * so a video and an interstitial can never be on screen together, and each also has its own
 * in-progress flag against re-entry. Interstitial counts and times, and the first install time,
 * are kept in player prefs for frequency capping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;

public abstract class AdManagerBase : SingleInstance<AdManagerBase>
{
	/// <summary>
	/// Implemented by the subclass to draw banner backgrounds and a locally made fallback banner
	/// when no network banner can be shown.
	/// </summary>
	protected interface IBannerAd {
		void ShowBannerBackground(float bannerHeight);
		void RemoveBannerBackground();
		void ShowLocalBanner(float bannerHeight);
		void HideLocalBanner();
		bool IsPayingUser { get; }
	}

	// Fyber
	private FyberManager fyberManager;

	// General
	private IBannerAd bannerInterface;
	
	// Video
	protected bool IsShowingAd { get; private set; }
	protected bool ShowInterstitialInProgress { get; private set; }
	protected bool ShowVideoInProgress { get; private set; }

	/// <summary>
	/// Stays false until Initialize runs, and every public request, show and availability member
	/// checks it first except BannerHeight and the banner error/destroy methods.
	/// </summary>
	public bool IsInitialized { get { return (fyberManager != null); } }

	/// <summary>
	/// The predicate becomes true once the pending request has finished or a video is available;
	/// the subclass decides how to wait (for example showing a loading UI) and when to stop.
	/// </summary>
	protected abstract IEnumerator RequestVideoCallback(System.Func<bool> shouldStopLoading);
	protected abstract IEnumerator RequestVideoFailedCallback();
	protected abstract bool ShowInterstitialAllowed();
	protected abstract void PauseGame();
	protected abstract void ResumeGame();

	protected AdManagerBase(GameServiceClientBase gameServiceClient)
	{
		AdManagerBase.Log("AdManagerBase/ctor");

		// Get the first install time from storage if stored, otherwise store now.
		PersistedFirstInstallTime = DateTime.UtcNow;
	}

	private static void Log(string message)
	{
		HockeySDKCommon.Log(message);
	}

	private static void LogError(string message)
	{
		HockeySDKCommon.LogError(message);
	}

	/// <summary>
	/// Must be called before any other member is useful; the banner error handler is hooked only
	/// when a banner interface is given, so OnFyberBannerError always has bannerInterface to call.
	/// </summary>
	protected void Initialize(string fyberAppId, string fyberSecurityToken, FyberManager.IFyberUserSettings userSettingsInterface, IBannerAd bannerAdInterface = null)
	{
		fyberManager = new FyberManager(fyberAppId, fyberSecurityToken, userSettingsInterface);
		bannerInterface = bannerAdInterface;

		if (bannerInterface != null) {
			fyberManager.BannerErrorCallback += OnFyberBannerError;
		}
	}

	#region  Video Ads

	public bool IsRequestingVideo {
		get {
			return IsInitialized ? fyberManager.IsRequestingVideo : false;
		}
	}

	public bool IsVideoAvailable {
		get {
			return IsInitialized ? fyberManager.IsVideoAvailable : false;
		}
	}

	public void RequestVideo()
	{
		FiberCtrl.Pool.Run(RequestVideoCr(), true);
	}
	
	/// <summary>
	/// Returns early when nothing needs doing, so repeated calls lead to at most one provider
	/// request while one is cached or underway.
	/// </summary>
	public IEnumerator RequestVideoCr()
	{
		AdManagerBase.Log("AdManager/RequestVideo - IsInitialized=" + IsInitialized + ", IsVideoAvailable=" + IsVideoAvailable);
		
		if (!IsInitialized) {
			yield break;
		}
		
		if (IsVideoAvailable) {
			yield break;
		}

		if (IsRequestingVideo) {
			yield break;
		}

		yield return fyberManager.RequestVideo();
	}

    /// <summary>
    /// didComplete receives true only when a video was shown and the provider reported completion;
    /// every early exit reports false.
    /// </summary>
    public IEnumerator ShowVideo(Action<bool> didComplete, bool allowRequestVideo)
	{
		AdManagerBase.Log("AdManagerBase/ShowVideo - IsInitialized=" + IsInitialized + ", IsVideoAvailable=" + IsVideoAvailable + ", IsRequestingVideo=" + IsRequestingVideo + ", allowRequestVideo=" + allowRequestVideo);

		if (!IsInitialized) {
            didComplete(false);
			yield break;
		}

		if (IsShowingAd || ShowVideoInProgress) {
			AdManagerBase.Log("AdManagerBase/ShowVideo - not showing video, since another ad is being shown or another video is in progress of being shown - IsShowingAd" + IsShowingAd + ", ShowVideoInProgress=" + ShowVideoInProgress);
            didComplete(false);
            yield break;
        }

        bool didShowAd = false;
        // Runs when the fiber exits by any path; IsShowingAd is cleared only if this fiber set it,
        // so an abort here cannot clear the flag owned by an interstitial that is still showing.
        yield return new Fiber.OnExit(() =>
        {
            if (didShowAd) {
                IsShowingAd = false;
            }
            ShowVideoInProgress = false;
        });

		// If true then we wont run this same code again from a different entry point
		ShowVideoInProgress = true;

		if (!IsVideoAvailable && allowRequestVideo) {
			AdManagerBase.Log("AdManagerBase/ShowVideo - allowRequestVideo=" + allowRequestVideo + " and no video is requested or available - requesting one now");

			// When a request is already underway, nothing waits for it, so the availability check
			// below usually fails and the caller gets false.
			if (!IsRequestingVideo) {
				RequestVideo();

				yield return RequestVideoCallback(() => {
					return (!IsRequestingVideo || IsVideoAvailable);
				});
                if (!IsVideoAvailable) {
                    yield return RequestVideoFailedCallback();
                }
            }
		}

		if (!IsVideoAvailable) {
			AdManagerBase.Log("AdManagerBase/ShowVideo - not showing - IsVideoAvailable=" + IsVideoAvailable);
			didComplete(false);
			yield break;
		}

		// Checked again because the wait above yields, and an interstitial may have started in the
		// meantime.
		if (IsShowingAd) {
			AdManagerBase.Log("AdManagerBase/ShowVideo - video available, but another ad has started showing in the meantime. Aborting.");
			didComplete(false);
            yield break;
        }

        didShowAd = true;
        IsShowingAd = true;

        // The game stays paused for exactly the span of the provider's show call.
        PauseGame();

        bool videoCompleted = false;
        yield return fyberManager.ShowVideo(e => { videoCompleted = e; });

        ResumeGame();

        didComplete(videoCompleted);
	}

	#endregion

	#region Interstitials

	public bool IsInterstitialAvailable { 
		get { return IsInitialized ? fyberManager.IsInterstitialAvailable : false; }
	}

	public bool IsRequestingInterstitial {
		get { return IsInitialized ? fyberManager.IsRequestingInterstitial : false; }
	}

	public void RequestInterstitial()
	{
		FiberCtrl.Pool.Run(RequestInterstitialCr(), true);
	}

	public IEnumerator RequestInterstitialCr()
	{
		AdManagerBase.Log("AdManagerBase/RequestInterstitialCr - IsInitialized=" + IsInitialized + ", IsInterstitialAvailable=" + IsInterstitialAvailable);

		if (!IsInitialized) {
			yield break;
		}

		if (IsInterstitialAvailable) {
			yield break;
		}

		if (IsRequestingInterstitial) {
			yield break;
		}

		yield return fyberManager.RequestInterstitial();
	}

	/// <summary>
	/// With requireCached true only an already loaded interstitial is shown; otherwise a request is
	/// awaited inline before checking availability again.
	/// </summary>
	public IEnumerator ShowInterstitial(bool requireCached)
	{
		AdManagerBase.Log("AdManagerBase/ShowInterstitial - IsInitialized=" + IsInitialized + ", requireCached=" + requireCached);

		if (!IsInitialized) {
			yield break;
		}

		if (IsShowingAd || ShowInterstitialInProgress) {
			AdManagerBase.Log("AdManagerBase/ShowInterstitial - not showing interstitial, since another ad is being shown or another interstitial is in progress of being shown - IsShowingAd=" + IsShowingAd + ", ShowInterstitialInProgress=" + ShowInterstitialInProgress);
			yield break;
		}

        bool didShowAd = false;
        // Same exit cleanup as in ShowVideo, using the interstitial's own in-progress flag.
        yield return new Fiber.OnExit(() =>
        {
            if (didShowAd) {
                IsShowingAd = false;
            }
            ShowInterstitialInProgress = false;
        });

		// If true then we wont run this same code again from a different entry point
		ShowInterstitialInProgress = true;

		if (!requireCached && !IsInterstitialAvailable) {
			AdManagerBase.Log("AdManagerBase/ShowInterstitial - requireCached=" + requireCached + " and no interstitial is requested or available - requesting one now");
		
			if (!IsRequestingInterstitial) {
				yield return RequestInterstitialCr();
			}
		}
	
		if (IsInterstitialAvailable) {

			if (!ShowInterstitialAllowed()) {
				AdManagerBase.Log("AdManagerBase/ShowInterstitial - interstitial available, but the game does not allow us to show an interstitial at this time. Aborting.");
				yield break;
			}

			// Re-checked after the possible request wait, since a video may have begun showing
			// during it.
			if (IsShowingAd) {
				AdManagerBase.Log("AdManagerBase/ShowInterstitial - interstitial available, but another ad has started showing in the meantime. Aborting.");
				yield break;
			}

			didShowAd = true;
			IsShowingAd = true;

            PauseGame();

            yield return fyberManager.ShowInterstitial();

            ResumeGame();

            // Counted and timestamped only after an interstitial was actually shown, giving the
            // subclass data for frequency capping.
            PersistedTotalInterstitialsShown++;
            PersistedLastInterstitialShown = DateTime.UtcNow;
		}
        else
        {
			AdManagerBase.Log("AdManagerBase/ShowInterstitial - not showing - IsInterstitialAvailable=" + IsInterstitialAvailable);
			yield break;
		}
	}

	#endregion


	#region Stored frequency capping parameters

	private const string PF_FIRST_INSTALL_TIME = "AdProviderManagerFirstInstallTime";
	private const string PF_INTERSTITIAL_LAST_VIEW = "AdProviderManagerLastAdShown";
	private const string PF_INTERSTITIAL_VIEW_TOTAL_COUNT = "AdProviderManagerTotalInterstitialsShown";
	/// <summary>
	/// Second-resolution format, so stored times lose their fractional seconds, and the parse in
	/// the getters must use the same pattern.
	/// </summary>
	private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	/// <summary>
	/// An empty or missing stored string reads as DateTime.MinValue, which means "never stored".
	/// </summary>
	protected DateTime PersistedFirstInstallTime {
		get {
			var val = SynetroPlayerPrefs.GetSecuredString(PF_FIRST_INSTALL_TIME, String.Empty);
			if (val.Length > 0) {
				return DateTime.ParseExact(val, TIME_FORMAT, null);
			}
			return DateTime.MinValue;
		}
		private set {
			if (!SynetroPlayerPrefs.HasKey(PF_FIRST_INSTALL_TIME)) {
				SynetroPlayerPrefs.SetSecuredString(PF_FIRST_INSTALL_TIME, value.ToString(TIME_FORMAT));
			}
		}
	}

	protected DateTime PersistedLastInterstitialShown {
		get {
			var val = SynetroPlayerPrefs.GetSecuredString(PF_INTERSTITIAL_LAST_VIEW, String.Empty);
			if (val.Length > 0) {
				return DateTime.ParseExact(val, TIME_FORMAT, null);
			}
			return DateTime.MinValue;
		}
		private set {
			SynetroPlayerPrefs.SetSecuredString(PF_INTERSTITIAL_LAST_VIEW, value.ToString(TIME_FORMAT));
		}
	}

	public int PersistedTotalInterstitialsShown {
		get {
			return SynetroPlayerPrefs.GetInt(PF_INTERSTITIAL_VIEW_TOTAL_COUNT, 0);
		}
		private set {
			SynetroPlayerPrefs.SetInt(PF_INTERSTITIAL_VIEW_TOTAL_COUNT, value);
		}
	}

	#endregion


	#region Banner ad

	public float BannerHeight { get { return fyberManager.BannerHeight; } }

	public bool IsBannerShowing { get; private set; }

	public bool IsBannerAvailable { get { return IsInitialized && fyberManager.IsBannerAvailable; } }

	public bool IsRequestingBanner { get { return IsInitialized && fyberManager.IsRequestingBanner; } }

	/// <summary>
	/// Fire-and-forget wrapper that runs the request coroutine on the fiber pool.
	/// </summary>
	protected void RequestBanner()
	{
		FiberCtrl.Pool.Run(RequestBannerCr(), true);
	}

	public IEnumerator RequestBannerCr()
	{
		AdManagerBase.Log("AdManagerBase/RequestBannerCr - IsInitialized=" + IsInitialized + ", IsBannerAvailable=" + IsBannerAvailable);

		if (!IsInitialized) {
			yield break;
		}

		if (IsBannerAvailable) {
			yield break;
		}

		if (IsRequestingBanner) {
			yield break;
		}

		yield return fyberManager.RequestBanner();
	}

	/// <summary>
	/// Shows the background once until RemoveBannerBackground clears IsBannerShowing; then uses the
	/// network banner when loaded, otherwise the local fallback banner.
	/// </summary>
	public void ShowBanner()
	{
		AdManagerBase.Log("AdManagerBase/ShowBanner - IsInitialized=" + IsInitialized);

		if (!IsInitialized) {
			return;
		}

		if (bannerInterface == null) {
			return;
		}

		// Always show the banner background assuming this method is being called from an ad slot
		if (!IsBannerShowing) {
			bannerInterface.ShowBannerBackground(fyberManager.BannerHeight);
			IsBannerShowing = true;
		}

        if (!IsBannerAvailable) {
            bannerInterface.ShowLocalBanner(fyberManager.BannerHeight);
        }
        else
        {
            bannerInterface.HideLocalBanner();
			fyberManager.ShowBanner();
        }
	}

	public void RemoveBannerBackground()
	{
		if (bannerInterface != null) {
			bannerInterface.RemoveBannerBackground();
		}
		IsBannerShowing = false;
	}

	/// <summary>
	/// On a provider banner error, the network banner is destroyed and the local banner takes its
	/// place at the same height.
	/// </summary>
	public void OnFyberBannerError() {
		DestroyFyberBanner();
		bannerInterface.ShowLocalBanner(fyberManager.BannerHeight);
	}

	public void DestroyFyberBanner()
	{
		fyberManager.DestroyBanner();
	}

	/// <summary>
	/// Stops further error callbacks from bringing back the local banner, then destroys any loaded
	/// network banner and removes the background, so no banner stays on screen afterwards.
	/// </summary>
	public void HandlePurchaseValidated()
	{
		if (bannerInterface != null) {
			fyberManager.BannerErrorCallback -= OnFyberBannerError;
		}
		
		if (IsBannerAvailable) {
			DestroyFyberBanner();
		}

		if (IsBannerShowing) {
			RemoveBannerBackground();
		}
	}

	#endregion
}
