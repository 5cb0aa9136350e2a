/*
 * Three-stage piece that grows from empty (HitStage 2) through half full (1) to collectable (0 or
 * below). Clicking a cluster of two or more same-stage mergers makes ClusterMerge produce one
 * merger a stage further on. A power hit also advances one stage, and only a collectable merger
 * goes on to the base hit handling. Each stage change restarts AnimLogic, which shows that stage's
 * spine and loops its idle animations until the fiber is terminated on despawn or destroy.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Merger : Piece {
    [System.Serializable]
    public class Stage {
        public SkeletonAnimation spine;
        public string mainIdleAnimation;
        public List<string> randomIdleAnimations;
    }

    private const int STAGE_EMPTY = 2;

    private const int STAGE_HALFFUL = 1;

    private const int STAGE_COLLECTABLE = 0;

    public Merger.Stage emptyStage;

    public Merger.Stage halfFullStage;

    public Merger.Stage collectableStage;

    public Vector2 idleDurationRange;

    private Fibers.Fiber animationFiber = new Fibers.Fiber();

    private void UpdateHitStage(float delay) {
        Merger.Stage stage = null;
        // Any stage other than 2 or 1, negative included, shows the collectable spine.
        if(this.HitStage == STAGE_EMPTY) {
            stage = this.emptyStage;
        } else if(this.HitStage == STAGE_HALFFUL) {
            stage = this.halfFullStage;
        } else {
            stage = this.collectableStage;
        }
        this.animationFiber.Start(this.AnimLogic(stage, delay));
    }

    public override bool CanInflictSplashDamage {
        get {
            return false;
        }
    }

    public override bool CanBeHit(HitMark hit) {
        // Splash is not listed, so neighbouring clears do not advance it.
        return hit.cause == HitCause.Power || hit.cause == HitCause.Cluster || hit.cause == HitCause.None;
    }

    public override bool CollectableForGoal {
        get {
            return this.HitStage <= STAGE_COLLECTABLE;
        }
    }

    public override void Hit(IHitResolver resolver) {
        if(resolver.Hit.cause == HitCause.Power) {
            this.HitStage--;
            // The visual change is delayed by the hit's time.
            this.UpdateHitStage(resolver.Hit.time);
            // From stage 2 a power hit leaves 1 and stops here; from 1 it reaches 0 and falls
            // through to base.Hit.
            if(this.HitStage > STAGE_COLLECTABLE)
                return;
        }
        base.Hit(resolver);
    }

    public override Clusters.ClusterMergeInfo ClusterMerge(List<global::Hex> cluster) {
        // Two empty mergers give hitStage 1, a half-full one; two half-full ones give 0, which
        // SpawnedByMerge removes at once.
        if(this.HitStage > STAGE_COLLECTABLE) {
            return new Clusters.ClusterMergeInfo {
                pieceId = PieceId.Create<Merger>((MatchFlag)string.Empty),
                hitStage = this.HitStage - 1
            };
        }
        return null;
    }

    protected override void OnSpawned() {
        base.OnSpawned();
        this.UpdateHitStage(0f);
    }

    protected override void OnDespawned() {
        base.OnDespawned();
        Fibers.Fiber.TerminateIfAble(this.animationFiber);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        Fibers.Fiber.TerminateIfAble(this.animationFiber);
    }

    protected override int DefaultStage {
        get {
            return STAGE_EMPTY;
        }
    }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
        base.InitializeFromLevel(board, cellInfo, pieceInfo);
        this.UpdateHitStage(0f);
    }

    public override void SpawnedByMerge(Clusters.ClusterMergeInfo mergeInfo, ref bool removeNow) {
        this.HitStage = mergeInfo.hitStage;
        this.UpdateHitStage(0f);
        removeNow = (this.HitStage <= STAGE_COLLECTABLE);
    }

    public override bool Clickable {
        get {
            // A lone merger cannot be clicked.
            return this.CurrentClusterSize >= 2;
        }
    }

    public override bool ClusterCompatibleWithPiece(Piece other) {
        Merger merger = other as Merger;
        // Only mergers of equal stage cluster together, so stages never mix in a merge.
        return merger != null && merger.HitStage == this.HitStage;
    }

    public override int NumberOfVariants {
        get {
            return 2;
        }
    }

    private IEnumerator AnimLogic(Merger.Stage stage, float delay) {
        yield return FiberHelper.Wait(delay, FiberHelper.WaitFlag.None);
        // The blast only plays when the change was delayed, which only a hit with a positive time
        // does, and the new stage is half full.
        if(delay > 0f && stage == this.halfFullStage) {
            EffectPool.Instance.SpawnEffect("PowerBlastEffect", this.transform.position + Vector3.back * 5f, this.gameObject.layer, new object[0]);
        }
        if(stage != this.emptyStage) {
            this.emptyStage.spine.gameObject.SetActive(false);
        }
        if(stage != this.halfFullStage) {
            this.halfFullStage.spine.gameObject.SetActive(false);
        }
        if(stage != this.collectableStage) {
            this.collectableStage.spine.gameObject.SetActive(false);
        }
        stage.spine.gameObject.SetActive(true);
        for(; ; ) {
            // The main idle starts at a random phase and holds for a random time within
            // idleDurationRange.
            Spine.TrackEntry mainAnim = stage.spine.PlayAnimation(0, stage.mainIdleAnimation, true, false);
            mainAnim.time = UnityEngine.Random.value * mainAnim.EndTime;
            yield return FiberHelper.Wait(UnityEngine.Random.Range(this.idleDurationRange.x, this.idleDurationRange.y), FiberHelper.WaitFlag.None);
            Spine.TrackEntry idleAnim = stage.spine.PlayAnimation(0, stage.randomIdleAnimations.GetRandom<string>(), false, false);
            // Waiting the extra idle's length minus the default mix lets the next main idle blend
            // in.
            yield return FiberHelper.Wait(idleAnim.EndTime - stage.spine.skeletonDataAsset.defaultMix, FiberHelper.WaitFlag.None);
        }
    }
}
