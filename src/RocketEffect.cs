using System.Collections;
using UnityEngine;

/// <summary>
/// A rocket bee flying off from where it is spawned, turned to its direction, with its
/// afterburner lit after a delay.
/// </summary>
public class RocketEffect : SpawnedEffect
{
	public class Parameters
	{
		// Z rotation in degrees; 0 flies up, 90 flies left.
		public float direction;
		// Null means the rocket settings' curve, which the rocket's hit delays follow.
		public AnimationCurve movementCurve;
		public float duration;
		public float distance;
		// Moves the rocket this far towards the camera.
		public float zOffset;
		public float afterburnerDelay;
		public float scale;
	}

	public ParticleSystem afterburner;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		Parameters p = (Parameters)parameters[0];
		transform.rotation = Quaternion.Euler(0f, 0f, p.direction);
		transform.localScale = Vector3.one * p.scale;
		Vector3 start = transform.position + Vector3.back * p.zOffset;
		Vector3 end = start + transform.rotation * Vector3.up * p.distance;
		AnimationCurve curve = p.movementCurve ?? SingletonAsset<ResolverSettings>.Instance.rocketSettings.movementCurve;
		afterburner.Stop();
		yield return FiberHelper.RunParallel(
			FiberHelper.RunDelayed(p.afterburnerDelay, afterburner.Play),
			FiberAnimation.MoveTransform(transform, start, end, curve, p.duration));
	}
}
