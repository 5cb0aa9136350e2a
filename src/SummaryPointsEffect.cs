/*
 * Shows a value label and a caption text that pop in, drift up one unit and fade together.
 */
using System.Collections;
using UnityEngine;

public class SummaryPointsEffect : SpawnedEffect
{
	[SerializeField]
	private AnimationCurve scale;

	[SerializeField]
	private AnimationCurve drift;

	[SerializeField]
	private AnimationCurve fade;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UILabel text;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		this.label.text = parameters[0].ToString();
		// Reads indexes 0 and 2 only, so parameters needs at least three entries.
		this.text.text = parameters[2].ToString();
		yield return FiberHelper.RunParallel(new IEnumerator[]
		{
			FiberAnimation.ScaleTransform(this.label.transform, Vector3.zero, Vector3.one, this.scale, 0f),
			FiberAnimation.MoveLocalTransform(this.label.transform, Vector3.zero, Vector3.up, this.drift, 0f),
			FiberAnimation.Animate(0f, this.fade, delegate(float progress)
			{
				this.label.Alpha = progress;
				this.text.Alpha = progress;
			}, false)
		});
		// Waits one extra frame after the animations finish.
		yield return null;
		yield break;
	}
}
