/*
 * Plays the combo explosion sound and fires cloned rockets both ways along the Up, UpLeft and
 * UpRight axes: six rockets on single-hex-wide lines.
 */
using System.Collections;
using UnityEngine;

public class RocketToRocketCombo : PowerCombo
{
	public override IEnumerator Logic(Hex origin, ResolveState resolver)
	{
		SingletonAsset<SoundDatabase>.Instance.comboExplode.Play();
		PowerHelper.Rocket.FireInOppositeDirections(origin, resolver, Direction.Up, true);
		PowerHelper.Rocket.FireInOppositeDirections(origin, resolver, Direction.UpLeft, true);
		PowerHelper.Rocket.FireInOppositeDirections(origin, resolver, Direction.UpRight, true);
		yield break;
	}
}
