/*
 * Scales its own transform from zero to full size along scaleCurve when Animate runs.
 */
using System.Collections;
using UnityEngine;

public class SplashEffect : AnimatingEffect
{
	public AnimationCurve scaleCurve;

	public override IEnumerator Animate()
	{
		yield return FiberAnimation.ScaleTransform(base.transform, Vector3.zero, Vector3.one, this.scaleCurve, 0f);
		yield break;
	}
}
