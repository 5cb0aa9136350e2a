/*
 * Removed at once when a merge spawns it; hits do nothing.
 */
using UnityEngine;

public class ComboPowerPiece : Piece {
    public override void SpawnedByMerge(Clusters.ClusterMergeInfo mergeInfo, ref bool removeNow) {
        removeNow = true;
    }

    public override void Hit(IHitResolver resolver) {
    }
}
