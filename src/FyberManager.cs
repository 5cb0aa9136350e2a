using System;
using System.Collections;

/// <summary>
/// The game's client of the Fyber ad network: it keeps at most one interstitial, one rewarded
/// video and one banner loaded, and shows them. A shown ad is used up.
/// </summary>
public class FyberManager
{
	public interface IFyberUserSettings
	{
		bool IsPayingUser { get; }
	}

	// The network raises it when a shown banner fails.
	public event Action BannerErrorCallback;

	public FyberManager(string appId, string securityToken, IFyberUserSettings userSettings)
	{
	}

	public bool IsRequestingVideo { get; private set; }

	public bool IsVideoAvailable { get; private set; }

	public bool IsRequestingInterstitial { get; private set; }

	public bool IsInterstitialAvailable { get; private set; }

	public bool IsRequestingBanner { get; private set; }

	public bool IsBannerAvailable { get; private set; }

	public float BannerHeight { get { return FyberSDK.BannerHeight; } }

	public IEnumerator RequestVideo()
	{
		IsRequestingVideo = true;
		yield return FyberSDK.RequestAd(FyberSDK.AdFormat.RewardedVideo, filled => IsVideoAvailable = filled);
		IsRequestingVideo = false;
	}

	/// <summary>
	/// onCompleted gets true when the video was watched to its end.
	/// </summary>
	public IEnumerator ShowVideo(Action<bool> onCompleted)
	{
		IsVideoAvailable = false;
		yield return FyberSDK.ShowAd(FyberSDK.AdFormat.RewardedVideo, onCompleted);
	}

	public IEnumerator RequestInterstitial()
	{
		IsRequestingInterstitial = true;
		yield return FyberSDK.RequestAd(FyberSDK.AdFormat.Interstitial, filled => IsInterstitialAvailable = filled);
		IsRequestingInterstitial = false;
	}

	public IEnumerator ShowInterstitial()
	{
		IsInterstitialAvailable = false;
		yield return FyberSDK.ShowAd(FyberSDK.AdFormat.Interstitial, closed => { });
	}

	public IEnumerator RequestBanner()
	{
		IsRequestingBanner = true;
		yield return FyberSDK.RequestAd(FyberSDK.AdFormat.Banner, filled => IsBannerAvailable = filled);
		IsRequestingBanner = false;
	}

	public void ShowBanner()
	{
		FyberSDK.ShowBanner();
	}

	public void DestroyBanner()
	{
		IsBannerAvailable = false;
	}
}
