/*
 * Debug panel for ads; each button uses the AdManager from Director. Show handlers run the
 * coroutine AdManager returns on the fiber pool, and request handlers call AdManager directly.
 */
using System;
using UnityEngine;

public class AdTesterView : UIView
{

	static Action<bool> aml;

	private void ButtonCloseClicked(UIEvent e) {
		Close(0);
	}

	private void InterStartSessionClicked(UIEvent e) {
		FiberCtrl.Pool.Run(Director.Get<AdManager>().ShowStartSessionInterstitial(), false);
	}

	private void InterVideoSceneTransitionsClicked(UIEvent e) {
		FiberCtrl.Pool.Run(Director.Get<AdManager>().ShowSceneTransitionInterstitial(), false);
	}

	private void VideoClicked(UIEvent e) {
        // The completion callback is empty, so the video's result is not used here.
        FiberCtrl.Pool.Run(Director.Get<AdManager>().ShowVideo((didComplete) =>
        {
        }, true), false);
    }

	private void RequestInterStart(UIEvent e) {
		Director.Get<AdManager>().RequestInterstitial();
	}

	private void RequestInterTrans(UIEvent e) {
		Director.Get<AdManager>().RequestSceneTransitionInterstitial();
	}
}
