/*
 * Runs UIFiberAnimations.FadeAlpha on the vignette widget with alphaCurve.
 */
using System.Collections;
using UnityEngine;

public class VignetteEffect : SpawnedEffect
{
	public UIWidget vignette;

	public AnimationCurve alphaCurve;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		// An optional parameters[0] must box a float exactly or the cast throws; without it 0 is
		// passed.
		yield return UIFiberAnimations.FadeAlpha(this.vignette, 0f, 0.58431375f, (parameters.Length <= 0) ? 0f : ((float)parameters[0]), this.alphaCurve);
		yield break;
	}
}
