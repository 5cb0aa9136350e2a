/*
 * Implements an immovable rock that breaks in stages: each hit resolution deactivates the first
 * still-active object in the stages list, and only once none is active does the base hit remove
 * the piece. InitializeFromLevel picks which stages start visible from the level's hit stage,
 * jitters their positions, and randomizes the flag animation's start time. Effects are SpawnEffect
 * coroutines queued on the resolver; a shaking effect starts a shake on a manually stepped fiber
 * that Update advances every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Fibers;
using Random = UnityEngine.Random;

public class Blocker : Piece {
	public List<GameObject> stages;
	public Transform shakePivot;
	public AnimationCurve hitShakeCurve;
	public float hitShakeDuration;
	public float hitShakeAmount;
	public float hitShakeTremor;

	// flag animation
	public SkeletonAnimation flagSpine;

	Fiber shakeFiber;

	public override bool HasGravity {
		get {
			return false;
		}
	}

	public override void Hit(IHitResolver resolver) {
		// A later hit in the same resolution (HitNumber above zero) must not strip a second stage,
		// so it returns without doing anything.
		if (resolver.HitNumber > 0) {
			// this piece can only be hit once, so do nothing if it's somehow hit more
			return;
		}

		foreach (GameObject g in stages) {
			if (g.activeSelf) {
				// stages[0] is treated as the flag stage, so its effect spawns at the piece's
				// centre rather than at the stage's own position.
				bool lastStage = g == stages[0];
				if (lastStage) {
					resolver.QueueEffect(SpawnEffect("RockHitFlagEffect", transform.position, true));
				}
				else {
					resolver.QueueEffect(SpawnEffect("RockHitEffect", g.transform.position, true));

				}
				resolver.QueueAnimation(FiberHelper.RunDelayed(0, () => {
					g.SetActive(false);
				}));

				return;
			}
		}
		
		// Reached only when no stage is still active, so the removal animation and the final
		// effect run only on the last hit.
		base.Hit(resolver);
		resolver.QueueEffect(SpawnEffect("RockLastHitEffect", transform.position, false));
	}

	/// <summary>
	/// Plays the hit sound and spawns the effect once the resolver runs the coroutine; it finishes
	/// within that single step.
	/// </summary>
	IEnumerator SpawnEffect(string effect, Vector3 worldPosition, bool shake) {
		SingletonAsset<SoundDatabase>.Instance.pieceHit.GetSound(TypeId).Play();
		EffectPool.Instance.SpawnEffect(effect, worldPosition, gameObject.layer);
		if (shake) {
			if (shakeFiber == null) {
				shakeFiber = new Fiber(FiberBucket.Manual);
			}
			// Each shaking hit starts the shake on the same shakeFiber, from a random seed between
			// 0 and 500.
			shakeFiber.Start(FiberAnimation.ShakeLocalPosition(shakePivot, Vector3.zero, hitShakeCurve,
				hitShakeDuration, hitShakeAmount, hitShakeTremor, Random.value * 500.0f));
		}
		yield break;
	}

	protected override void OnSpawned() {
		base.OnSpawned();
		// The float overload includes both ends, so each spawn gets a grey tint between 0.8 and 1.
		var brightness = Random.Range(0.8f, 1f);
		sprite.Color = new Color(brightness, brightness, brightness, 1);
	}

	public override int NumberOfVariants {
		get {
			return 5;
		}
	}

	public override bool CanBeHit(HitMark hit) {
		return true;
	}

	public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
		// skips the flag piece if the block is already partially broken
		for (int i = 0; i < 4; ++i) {
			// Stage i starts active only when 4 - i is below the level hit stage: hit stage 5
			// shows all four, while hit stage 3 shows only stages 2 and 3, leaving the flag stage
			// hidden.
			stages[i].SetActive(4 - i < cellInfo.piece.hitStage);
		}

		// The int overload excludes the upper bound, so the tilt is a whole number of degrees from
		// -10 to 9.
		sprite.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-10, 10));
		base.InitializeFromLevel(board, cellInfo, pieceInfo);

		// randomize the pieces a bit
		for (int i = 1; i < stages.Count; i++) {
			Vector3 local = stages[i].transform.localPosition;
			local.x += Random.Range(-4, 4);
			local.y += Random.Range(-2, 2);
			stages[i].transform.localPosition = local;
		}

		Spine.TrackEntry flagAnim = flagSpine.state.GetCurrent(0);
		if (flagAnim != null) {		// random start time
			// Starting at a random point in the loop keeps neighbouring blockers' flags out of
			// step.
			flagAnim.time = flagAnim.endTime * Random.value; 
		}
	}

	void Update() {
		if (shakeFiber != null) {
			shakeFiber.Step();
		}
	}
}
