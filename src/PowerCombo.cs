/*
 * Builds the power combo for a cluster and runs its animation and effect.
 * CreateMergeInfoFromPowerCombo sorts the cluster by power ranking, picks a subclass from the two
 * highest-ranked pieces and the cluster size, and stores the sorted pieces and their cells on it;
 * PieceA, PieceB and the list properties depend on that step. AnimateMerge turns off combo shimmer
 * and plays the merge animation; DoLogic plays the skydiving formation when the subclass asks for
 * it, then runs the subclass's Logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PowerCombo
{
	protected List<Piece> PiecesInCombo { get; private set; }
	protected List<Hex> CellsInCombo { get; private set; }
	/// <summary>
	/// PieceA is the highest-ranked piece and PieceB the second, since PiecesInCombo is sorted by
	/// PowerRanking, highest first.
	/// </summary>
	protected Piece PieceA { get { return PiecesInCombo[0]; } }
	protected Piece PieceB { get { return PiecesInCombo[1]; } }
	/// <summary>
	/// Subclasses return true to play the falling formation before Logic and skip the merge
	/// animation; Points scores such combos with the cluster size as multiplier.
	/// </summary>
	public virtual bool PlaySkydivingEffect { get { return false; } }
	/// <summary>
	/// Returns null when the cluster holds no combo, otherwise merge info carrying only the combo
	/// logic.
	/// </summary>
	public static Clusters.ClusterMergeInfo CreateMergeInfoFromPowerCombo(List<Hex> cluster)
	{
		var powerCombo = CreatePowerComboFromCluster(cluster);
		if (powerCombo != null)
		{
			return new Clusters.ClusterMergeInfo()
			{
				comboLogic = powerCombo
			};
		}

		return null;
	}

	/// <summary>
	/// Expects a non-empty cluster, as sortedCluster[0] is read without a check; List.Sort is not
	/// stable, so pieces of equal rank may end up in either order.
	/// </summary>
	private static PowerCombo CreatePowerComboFromCluster(List<Hex> cluster)
	{
		// sort highest power first
		var sortedCluster = new List<Hex>(cluster);
		sortedCluster.Sort(SortByPowerRanking);

		// check for combos
		var pieceA = sortedCluster[0].piece;
		Piece pieceB = null;
		// A combo needs the second-ranked piece to be a PowerPiece; with a single hex pieceB stays
		// null and no combo is made.
		if (sortedCluster.Count > 1 && sortedCluster[1].piece is PowerPiece)
		{
			pieceB = sortedCluster[1].piece;
		}

		// null check
		if (pieceB == null)
		{
			// no combos apparently
			return null;
		}

		// construct the combo data
		var piecesInCombo = new List<Piece>();
		var cellsInCombo = new List<Hex>();
		// Pieces and cells are added in the same sorted order, so one index names matching entries
		// in both lists; every cluster piece is included, not just the top two.
		foreach (var hex in sortedCluster)
		{
			var p = hex.piece;
			piecesInCombo.Add(p);
			cellsInCombo.Add(p.Cell);
		}

		// instantiate the appropriate combo logic (and store pieces & cells)
		PowerCombo powerCombo = null;

		// queen x queen
		if (pieceA is PowerMagic && pieceB is PowerMagic)
		{
			powerCombo = new WizardToWizardCombo();
		}

		// queen x bomb. save for rockets
		if (pieceA is PowerMagic && pieceB is PowerBomb)
		{
			powerCombo = new WizardToBombCombo();
		}

		// queen x rocket
		if (pieceA is PowerMagic && pieceB is PowerRocket)
		{
			powerCombo = new WizardToRocketCombo();
		}

		// bomb B's
		if (pieceA is PowerBomb && pieceB is PowerBomb)
		{
			// The count covers the whole cluster, so two bombs and any third piece count as three
			// and give FatStarCombo.
			if (piecesInCombo.Count >= 3)
			{
				// bomb triple is star sky diving
				powerCombo = new FatStarCombo();
			}
			else
			{
				powerCombo = new BombToBombCombo();
			}
		}

		// bomb R
		if (pieceA is PowerBomb && pieceB is PowerRocket)
		{
			if (piecesInCombo.Count >= 3)
			{
				// bomb triple is star sky diving
				powerCombo = new FatStarCombo();
			}
			else
			{
				powerCombo = new BombToRocketCombo();
			}
		}

		// busy busy
		if (pieceA is PowerRocket && pieceB is PowerRocket)
		{
			if (piecesInCombo.Count >= 3)
			{
				// triple-busy
				powerCombo = new TripleRocketCombo();
			}
			else
			{
				powerCombo = new RocketToRocketCombo();
			}
		}

		powerCombo.PiecesInCombo = piecesInCombo;
		powerCombo.CellsInCombo = cellsInCombo;

		return powerCombo;
	}

	private static int SortByPowerRanking(Hex a, Hex b)
	{
		var aPower = PowerRanking(a.piece);
		var bPower = PowerRanking(b.piece);

		if (aPower > bPower)
		{
			// a is heavier in power, sort it prior to b
			return -1;
		}

		if (aPower < bPower)
		{
			// b is heavier, make it prior to the other one
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Magic outranks bomb, which outranks rocket; any other piece ranks 0 and sorts last.
	/// </summary>
	private static int PowerRanking(Piece p)
	{
		if (p is PowerMagic)
		{
			return 3;
		}

		if (p is PowerBomb)
		{
			return 2;
		}

		if (p is PowerRocket)
		{
			return 1;
		}

		return 0;
	}

	public abstract IEnumerator Logic(Hex origin, ResolveState resolver);
	public IEnumerator DoLogic(Hex origin, ResolveState resolver)
	{
		if (PlaySkydivingEffect)
		{
			// determine the type of formation based on the # of bombles and busies
			var bees = new List<SkydivingFormationEffect.BeeType>();
			var numBusy = 0;
			var numBomble = 0;
			// One bee per rocket (Busy) or bomb (Bomble), in sorted order; other pieces add no
			// bee.
			foreach (var piece in this.PiecesInCombo)
			{
				if (piece is PowerRocket)
				{
					bees.Add(SkydivingFormationEffect.BeeType.Busy);
					numBusy++;
				}
				else if (piece is PowerBomb)
				{
					bees.Add(SkydivingFormationEffect.BeeType.Bomble);
					numBomble++;
				}
			}

			// play music corresponding to bee type
			if (numBomble == 0)
			{
				SingletonAsset<SoundDatabase>.Instance.comboSkydiveBusyBees.Play();
			}
			else if (numBusy == 0)
			{
				SingletonAsset<SoundDatabase>.Instance.comboSkydiveBombleBees.Play();
			}
			else
			{
				SingletonAsset<SoundDatabase>.Instance.comboSkydiveMixedBees.Play();
			}



			// all come falling in from the sky
			yield return AnimateSkydivingEffect(bees, origin);
		}

		yield return this.Logic(origin, resolver);
	}

	public IEnumerator AnimateMerge(Hex origin)
	{
		// Shimmer is turned off for every PowerPiece even when the subclass skips the merge
		// animation.
		for (int i = 0; i < this.PiecesInCombo.Count; i++)
		{
			var pp = this.PiecesInCombo[i] as PowerPiece;
			if (pp != null)
			{
				pp.DisableComboShimmer();
			}
		}
		// animate magnetism for regular combos
		// skydivers will have them vanish by default
		yield return this.DoMergeAnimation(origin);
	}

	protected virtual IEnumerator DoMergeAnimation(Hex origin)
	{
		if (PlaySkydivingEffect)
		{
			yield break;
		}
		var anims = new IEnumerator[this.PiecesInCombo.Count];
		for (var i = 0; i < this.PiecesInCombo.Count; i++)
		{
			anims[i] = this.PiecesInCombo[i].AnimateRemovalByMerge(origin, false);
		}

		yield return FiberHelper.RunParallel(anims);
	}

	/// <summary>
	/// Spawns the combo effect over the combo pieces with an image from ComboEffects/ImagePrefabs
	/// and the given customLogic, then yields a frame at a time until onFinished sets the flag.
	/// </summary>
	protected IEnumerator AnimateComboEffect(string imagePath, Hex origin, Func<GameObject, IEnumerator> customLogic = null)
	{
		var effect = EffectPool.Instance.SpawnEffect("ComboPowerEffect", Vector3.zero, origin.gameObject.layer, new ComboPowerEffect.Parameters()
		{
			pieces = PiecesInCombo,
			targetPosition = origin.WorldPosition,
			imagePath = "ComboEffects/ImagePrefabs/" + imagePath,
			customLogic = customLogic
		});
		bool isFinished = false;
		effect.onFinished = () =>
		{
			isFinished = true;
		};
		while (!isFinished)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Same wait-for-onFinished pattern, with the SkydivingFormation image and the bee list as
	/// image parameter instead of custom logic.
	/// </summary>
	private IEnumerator AnimateSkydivingEffect(List<SkydivingFormationEffect.BeeType> bees, Hex origin)
	{
		string imagePath = "SkydivingFormation";
		var effect = EffectPool.Instance.SpawnEffect("ComboPowerEffect", Vector3.zero, origin.gameObject.layer, new ComboPowerEffect.Parameters()
		{
			pieces = PiecesInCombo,
			targetPosition = origin.WorldPosition,
			imagePath = "ComboEffects/ImagePrefabs/" + imagePath,
			imageParameter = new SkydivingFormationEffect.Setup()
			{
				beesInFormation = bees
			}
		});
		bool isFinished = false;
		effect.onFinished = () =>
		{
			isFinished = true;
		};
		while (!isFinished)
		{
			yield return null;
		}
	}
}
