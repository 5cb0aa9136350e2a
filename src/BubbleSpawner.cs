/*
 * Drives a frog-styled spawner that places Bubble attachments onto cells whose only piece is a
 * Normal, with the hit limit and spawn amount both set to 3. The frog's Spine pose follows the
 * inherited Hits count through OnHitsChanged, which BoardInitialized also calls so the starting
 * pose matches the initial count. Pose changes run on animationFiber, which is stopped when the
 * object is destroyed, while hit shakes run on a manual fiber stepped in Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Fibers;
using Random = UnityEngine.Random;

public class BubbleSpawner : HittableSpawner {
	public SkeletonAnimation frog;
	public Transform shakePivot;
	Fiber shakeFiber;
	Fiber animationFiber = new Fiber(FiberBucket.Update);

	protected override void OnDestroy() {
		base.OnDestroy();
		animationFiber.Terminate();
	}

	public override bool HasGravity {
		get {
			return false;
		}
	}

	public override PieceId GetSpawnType() {
		return PieceId.Create<Bubble>("");
	}

	protected override bool IsCellValidForSpawn(Hex cell) {
		if (!(cell.piece is Normal)) {
			return false;
		}

		// A cell that already holds an attachment, or any second piece, is rejected.
		if (cell.Pieces.Count != 1) {
			return false;
		}

		return true;
	}

	protected override int MaxHits {
		get {
			return 3;
		}
	}

	protected override int SpawnAmount {
		get {
			return 3;
		}
	}

	public override void BoardInitialized(GameBoard board) {
		base.BoardInitialized(board);
		OnHitsChanged();
	}

	protected override void OnHitsChanged() {
		frog.state.TimeScale = 1;
		if (Hits == 0) {
			TrackEntry ent = frog.PlayAnimation(0, "state0", true);
			// Starting the idle loop at a random time keeps several frogs out of step.
			ent.time = Random.value * ent.EndTime;
		}
		else if (Hits == 1) {
			// The intro of the state plays until its loopStart event, then only the section
			// between loopStart and loopEnd repeats.
			animationFiber.Start(
				FiberHelper.RunSerial(
					frog.PlayUntilEvent("state1", "loopStart"),
					frog.PlayLoopBetweenEvents("state1", "loopStart", "loopEnd")
					)
				);
		}
		else if (Hits == 2) {
			animationFiber.Start(
				FiberHelper.RunSerial(
					frog.PlayUntilEvent("state2", "loopStart"),
					frog.PlayLoopBetweenEvents("state2", "loopStart", "loopEnd")
					)
				);
		}
	}
		
	protected override IEnumerator OnSpawn() {
		ZLayer orgLayer = this.ZSorter().layer;
		this.ZSorter().layer = ZLayer.AboveTilesAndPieces;
		// Raises the frog above tiles and pieces for the spawn animation; the exit handler puts
		// the original layer back when the fiber ends.
		yield return new Fiber.OnExit(() => {
			this.ZSorter().layer = orgLayer;
		});

		TrackEntry anim = frog.PlayAnimation(0, "state3", false);
		// Queues the idle loop to follow the one-shot state3 clip once that clip ends.
		frog.state.AddAnimation(0, "state0", true, anim.EndTime);
		yield return FiberHelper.Wait(0.63333333f);
	}
		
	protected override void OnHit() {
		SpawnedEffect effect = EffectPool.Instance.SpawnEffect("FrogHitEffect", transform.position, gameObject.layer);
		Vector3 pos = effect.transform.position;
		// Only the depth is overridden, so the hit effect draws above tiles and pieces at the
		// frog's x and y.
		pos.z = ZLayer.AboveTilesAndPieces3.Z();
		effect.transform.position = pos;

		if (shakeFiber == null) {
			shakeFiber = new Fiber(FiberBucket.Manual);
		}
		// Same argument order as the blocker's shake: no curve, 0.3 s duration, amount 5, tremor
		// 25, and a random seed.
		shakeFiber.Start(FiberAnimation.ShakeLocalPosition(
			shakePivot, Vector3.zero, null,
			0.3f, 5.0f, 25.0f, Random.value * 500.0f
			));
	}

	void Update() {
		if (shakeFiber != null) {
			shakeFiber.Step();
		}
	}
}
