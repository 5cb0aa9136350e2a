/*
 * Explodes three rings of hexes around the origin, plays the combo explosion sound and a large
 * bomb effect, then queues a quarter-second pause.
 */
using System.Collections;
using UnityEngine;

public class BombToBombCombo : PowerCombo
{
    public override IEnumerator Logic(Hex origin, ResolveState resolver)
    {
        PowerHelper.Bomb.MarkCircle(origin, 3, resolver);
        SingletonAsset<SoundDatabase>.Instance.comboExplode.Play();
        EffectPool.Instance.SpawnEffect("BombEffectLarge", origin.WorldPosition, origin.gameObject.layer);
        resolver.QueueEffect(FiberHelper.Wait(0.25f));
        yield break;
    }
}
