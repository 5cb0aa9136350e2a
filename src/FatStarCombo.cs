/*
 * Skydiving combo that fires wide rockets both ways along the Up, UpLeft and UpRight axes, giving
 * six rockets that each mark a band three lines wide.
 */
using System.Collections;

public class FatStarCombo : PowerCombo
{
	public override bool PlaySkydivingEffect { get { return true; } }
	public override IEnumerator Logic(Hex origin, ResolveState resolver)
	{
		SingletonAsset<SoundDatabase>.Instance.comboExplode.Play();
		PowerHelper.Rocket.FireWideInOppositeDirections(origin, resolver, Direction.Up);
		PowerHelper.Rocket.FireWideInOppositeDirections(origin, resolver, Direction.UpLeft);
		PowerHelper.Rocket.FireWideInOppositeDirections(origin, resolver, Direction.UpRight);
		yield break;
	}
}
