/*
 * Double-magic combo: shows the QueenToQueen image tinted with both colours for one second, then
 * an explosion that marks twelve rings around the origin, each ring 0.3 seconds after the
 * previous. Points scores it with the cluster size as multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WizardToWizardCombo : PowerCombo
{
	public override IEnumerator Logic(Hex origin, ResolveState resolver)
	{
		SingletonAsset<SoundDatabase>.Instance.doubleQueen.Play();
		yield return this.AnimateComboEffect("QueenToQueen", origin, QueenToQueenEffect);
		SingletonAsset<SoundDatabase>.Instance.comboExplode.Play();
		EffectPool.Instance.SpawnEffect("WizardToWizardExplosion", origin.WorldPosition, origin.gameObject.layer);
		MarkCircle(origin, 12, resolver);
	}

	/// <summary>
	/// Same ring walk as PowerHelper.Bomb.MarkCircle with a 0.3-second step: ring 12 is hit at 3.3
	/// seconds, and the center is not marked.
	/// </summary>
	public void MarkCircle(Hex center, int radius, ResolveState resolver)
	{
		// ripples around the origin
		var handled = new HashSet<Hex>();
		var cells = new List<Hex> { center };
		handled.Add(center);
		var delay = 0f;
		while (radius > 0)
		{
			var current = new List<Hex>(cells);
			cells.Clear();

			foreach (var h in current)
			{
				foreach (var n in h.GetNeighboors())
				{
					if (n == null)
						continue;

					if (handled.Contains(n))
					{
						continue;
					}

					cells.Add(n);
					handled.Add(n);
					resolver.MarkHit(n, HitCause.Power, delay);
				}
			}

			--radius;
			delay += 0.3f;
		}
	}

	private IEnumerator QueenToQueenEffect(GameObject comboImage)
	{
		// Both casts hold because the factory builds this combo only when the top two pieces are
		// PowerMagic.
		var queen1 = this.PiecesInCombo[0] as PowerMagic;
		var queen2 = this.PiecesInCombo[1] as PowerMagic;
		var info = comboImage.GetComponent<QueenImageInfo>();
		info.SetQueenColor(0, queen1.ColorToClear);
		info.SetQueenColor(1, queen2.ColorToClear);

		yield return FiberHelper.Wait(1f);
	}

	protected override IEnumerator DoMergeAnimation(Hex origin)
	{
		// no merge animation during queen combo
		yield break;
	}
}
