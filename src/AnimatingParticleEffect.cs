/*
 * Plays a particle effect and finishes once the slowest system in its hierarchy should be done.
 */
using System.Collections;
using UnityEngine;

public class AnimatingParticleEffect : SpawnedEffect
{
	public ParticleSystem particles;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		this.particles.Play();
		float maxDuration = 0f;
		ParticleSystem[] allSystems = this.particles.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < allSystems.Length; i++)
		{
			ParticleSystem it = allSystems[i];
			// GetComponentsInChildren includes the root system too; e.g. startDelay 0.5, duration
			// 1 and startLifetime 2 give a 3.5 second wait.
			maxDuration = Mathf.Max(maxDuration, it.startDelay + it.duration + it.startLifetime);
		}
		yield return FiberHelper.Wait(maxDuration, FiberHelper.WaitFlag.None);
		yield break;
	}
}
