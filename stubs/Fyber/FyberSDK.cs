// Stand-in for the Fyber ad SDK (mediation of the ad networks). Every request is filled a frame
// later. A shown interstitial or video is logged, stays up for a frame, and is then closed by the player, a rewarded
// video watched to its end.
using System;
using System.Collections;
using UnityEngine;

public static class FyberSDK
{
	public enum AdFormat
	{
		Interstitial,
		RewardedVideo,
		Banner
	}

	public const float BannerHeight = 50f;

	public static IEnumerator RequestAd(AdFormat format, Action<bool> onFilled)
	{
		yield return null;
		onFilled(true);
	}

	public static IEnumerator ShowAd(AdFormat format, Action<bool> onClosed)
	{
		Debug.Log("Ad network: " + format + " shown");
		yield return null;
		onClosed(true);
	}

	// A banner stays up until it is destroyed.
	public static void ShowBanner()
	{
		Debug.Log("Ad network: banner shown");
	}
}
