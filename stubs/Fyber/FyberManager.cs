// Stand-in for the Fyber ad SDK's entry point (mediation of the ad networks). No ad network answers here:
// every request ends a frame later with no fill, so nothing is ever available or shown.
using System;
using System.Collections;

public class FyberManager
{
	public interface IFyberUserSettings
	{
		bool IsPayingUser { get; }
	}

	public FyberManager(string appId, string securityToken, IFyberUserSettings userSettings)
	{
	}

	// The network raises it when a shown banner fails; no banner is shown here.
	public event Action BannerErrorCallback;

	public bool IsRequestingVideo { get; private set; }

	public bool IsVideoAvailable { get { return false; } }

	public bool IsRequestingInterstitial { get; private set; }

	public bool IsInterstitialAvailable { get { return false; } }

	public bool IsRequestingBanner { get; private set; }

	public bool IsBannerAvailable { get { return false; } }

	public float BannerHeight { get { return 0f; } }

	public IEnumerator RequestVideo()
	{
		IsRequestingVideo = true;
		yield return null;
		IsRequestingVideo = false;
	}

	public IEnumerator ShowVideo(Action<bool> onCompleted)
	{
		onCompleted(false);
		yield break;
	}

	public IEnumerator RequestInterstitial()
	{
		IsRequestingInterstitial = true;
		yield return null;
		IsRequestingInterstitial = false;
	}

	public IEnumerator ShowInterstitial()
	{
		yield break;
	}

	public IEnumerator RequestBanner()
	{
		IsRequestingBanner = true;
		yield return null;
		IsRequestingBanner = false;
	}

	public void ShowBanner()
	{
	}

	public void DestroyBanner()
	{
	}
}
