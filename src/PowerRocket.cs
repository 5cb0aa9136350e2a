/*
 * Rocket power piece that, on its first real hit, removes itself and fires in both directions
 * along its Direction through PowerHelper. Its direction comes from the merge info, which Normal
 * fills with the cluster's shared direction. When initialised from a level, it loops its idle
 * animation with random extra idles in between.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Power piece that fires a bolt in either direction, hitting all it passes through.
/// </summary>
public class PowerRocket : PowerPiece
{
    public SkeletonAnimation spine;
    
    public string idleAnimation;
    public List<string> randomIdleAnimations;
    public Vector2 minMaxTimeBetweenIdleAnimations;

    private bool alreadyHit;

    readonly Fibers.Fiber animationFiber = new Fibers.Fiber();
    
    public override void SpawnedByBoard(GameBoard board, LevelSession session)
    {
        alreadyHit = false;
        CreatedThisTurn = true;
    }

    public override void Hit(IHitResolver resolver)
    {
        if (resolver.Hit.mergeTarget != null)
        {
            resolver.MarkForRemoval();
            return;
        }

        // alreadyHit keeps a repeated hit from firing a second time; SpawnedByBoard resets it.
        if (alreadyHit)
            return;
        alreadyHit = true;

        resolver.MarkForRemoval();
        // The hit sound is queued on the resolver instead of played at once.
        resolver.QueueFunction(() => { SingletonAsset<SoundDatabase>.Instance.pieceHit.GetSound(TypeId).Play(); });
        PowerHelper.Rocket.FireInOppositeDirections(Cell, resolver, Direction, false);
    }

    public override bool IsRotatable { get { return true; } }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo)
    {
        // Start animation
        animationFiber.Start(AnimLogic());
    }

    public override void SpawnedByMerge(Clusters.ClusterMergeInfo mergeInfo, ref bool removeNow)
    {
        base.SpawnedByMerge(mergeInfo, ref removeNow);

        Direction = mergeInfo.direction;
    }

    public bool CreatedThisTurn { get; set; }

    protected override void OnDespawned()
    {
        base.OnDespawned();
        // The idle loop never ends on its own, so it is stopped here and again on destroy.
        Fibers.Fiber.TerminateIfAble(animationFiber);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Fibers.Fiber.TerminateIfAble(animationFiber);
    }

    private IEnumerator AnimLogic()
    {
        while (true)
        {
            spine.PlayAnimation(0, idleAnimation, true); // base anim
            yield return FiberHelper.Wait(UnityEngine.Random.Range(minMaxTimeBetweenIdleAnimations.x, minMaxTimeBetweenIdleAnimations.y));
            var randomAnim = spine.PlayAnimation(0, randomIdleAnimations.GetRandom(), false);
            // Waiting the random animation's length minus the default mix lets the base idle start
            // blending in before the random one ends.
            yield return FiberHelper.Wait(randomAnim.EndTime - spine.skeletonDataAsset.defaultMix);
        }
    }
}
