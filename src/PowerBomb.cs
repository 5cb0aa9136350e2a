/*
 * Bomb power piece. On its first real hit it queues a smash and explosion animation, removes
 * itself, and marks every hex within two neighbour steps for a Power hit, each ring a little later
 * than the last. A hit carrying a merge target only removes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bomb power piece that splashes x spaces out from it.
/// </summary>
public class PowerBomb : PowerPiece
{
    public SkeletonAnimation spine;
    private bool alreadyHit;

    public override void SpawnedByBoard(GameBoard board, LevelSession session)
    {
        alreadyHit = false;

        var track = spine.PlayAnimation(0, "Idle", true );
        // Starting the looping idle at a random time keeps bombs out of step with each other.
        track.time = track.endTime * (Random.value);
    }

    public override void Hit(IHitResolver resolver)
    {
        if (resolver.Hit.mergeTarget != null)
        {
            resolver.MarkForRemoval();
            return;
        }

        // alreadyHit stops a repeated hit from queueing the animation and the ring hits again;
        // SpawnedByBoard clears it.
        if (alreadyHit)
            return;
        alreadyHit = true;
        const bool fast = false;
        resolver.QueueAnimation(AnimateActivation(fast));
        resolver.MarkForRemoval();
        MarkCircle(Cell, 2, resolver, fast ? 0 : 0.4f);
    }

    private System.Collections.IEnumerator AnimateActivation(bool fast)
    {
        this.ZSorter().layer = ZLayer.AboveTilesAndPieces;
        SingletonAsset<SoundDatabase>.Instance.pieceHit.GetSound(TypeId).Play();

        if (!fast)
        {
            var track = spine.PlayAnimation(0, "Smash", false);
            track.timeScale = 1.5f;
            yield return FiberHelper.Wait(0.5f*1.05f);
        }

        SpawnedEffect bombEffect = EffectPool.Instance.SpawnEffect("BombEffect", transform.position, gameObject.layer);
        bombEffect.transform.position += Vector3.back * 10; // bring closer to camera
        transform.localScale = Vector3.one * 0.0001f;
        yield return FiberHelper.Wait(0.25f);
    }

    /// <summary>
    /// Walks outward one ring per radius step, marking each new hex once, and the center itself is
    /// never marked. With radius 2 and delay 0.4, the first ring is hit at 0.4 and the second at
    /// 0.425. Null neighbours are skipped.
    /// </summary>
    public void MarkCircle(Hex center, int radius, IHitResolver resolver, float delay)
    {
        var markedHexes = new HashSet<Hex>() { center };
        var lastRound = new List<Hex>() { center };
        while (radius > 0)
        {
            var nextRound = new List<Hex>(lastRound);
            lastRound.Clear();
            foreach (Hex hex in nextRound)
            {
                foreach (Hex neighbour in hex.GetNeighboors())
                {
                    if (neighbour == null)
                        continue;
                    if (markedHexes.Contains(neighbour))
                        continue;
                    lastRound.Add(neighbour);
                    markedHexes.Add(neighbour);
                    resolver.MarkHit(neighbour, HitCause.Power, delay);
                }
            }
            --radius;
            delay += 0.025f;
        }
    }
}
