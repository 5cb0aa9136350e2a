/*
 * Plays a Spine leaves animation in two parts with a hold between them, stepping it as a manual
 * fiber and rescaling it each frame to 2 on screens wider than tall, otherwise 1.
 */
using Fibers;
using System.Collections;
using UnityEngine;

public class LeavesEffect : SpawnedEffect
{
	public class Parameters
	{
		/// <summary>
		/// While true the animation holds after its opening frames; the caller clears it to play
		/// the closing frames.
		/// </summary>
		public bool Wait = true;
	}

	public SkeletonAnimation spine;

	public Transform scaler;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		LeavesEffect.Parameters p = parameters[0] as LeavesEffect.Parameters;
		Fiber fiber = new Fiber(this.PlayLogic(p), FiberBucket.Manual);
		while (fiber.Step())
		{
			float scale = (UIViewManager.Instance.CurrentScreenWidth <= UIViewManager.Instance.CurrentScreenHeight) ? 1f : 2f;
			this.scaler.transform.localScale = Vector3.one * scale;
			yield return null;
		}
		yield break;
	}

	private IEnumerator PlayLogic(LeavesEffect.Parameters p)
	{
		yield return this.PlayFrames(0f, 23f);
		while (p.Wait)
		{
			yield return null;
		}
		yield return this.PlayFrames(38f, 62f);
		yield break;
	}

	private IEnumerator PlayFrames(float startFrame, float endFrame)
	{
		// Frame numbers are divided by 30 before being passed, e.g. 38 to 62 gives 1.267, 2.067
		// and a span of 0.8.
		yield return SpineExtensions.PlayTimeline(this.spine, "animation", startFrame / 30f, endFrame / 30f, (endFrame - startFrame) / 30f, 1f);
		this.spine.state.ClearTrack(0);
		yield break;
	}
}
