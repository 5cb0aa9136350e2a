/*
 * Drives a turn on the board. A tap on a clickable piece gathers its cluster and runs the resolve
 * sequence on a fiber runner. That sequence hits the cluster, animates any merge product, lets
 * each logic module react and then starts the drop. Modules are built in a fixed order, and every
 * hook visits them in that order: level begin, hits applied, after interaction, drop iterations
 * and spawn overrides. Events report move start, cleared pieces, cluster resolve and merge, and
 * drop completion to listeners such as the tutorial.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Fibers;

using static Clusters;

using Object = UnityEngine.Object;

public class TurnLogic
{
    public LevelSession Session { get; private set; }
    public bool IsResolving
    {
        get { return !resolveRunner.IsDone() || DropLogic.IsDropping; }
    }

    public bool IsInAfterMath()
    {
        return false;
    }

	public GameBoard Board { get; private set; }

	/// <summary>
	/// Each event starts with an empty delegate so it can be raised without a null check.
	/// </summary>
	public event Action<int> ResolvePointsCalculated = delegate {};
	public event Action<Piece, int, HitMark, bool> PieceCleared = delegate {};
	public event Action MoveStarted = delegate {};

	public event Action<List<Hex>, ClusterMergeInfo> ClusterResolving = delegate {};
	public event Action<ClusterMergeInfo> ClusterMerged = delegate {};
	public event Action DropCompleted = delegate {};

	public bool DisablePointsEffects { get; set; }

	private readonly FiberRunner resolveRunner = new FiberRunner();

	private readonly List<LogicModule> logicModules = new List<LogicModule>();

    /// <summary>
    /// When set, a tapped piece must pass this before Clickable is checked. The tutorial uses it to
    /// restrict taps.
    /// </summary>
    public Func<Piece, bool> CustomClickPredicate;

	/// <summary>
	/// The order here is the order every module hook runs in.
	/// </summary>
	public TurnLogic(GameBoard board, LevelSession session)
	{
		Board = board;
        Session = session;

		logicModules.Add(new BonusDropModule());
		logicModules.Add(new ConveyorModule());
		logicModules.Add(new DropToBottomModule());
		logicModules.Add(new SpiderModule());
		logicModules.Add(new MorphModule());
		logicModules.Add(new HittableSpawnerModule());
		logicModules.Add(new GolemModule());
		logicModules.Add(new TimeBombModule());
        logicModules.Add(new TeleportMaskModule());
        logicModules.Add(new ColoredBlockerModule());
	}

	public void BeginLevel()
	{
		foreach (var module in logicModules)
			module.LevelBegin(this);
	}

	public void Cleanup()
	{
		resolveRunner.Terminate();
		foreach (var module in logicModules)
			module.Cleanup();
	}

	/// <summary>
	/// Ignores empty or dropping hexes. A clickable piece starts a resolve, while a non-clickable
	/// piece that can be shuffled only plays a deny animation.
	/// </summary>
	public void TryResolveTurn(Hex atHex)
	{
		if(atHex.piece == null || atHex.piece.IsDropping)
			return;

        if (CustomClickPredicate != null && !CustomClickPredicate(atHex.piece))
            return;

		if(atHex.piece.Clickable)
		{
			MoveStarted();
			var cluster = Clusters.Gather(Board, atHex);
			resolveRunner.Run(ResolveCluster(atHex, cluster));
		}
		else if(atHex.MainPieceCanBeShuffled())
		{
			atHex.piece.PlayDenyAnimation();
		}
	}

	private IEnumerator ResolveCluster(Hex atHex, List<Hex> cluster)
	{
		// Input stays off for the whole resolve, and the OnExit handler turns it back on when the
		// fiber ends.
		UICamera.DisableInput();
		yield return new Fiber.OnExit(UICamera.EnableInput);

		ResolveState resolver = new ResolveState(Board);
		resolver.PieceRemoved += HandlePieceRemovedByResolver;

		resolver.AllHitsApplied += (List<HitMark> allHits) =>
		{
			foreach(var module in logicModules)
				module.AllHitsApplied(allHits);
		};

		bool isMergeCollectGoal = false;

		// A power combo takes precedence over the clicked piece's own merge. Null from both means
		// a plain cluster clear.
		ClusterMergeInfo mergeInfo = PowerCombo.CreateMergeInfoFromPowerCombo(cluster);
		if (mergeInfo == null)
		{
			mergeInfo = atHex.piece.ClusterMerge(cluster);
		}
		if(mergeInfo != null)
		{
			// The first cluster hex serves as the clicked piece, and below as the merge target and
			// spawn point.
			mergeInfo.clickedPiece = cluster[0].piece;
			mergeInfo.cluster = cluster;
			// isCollectGoal needs the piece to be a goal with some still left to collect.
			// isMergeCollectGoal only checks the goal type and later adds a short wait after
			// spawning.
			mergeInfo.isCollectGoal = Session.IsGoalPiece(mergeInfo.clickedPiece.CollectTypeId) && Session.GetRemainingToCollect(mergeInfo.clickedPiece.CollectTypeId) > 0;
			isMergeCollectGoal = Session.IsCollectGoal(mergeInfo.clickedPiece.CollectTypeId);
			SingletonAsset<SoundDatabase>.Instance.mergingPieces.Play();
		}
		else
			SingletonAsset<SoundDatabase>.Instance.normalClusterCleared.Play();

		ClusterResolving(cluster, mergeInfo);

		foreach(var hex in cluster)
		{
			// With a merge, every hit names the first hex as merge target, which
			// HandlePieceRemovedByResolver reports as the merged flag.
			resolver.MarkHit(hex, HitCause.Cluster, 0f, mergeInfo != null ? cluster[0] : null, isMergeCollectGoal);
		}

		yield return resolver.ApplyAllHits();

		if(mergeInfo != null)
		{
			yield return AnimateMergeProduct(cluster, mergeInfo, resolver, isMergeCollectGoal);

			ClusterMerged(mergeInfo);
		}

		// Merging pieces are despawned only after the merge product has been animated.
		resolver.DespawnMergingPieces();
		
		foreach(var module in logicModules)
			yield return module.ResolveAfterInteraction();
		
        // The drop is not yielded on, so the fiber finishes here. IsResolving still covers the
        // drop through DropLogic.IsDropping.
        DropLogic.Run(Session, () => DropCompleted(), PreDropIteration, PostDropIteration);
	}

	/// <summary>
	/// Allows for clearing pieces via some custom logic.
	/// </summary>
	/// <param name="markHitsFunc">This will be passed a ResolveState that the markHitsFunc should use to mark pieces for deletion. This will be deferred until the point that the clusters would normally be removed.</param>
	public IEnumerator ResolveCustom(Hex driftPointsOrigin, Action<ResolveState> markHitsFunc)
	{
		UICamera.DisableInput();
		yield return new Fiber.OnExit(UICamera.EnableInput);

		ResolveState resolver = new ResolveState(Board);
		resolver.PieceRemoved += HandlePieceRemovedByResolver;

		resolver.AllHitsApplied += (List<HitMark> allHits) =>
		{
			foreach(var module in logicModules)
				module.AllHitsApplied(allHits);
		};

		markHitsFunc(resolver);

		yield return resolver.ApplyAllHits();
		
		resolver.DespawnMergingPieces();
		
		foreach(var module in logicModules)
			yield return module.ResolveAfterInteraction();
		
        DropLogic.Run(Session, () => DropCompleted(), PreDropIteration, PostDropIteration);
	}

	/// <summary>
	/// A combo animates, runs its logic and then applies the hits that logic marked. Otherwise a
	/// merge with a piece id spawns that piece on the first cluster hex.
	/// </summary>
	private IEnumerator AnimateMergeProduct(List<Hex> cluster, ClusterMergeInfo mergeInfo, ResolveState resolver, bool isMergeCollectGoal)
	{
		if (mergeInfo.comboLogic != null)
		{
			yield return mergeInfo.comboLogic.AnimateMerge(cluster[0]);
			yield return mergeInfo.comboLogic.DoLogic(cluster[0], resolver);
            yield return resolver.ApplyAllHits();
		}
		else if (mergeInfo.pieceId != PieceId.Empty)
		{
			SingletonAsset<SoundDatabase>.Instance.pieceCreatedByMerge.GetSound(mergeInfo.pieceId).Play();
			var p = Board.SpawnPieceAt(cluster[0], mergeInfo.pieceId);
			bool removeNow = false;
			// SpawnedByMerge may ask for immediate removal. The new piece is then reported cleared
			// with zero points, animated out and despawned.
			p.SpawnedByMerge(mergeInfo, ref removeNow);
			if (removeNow)
			{
				PieceCleared(p, 0, new HitMark(), false);
				yield return p.AnimateRemoval(byPower:false);
				Board.DespawnPiece(p);
			}
			if (isMergeCollectGoal)
			{
				yield return FiberHelper.Wait(.3f);
			}
		}
	}

	public void ClearPiece(Piece p)
	{
		PieceCleared(p, 0, new HitMark(), false);
	}

	private void HandlePieceRemovedByResolver(Piece piece, int points, HitMark hit)
	{
		// The merged flag is true when the hit carries a merge target.
		PieceCleared(piece, points, hit, hit.mergeTarget != null);
	}

	public void PointsCalculated(int points)
	{
		ResolvePointsCalculated(points);
	}

	public IEnumerator PostDropIteration(DropLogic.UpdateFlag updateAgain)
	{
		foreach (var module in logicModules)
			yield return module.PostDropIteration(updateAgain);
	}

	public void PreDropIteration(int iterationIndex)
	{
		foreach (var module in logicModules)
			module.PreDropIteration(iterationIndex);
	}

	/// <summary>
	/// The first module that returns true wins, and later modules are not asked.
	/// </summary>
	public bool ModifyDefaultSpawn(ref PieceId pieceIdToSpawn)
	{
		foreach (var module in logicModules)
		{
			if (module.ModifyDefaultSpawn(ref pieceIdToSpawn))
				return true;
		}

		return false;
	}
}
