/*
 * Immovable spawner of Normal pieces in its own match color. It takes up to three hits, spawns
 * three pieces and shakes faster with each hit taken.
 */
using UnityEngine;

public class NormalSpawner : HittableSpawner
{
    [SerializeField] protected MatchFlag matchColor;

    public Transform shakeTransform;

    private Fibers.Fiber animationFiber = new Fibers.Fiber(Fibers.FiberBucket.Update);

    protected override void OnDestroy()
    {
        base.OnDestroy();
        animationFiber.Terminate();
    }

    public override bool HasGravity { get { return false; } }

    public override MatchFlag MatchFlag { get { return matchColor; } }

    public override PieceId GetSpawnType()
    {
        return PieceId.Create<Normal>(matchColor);
    }

    protected override bool IsCellValidForSpawn(Hex cell)
    {
        // Only a cell whose sole piece is a Normal may receive a spawn.
        return cell.piece is Normal && cell.Pieces.Count == 1;
    }

    protected override int MaxHits { get { return 3; } }

    protected override int SpawnAmount { get { return 3; } }

    protected override void OnHitsChanged()
    {
        if (Hits == 0)
        {
            animationFiber.Terminate();
        }
        else
        {
            // Hits 1, 2 and 3 give shake speeds of 10, 20 and 30.
            animationFiber.Start(ShakeTransform(Hits*10));
        }
    }

    protected override void OnHit()
    {
        EffectPool.Instance.SpawnEffect("HoneyBlast", transform.position, gameObject.layer);
    }

    private System.Collections.IEnumerator ShakeTransform(float speed)
    {
        // Registers a reset of the rotation to zero for when the fiber exits, so terminating the
        // fiber leaves the transform upright.
        yield return new Fibers.Fiber.OnExit(() => shakeTransform.localRotation = Quaternion.Euler(0, 0, 0));

        while (true)
        {
            // PingPong keeps the tilt between 0 and 5 degrees.
            shakeTransform.localRotation = Quaternion.Euler(0, 0, Mathf.PingPong(Time.time*speed, 1)*5);
            yield return null;
        }
    }
}
