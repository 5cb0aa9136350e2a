/*
 * Draws a ray as a two-node spline mesh from a start to a target position. A short segment slides
 * along it, hit particles play at the target, and the ray then shrinks away, each phase timed from
 * parameters[0].
 */
using System.Collections;
using UnityEngine;

public class QueenRayEffect : SpawnedEffect
{
	public SplineMesh mesh;

	public AnimationCurve animationCurve;

	public Vector2 minMaxBend;

	public ParticleSystem rayHitEffect;

	public class Parameters
	{
		public Vector3 startWorldPosition;

		public Vector3 targetWorldPosition;

		public float rayAppearDuration;

		public float rayFireDuration;

		public float rayDisappearDuration;
	}

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		QueenRayEffect.Parameters p = (QueenRayEffect.Parameters)parameters[0];
		this.rayHitEffect.Stop();
		this.mesh.nodePositions = new Vector3[2];
		this.mesh.nodePositions[0] = p.startWorldPosition;
		this.mesh.nodePositions[1] = p.targetWorldPosition;
		this.mesh.position = 0f;
		this.mesh.length = 0f;
		for (int i = 0; i < this.mesh.nodePositions.Length; i++)
		{
			// Node positions arrive in world space and are converted into the mesh's local space
			// before the rebuild.
			this.mesh.nodePositions[i] = this.mesh.transform.InverseTransformPoint(this.mesh.nodePositions[i]);
		}
		this.mesh.UpdateMesh();
		yield return FiberAnimation.Animate(p.rayAppearDuration, null, delegate(float t)
		{
			// Length is t minus rayPosition, which is 0.25 before clamping; e.g. at t = 0.1 the
			// position clamps to 0 and at t = 1 it reaches 0.75.
			float rayPosition = t - 0.25f;
			this.mesh.position = Mathf.Clamp01(rayPosition);
			this.mesh.length = Mathf.Clamp01(t - rayPosition);
			this.mesh.UpdateMesh();
		}, false);
		this.rayHitEffect.transform.position = p.targetWorldPosition;
		this.rayHitEffect.Play();
		// The ray holds on the target for the fire phase before it shrinks away.
		yield return FiberHelper.Wait(p.rayFireDuration, FiberHelper.WaitFlag.None);
		yield return FiberAnimation.Animate(p.rayDisappearDuration, null, delegate(float t)
		{
			// Position moves from 0.75 to 1 while length falls from 1 to 0, e.g. 0.875 and 0.5 at
			// t = 0.5.
			this.mesh.position = 0.75f + t * 0.25f;
			this.mesh.length = 1f - t;
			this.mesh.UpdateMesh();
		}, false);
		yield break;
	}
}
