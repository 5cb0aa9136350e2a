/*
 * Animates a one-shot flying coin or ticket object. Movement and scaling run in parallel for 0.4
 * seconds along inspector curves, and then the object destroys itself. A separate fiber rotates
 * the object between two orientations over 0.4 seconds without a curve. Both fibers are terminated
 * in OnDestroy, so neither keeps running on a destroyed transform.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Fibers;

public class CoinAnimation : MonoBehaviour
{
    public GameObject Coin;
	public GameObject BronzeTicket;
	public GameObject SilverTicket;
	public GameObject GoldTicket;

    public AnimationCurve travelCurve;
    public AnimationCurve scaleCurve;

    private Fiber animFiber = new Fiber();
	private Fiber rotationFiber = new Fiber();

	public void StartAnimation(Vector3 posSource, Vector3 posDest, Vector3 scaleSource, Vector3 scaleDest) {
		animFiber.Start(Animate(posSource, posDest, scaleSource, scaleDest));
	}

	public void StartRotation(Vector3 rotSource, Vector3 rotDest) {
		rotationFiber.Start(AnimateRotation(Quaternion.Euler(rotSource), Quaternion.Euler(rotDest)));
	}

	public void StartRotation(Quaternion rotSource, Quaternion rotDest) {
		rotationFiber.Start(AnimateRotation(rotSource, rotDest));
	}

	private IEnumerator AnimateRotation(Quaternion rotSource, Quaternion rotDest) {
		float animDuration = 0.4f;

        // Passing null as the curve argument means the rotation gets no custom easing curve,
        // unlike the move and scale.
        yield return FiberAnimation.RotateTransform(
            this.transform, rotSource, rotDest, null, animDuration
        );
	}

	private void OnDestroy() {
        animFiber.Terminate();
		rotationFiber.Terminate();
    }

    private IEnumerator Animate(Vector3 posSource, Vector3 posDest, Vector3 scaleSource, Vector3 scaleDest) {
        float animDuration = 0.4f;

        // Both tweens share the same 0.4 second duration, so they finish together before the
        // object is destroyed.
        yield return FiberHelper.RunParallel(
            FiberAnimation.MoveTransform(gameObject.transform, posSource, posDest, travelCurve, animDuration),
            FiberAnimation.ScaleTransform(gameObject.transform, scaleSource, scaleDest, scaleCurve, animDuration)
        );

		// Destruction fires OnDestroy, which also stops any rotation that is still in progress.
		Destroy(gameObject);
    }
}
