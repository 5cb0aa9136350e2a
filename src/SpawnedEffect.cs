using System;
using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// A pooled effect spawned by EffectPool. Its AnimationLogic runs on a fiber stepped in Update;
/// when it ends, onFinished is called and the effect goes back to the pool.
/// </summary>
public class SpawnedEffect : MonoBehaviour {
	public Action onFinished;

	readonly Fiber fiber = new Fiber(FiberBucket.Manual);
	Action returnToPool;
	bool isPlaying;

	/// <summary>
	/// The effect itself; a blank effect ends at once.
	/// </summary>
	protected virtual IEnumerator AnimationLogic(params object[] parameters) {
		yield break;
	}

	/// <summary>
	/// Starts the logic; the first step runs in the next Update, after the spawner has had its
	/// chance to set onFinished.
	/// </summary>
	public void Play(object[] parameters, Action returnToPool) {
		this.onFinished = null;
		this.returnToPool = returnToPool;
		this.isPlaying = true;
		this.fiber.Start(AnimationLogic(parameters));
	}

	public IEnumerator WaitUntilFinished() {
		while (this.isPlaying) {
			yield return null;
		}
	}

	void Update() {
		if (this.isPlaying && !this.fiber.Step()) {
			this.isPlaying = false;
			if (this.onFinished != null) {
				this.onFinished();
			}
			this.returnToPool();
		}
	}
}
