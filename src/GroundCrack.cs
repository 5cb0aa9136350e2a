/*
 * Unhittable crack; from zero, the second Dissolve call returns true, and Reset restarts the
 * count.
 */
using UnityEngine;

public class GroundCrack : Piece {
    public override bool CanBeHit(HitMark hit) {
        return false;
    }

    public bool Dissolve() {
        HitStage++;
        return HitStage > 1;
    }

    public void Reset() {
        HitStage = 0;
    }
}
