/*
 * Web piece with no gravity that only Splash or Power hits affect, spawned at a random multiple of
 * 60 degrees.
 */
using UnityEngine;

public class Web : Piece
{
    public override bool CanBeHit(HitMark hit)
    {
        return hit.cause == HitCause.Splash || hit.cause == HitCause.Power;
    }

    public override bool HasGravity { get { return false; } }

    protected override void OnSpawned()
    {
        base.OnSpawned();
        sprite.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 6)*60);
    }
}
