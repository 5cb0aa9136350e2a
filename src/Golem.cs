/*
 * Power-only blocker that laughs into a looping idle and is marked for removal on its first hit.
 * Outside code can run animations on its update-bucket fiber and stop them with Cleanup.
 */
using UnityEngine;
using System.Collections;

public class Golem : Piece {
    public enum State {
        Idle,
        Hit
    }

    public SkeletonAnimation spine;

    private Fibers.Fiber fiber = new Fibers.Fiber(Fibers.FiberBucket.Update);

    public override int TileLayer {
        get {
            return 1;
        }
    }

    public State CurrentState {
        get;
        private set;
    }

    public override bool CanBeHit(HitMark hit) {
        // Only powers can hit a golem.
        return hit.cause == HitCause.Power;
    }

    public override void Hit(IHitResolver resolver) {
        CurrentState = State.Hit;

        resolver.MarkForRemoval(0, -1);
    }

    public void Cleanup() {
        fiber.Terminate();
    }

    public void StartAnimation(IEnumerator anim) {
        fiber.Start(anim);
    }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
        base.InitializeFromLevel(board, cellInfo, pieceInfo);

        SetState(State.Idle);
        // Spine's SetAnimation replaces the laugh queued by SetState with idle at a random point,
        // so golems idle out of sync.
        var idle = spine.state.SetAnimation(0, "idle", true);
        idle.time = idle.endTime * Random.value;
    }

    public void SetState(State state) {
        CurrentState = state;

        switch(CurrentState) {
        case State.Idle:
            var laugh = spine.state.SetAnimation(0, "laugh", false);
            // Idle is queued to start 0.2 s before the laugh ends, so the two overlap.
            spine.state.AddAnimation(0, "idle", true, laugh.endTime - 0.2f);
            break;
        case State.Hit:
            break;
        }
    }
}
