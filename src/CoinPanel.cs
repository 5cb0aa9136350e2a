/*
 * Updates the coin label and pulses it. AnimateCoins plays the purchase sound at the given pitch,
 * optionally writes the new total, and starts a 0.4 second scale of the label from 1 toward 1.4.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class CoinPanel : MonoBehaviour
{
    public UISprite icon;
    public UILabel coins;
    public AnimationCurve scaleCurve;

    /// <summary>
    /// A Manual bucket fiber advances only when Step is called, which Update does once per frame.
    /// </summary>
    private Fiber animFiber = new Fiber(FiberBucket.Manual);

    private void Update () {
		animFiber.Step();
	}

    /// <summary>
    /// Pass updateCoinText as false to pulse the label without changing the number shown.
    /// </summary>
    public void AnimateCoins(int totalCoins, bool updateCoinText = true, float soundPitch = 1f) {
        SingletonAsset<SoundDatabase>.Instance.buyCoins.Play(soundPitch, false);

        if (updateCoinText)
            coins.text = totalCoins.ToString();

        animFiber.Start(Animate());
    }

    private void OnDestroy()
    {
        animFiber.Terminate();
    }

    private IEnumerator Animate() {
        float dur = 0.4f;

        float scale = 1.4f;
        var scaleBegin = new Vector3(1f, 1f, 1f);
        var scaleEnd = new Vector3(scale, scale, 1f);

        yield return FiberAnimation.ScaleTransform(coins.transform, scaleBegin, scaleEnd, scaleCurve, dur);
    }
}
