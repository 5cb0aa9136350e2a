/*
 * Falling blocker that only power hits can damage.
 */
using UnityEngine;

public class HardBlocker : Piece {
    public override bool HasGravity {
        get {
            return true;
        }
    }

    public override bool CanBeHit(HitMark hit) {
        return hit.cause == HitCause.Power;
    }
}
