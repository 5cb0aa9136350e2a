using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Responsible for handling this level's score.
/// </summary>
public class Points
{
	/// <summary>
	///     Base factor for the Busy.
	/// </summary>
	private const int BUSY_BASE_FACTOR = 10;

	/// <summary>
	///     Base factor for the Bomble.
	/// </summary>
	private const int BOMBLE_BASE_FACTOR = 20;

	/// <summary>
	///     Base factor for the Queen.
	/// </summary>
	private const int QUEEN_BASE_FACTOR = 50;

	/// <summary>
	///     Level session.
	/// </summary>
	private readonly LevelSession session;

	/// <summary>
	///     Show a points effect for a cluster merge or not.
	/// </summary>
	private bool showMergePoints;

	/// <summary>
	///     Thw points earned inthis particuler move.
	/// </summary>
	private int pointsThisMove;

	/// <summary>
	///     Multiplier for the cluster.
	/// </summary>
	private int clusterMultiplier = 1;

	/// <summary>
	///     Initializes a new instance of the <see cref="Points" /> class.
	/// </summary>
	/// <param name="session">Session.</param>
	/// <param name="turnLogic">Turn logic.</param>
	public Points(LevelSession session, TurnLogic turnLogic)
	{
		// Keeps the session and subscribes to turn and session events; nothing here unsubscribes,
		// so the handlers stay attached for as long as the turn logic and session live.
		this.session = session;
		turnLogic.PieceCleared += TurnLogicOnPieceCleared;
		turnLogic.ClusterResolving += TurnLogicOnClusterResolving;
		turnLogic.ClusterMerged += TurnLogicOnClusterMerged;
		session.StateChanged += SessionOnStateChanged;
	}

	/// <summary>
	///     Handler for session state-changed.
	/// </summary>
	/// <param name="levelSession">Level session.</param>
	private void SessionOnStateChanged(LevelSession levelSession)
	{
		// level goal reached, start over
		if (levelSession.State == LevelSession.SessionState.GoalReached)
		{
			// Resets the per-move total and the multiplier so later scoring starts from the
			// default factor of 1.
			this.pointsThisMove = 0;
			this.clusterMultiplier = 1;
		}
	}

	/// <summary>
	///     Handler for a cluster merge.
	/// </summary>
	/// <param name="clusterMergeInfo">Cluster merge info.</param>
	private void TurnLogicOnClusterMerged(Clusters.ClusterMergeInfo clusterMergeInfo)
	{
		var points = this.pointsThisMove.ToString();
		EffectPool.Instance.SpawnEffect("DriftingPoints", clusterMergeInfo.clickedPiece.transform.position, this.session.Board.gameObject.layer, points);
	}

	/// <summary>
	///     Hanlder for cluster removal.
	/// </summary>
	/// <param name="cluster">Cluster.</param>
	private void TurnLogicOnClusterResolving(List<Hex> cluster, Clusters.ClusterMergeInfo clusterMergeInfo)
	{
		// update multiplier for piece removal
		this.clusterMultiplier = 1;
		// Tiers are checked from highest to lowest so the largest tier the cluster meets wins,
		// giving 4, 3, 2 or the default 1.
		if (cluster.Count >= SingletonAsset<ResolverSettings>.Instance.powerPieceClusterTier3.minAmount)
		{
			this.clusterMultiplier = 4;
		}
		else if (cluster.Count >= SingletonAsset<ResolverSettings>.Instance.powerPieceClusterTier2.minAmount)
		{
			this.clusterMultiplier = 3;
		}
		else if (cluster.Count >= SingletonAsset<ResolverSettings>.Instance.powerPieceClusterTier1.minAmount)
		{
			this.clusterMultiplier = 2;
		}

		// Without merge info, each cleared piece shows its own points; with merge info, per-piece
		// popups are suppressed and the move total is shown once on merge.
		this.showMergePoints = clusterMergeInfo == null;
		this.pointsThisMove = 0;
		// The queen-to-queen combo and any skydiving combo replace the tier factor with the raw
		// cluster size, so a cluster of 5 scores each piece times 5.
		if (clusterMergeInfo != null && clusterMergeInfo.comboLogic != null)
		{
			if (clusterMergeInfo.comboLogic is WizardToWizardCombo)
			{
				// queen combo uses the cluster amount
				this.clusterMultiplier = cluster.Count;
			}
			else if (clusterMergeInfo.comboLogic.PlaySkydivingEffect)
			{
				// skydiving combos also use the cluster amount
				this.clusterMultiplier = cluster.Count;
			}
		}
	}

	/// <summary>
	///     Handler for a piece being removed.
	/// </summary>
	/// <param name="piece">Piece.</param>
	/// <param name="i">Index of the piece (0 is always highest power in a merge)</param>
	/// <param name="arg3">Hit of the piece.</param>
	/// <param name="didMerge">True for merged, false otherwise.</param>
	private void TurnLogicOnPieceCleared(Piece piece, int i, HitMark arg3, bool didMerge)
	{
		// power * multiplier * base
		var points = this.clusterMultiplier * this.GetPieceBasePoints(piece);
		// Example: base 10 with multiplier 3 gives 30, and an aftermath multiplier of 2 makes it
		// 60.
		if (this.session.InAftermath)
		{
			points *= SingletonAsset<ResolverSettings>.Instance.aftermathMultiplier;
		}

		this.session.AddPoints(points);
		// The running total is what the merge handler shows in its single popup.
		this.pointsThisMove += points;

		// if no merge, show, otherwise, respect the global flag
		if (!didMerge || this.showMergePoints)
		{
			EffectPool.Instance.SpawnEffect("DriftingPoints", piece.transform.position, this.session.Board.gameObject.layer, points.ToString());
		}
	}

	/// <summary>
	///     Returns the points value of a piece.
	/// </summary>
	/// <returns>The base points.</returns>
	/// <param name="piece">Piece.</param>
	private int GetPieceBasePoints(Piece piece)
	{
		// Each power piece earns a fixed multiple of the configured base; with a base of 10, a
		// queen earns 500, a bomble 200, a busy 100 and a plain piece 10.
		var basePoints = SingletonAsset<ResolverSettings>.Instance.pieceBasePoints;

		if (piece is PowerMagic)
		{
			// queen
			return basePoints * QUEEN_BASE_FACTOR;
		}

		if (piece is PowerBomb)
		{
			// bomble
			return basePoints * BOMBLE_BASE_FACTOR;
		}
		if (piece is PowerRocket)
		{
			// busy
			return basePoints * BUSY_BASE_FACTOR;
		}

		// default
		return basePoints;
	}
}
