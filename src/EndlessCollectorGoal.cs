/*
 * Goal marker removed at once when a merge spawns it; ignores every hit.
 */
using UnityEngine;

public class EndlessCollectorGoal : Piece {
    public override void SpawnedByMerge(Clusters.ClusterMergeInfo mergeInfo, ref bool removeNow) {
        removeNow = true;
    }

    public override void Hit(IHitResolver resolver) {
    }
}
