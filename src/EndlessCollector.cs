/*
 * Bush piece that reacts to any hit by producing one piece of a set type and collecting it, then
 * plays shake and hit feedback before returning to idle. Hit queues InitiateCollect on the
 * resolver; outside the aftermath that spawns, clears and despawns the piece. It then starts
 * SpawnCollect on a manual fiber that Update steps along with the shake fiber.
 */
using UnityEngine;
using System.Collections;
using Fibers;

public class EndlessCollector : Piece {
    private const string IdleAnimation = "idle";
    private const string HitAnimation = "hit";
    private const string CollectAnimation = "collect";

    public PieceId pieceTypeToCollect;
    public SkeletonAnimation bush;
    public Transform collectSpawnLocation;
    public Transform shakePivot;

    private Fiber fiber;
    private Fiber shakeFiber;
    private GameBoard board;

    public override bool HasGravity {
        get { return false; }
    }

    public override bool CanBeHit(HitMark hit) {
        return true;
    }

    public override void Hit(IHitResolver resolver) {
        // Only the first hit of a resolution starts a collect, so a multi-hit resolution yields
        // one piece.
        if(resolver.HitNumber == 0) {
            resolver.QueueAnimation(InitiateCollect());
        }
    }

    public override void BoardInitialized(GameBoard board) {
        this.board = board;
        StartIdle();
    }

    private void StartIdle() {
        var idle = bush.PlayAnimation(0, IdleAnimation, true, false);
        // A random start point keeps several bushes from idling in sync.
        idle.time = idle.endTime * Random.value;
    }

    private IEnumerator InitiateCollect() {
        if(fiber == null)
            fiber = new Fiber(FiberBucket.Manual);

        // During the aftermath no piece is produced; only the sound, effect and shake play.
        if(!board.LevelSession.InAftermath) {
            var piece = board.SpawnPiece(pieceTypeToCollect);
            piece.transform.position = collectSpawnLocation.position;
            board.LevelSession.TurnLogic.ClearPiece(piece);
            board.DespawnPiece(piece);
        }

        fiber.Start(SpawnCollect());
        yield break;
    }

    private IEnumerator SpawnCollect() {
        // OnExit returns the bush to idle whenever this fiber ends, including when it is stopped
        // early.
        yield return new Fiber.OnExit(() => StartIdle());

        SingletonAsset<SoundDatabase>.Instance.pieceHit.GetSound(TypeId).Play();
        EffectPool.Instance.SpawnEffect("BushHitEffect", transform.position, gameObject.layer);

        if(shakeFiber == null)
            shakeFiber = new Fiber(FiberBucket.Manual);
        shakeFiber.Start(FiberAnimation.ShakeLocalPosition(shakePivot, Vector3.zero, null, 0.3f, 5f, 25f, Random.value * 500));

        if(!board.LevelSession.InAftermath) {
            yield return FiberHelper.Wait(Random.value * 0.2f);
            bush.PlayAnimation(0, HitAnimation, false, false);
            yield return FiberHelper.Wait(1);
        }
    }

    private void Update() {
        if(fiber != null)
            fiber.Step();
        if(shakeFiber != null)
            shakeFiber.Step();
    }
}
