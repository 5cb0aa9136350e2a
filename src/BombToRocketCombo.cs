/*
 * Fires wide rockets both ways along PieceB's direction, which is the rocket's direction because
 * combo pieces are sorted by power.
 */
using System.Collections;

public class BombToRocketCombo : PowerCombo
{
    public override IEnumerator Logic(Hex origin, ResolveState resolver)
    {
        SingletonAsset<SoundDatabase>.Instance.comboExplode.Play();
        PowerHelper.Rocket.FireWideInOppositeDirections(origin, resolver, PieceB.Direction);
        yield break;
    }
}
