/*
 * Pops up a message given in parameters[0]: the root scales in along one curve while the labels
 * and an optional shadow fade along another. label2, shadow and particles are optional and skipped
 * when unassigned, and the particles are stopped once both animations end.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameMessageEffect : SpawnedEffect
{
	[SerializeField]
	private Transform animatedRoot;

	[SerializeField]
	private AnimationCurve curve;

	[SerializeField]
	private AnimationCurve fade;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UILabel label2;

	[SerializeField]
	private UIWidget shadow;

	[SerializeField]
	private ParticleSystem particles;

	[SerializeField]
	private bool randomRotation;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		string text = parameters[0].ToString();
		this.label.text = text;
		if (this.label2 != null)
		{
			this.label2.text = text;
		}
		if (this.randomRotation)
		{
			// The int overload of Random.Range excludes its upper bound, so the tilt is a whole
			// number of degrees from -10 to 9.
			this.animatedRoot.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-10, 10));
		}
		if (this.particles != null)
		{
			this.particles.Play();
		}
		yield return FiberHelper.RunParallel(new IEnumerator[]
		{
			FiberAnimation.ScaleTransform(this.animatedRoot.transform, Vector3.zero, Vector3.one, this.curve, 0f),
			FiberAnimation.Animate(0f, this.fade, delegate(float progress)
			{
				this.label.Alpha = progress;
				if (this.label2 != null)
				{
					this.label2.Alpha = progress;
				}
				if (this.shadow != null)
				{
					this.shadow.Alpha = progress;
				}
			}, false)
		});
		if (this.particles != null)
		{
			this.particles.Stop();
		}
		yield break;
	}
}
