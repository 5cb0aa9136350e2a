/*
 * Skydiving combo that marks the same six single-width rocket lines as RocketToRocketCombo and
 * adds two rings of hexes around the origin, at 0 and 0.05 seconds.
 */
using System.Collections;

public class TripleRocketCombo : PowerCombo
{
    public override bool PlaySkydivingEffect { get { return true; } }
    public override IEnumerator Logic(Hex origin, ResolveState resolver)
    {
        SingletonAsset<SoundDatabase>.Instance.comboExplode.Play();
        PowerHelper.Rocket.FireInOppositeDirections(origin, resolver, Direction.Up, true);
        PowerHelper.Rocket.FireInOppositeDirections(origin, resolver, Direction.UpLeft, true);
        PowerHelper.Rocket.FireInOppositeDirections(origin, resolver, Direction.UpRight, true);
        PowerHelper.Bomb.MarkCircle(origin, 2, resolver);
        yield break;
    }
}
