/*
 * Shows the value from parameters[0] as text that drifts upward while its alpha follows a fade
 * curve, both over the same duration.
 */
using System.Collections;
using UnityEngine;

public class DriftingPointsEffect : SpawnedEffect
{
	[SerializeField]
	private AnimationCurve curve;

	[SerializeField]
	private AnimationCurve fade;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private float duration;

	[SerializeField]
	private Transform animatingPivot;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		this.label.text = parameters[0].ToString();
		// The pivot moves one unit up in local space, from Vector3.zero to Vector3.up, along
		// curve.
		yield return FiberHelper.RunParallel(new IEnumerator[]
		{
			FiberAnimation.MoveLocalTransform(this.animatingPivot, Vector3.zero, Vector3.up, this.curve, this.duration),
			FiberAnimation.Animate(this.duration, this.fade, delegate(float progress)
			{
				this.label.Alpha = progress;
			}, false)
		});
		yield break;
	}
}
