/*
 * Plays a bee fly-out: restarts the Spine animation on track 0, then moves the bee between two
 * marker positions in local space while it grows from zero to beeScale, both over duration
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class CompanionBeeFlyOut : SpawnedEffect
{
	public SkeletonAnimation spine;

	public AnimationCurve travelCurve;

	public AnimationCurve scaleCurve;

	public Transform victoryBee;

	public Transform startPosition;

	public Transform endPosition;

	public float duration = 2f;

	public float beeScale = 22f;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		this.spine.state.ClearTrack(0);
		this.spine.PlayAnimation(0, "animation", false, true);
		// Set to full size first; the scale animation below then starts it again from zero.
		this.victoryBee.localScale = Vector3.one * this.beeScale;
		yield return FiberHelper.RunParallel(new IEnumerator[]
		{
			FiberAnimation.MoveLocalTransform(this.victoryBee, this.startPosition.localPosition, this.endPosition.localPosition, this.travelCurve, this.duration),
			FiberAnimation.ScaleTransform(this.victoryBee, Vector3.zero, Vector3.one * this.beeScale, this.scaleCurve, this.duration)
		});
		yield break;
	}
}
