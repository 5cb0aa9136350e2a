using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A board level: the 81 cells in HexGridUtils index order, the colours in play, extra spawns,
/// collect goals, moves and the tutorial script.
/// </summary>
public class Level : LevelAssetBase {
	public List<CellInfo> cells;
	public List<MatchFlag> enabledColors;
	public List<SpawnInfo> additionalSpawns;
	public List<CollectGoal> collectGoals;
	public int moves;
	// Moves on Hard; 0 means the same as moves.
	public int movesHard;
	public LevelDifficulty difficulty;
	// Power pieces that clusters may not create here.
	public List<PieceId> disabledPowers;
	public List<TutorialStep> tutorialSteps;

	/// <summary>
	/// Drops if any goal collects a DropToBottom piece, colours if all goals collect Normals,
	/// blockers otherwise.
	/// </summary>
	public GoalType GoalType {
		get {
			bool allColors = true;
			foreach (var goal in collectGoals) {
				if (typeof(DropToBottom).IsAssignableFrom(goal.pieceId.SystemType)) {
					return GoalType.CollectDrops;
				}
				allColors &= goal.pieceId.TypeName == typeof(Normal).Name;
			}
			return allColors ? GoalType.CollectColors : GoalType.ClearBlockers;
		}
	}

	/// <summary>
	/// True when a piece of pieceId counts toward goalId: the same piece class (or a subclass of the
	/// goal's, so DropToBottomA counts for DropToBottom) and the same colour. A goal without a colour
	/// takes any colour, and a random colour ("?") on either side may be any colour.
	/// </summary>
	public static bool IsElligableForGoal(PieceId goalId, PieceId pieceId) {
		Type goalType = goalId.SystemType;
		Type pieceType = pieceId.SystemType;
		if (goalId.TypeName != pieceId.TypeName && (goalType == null || pieceType == null || !goalType.IsAssignableFrom(pieceType))) {
			return false;
		}
		MatchFlag random = GameBoard.RANDOM_COLOR;
		return goalId.MatchFlag == pieceId.MatchFlag || goalId.MatchFlag == MatchFlag.NotMatchable
			|| goalId.MatchFlag == random || pieceId.MatchFlag == random;
	}

	/// <summary>
	/// One board cell. The flags tell Hex where pieces spawn, fall and are collected.
	/// </summary>
	[Serializable]
	public class CellInfo {
		public CellType cellType;
		// The main piece (tile layer 0); an empty id leaves the cell empty, a "?" flag fills it
		// with a random non-matching colour.
		public TileElementInfo piece = new TileElementInfo();
		// Pieces on the other tile layers (cages, bubbles, spiders, teleports...).
		public List<TileElementInfo> attachments = new List<TileElementInfo>();
		// New pieces appear here when nothing is above it.
		public bool spawnsPieces = true;
		// Pieces may fall into this cell through disabled cells above it.
		public bool fallThrough;
		// DropToBottom pieces that reach this cell are collected.
		public bool collectsDrops;
		// Additional spawns that may not appear here.
		public List<PieceId> blockedSpawns = new List<PieceId>();
	}

	/// <summary>
	/// A piece placed by the level. json holds extra [JsonSerializable] properties for it.
	/// </summary>
	[Serializable]
	public class TileElementInfo {
		public PieceId id;
		public Direction direction;
		// 0 means the piece's default stage.
		public int hitStage;
		public string json = "";
	}

	/// <summary>
	/// A piece that may spawn at the top of a column instead of a Normal: chance is its lottery
	/// weight, perTurn caps it per turn, maxObjects caps it on the board (0 means no cap).
	/// </summary>
	[Serializable]
	public class SpawnInfo {
		public PieceId id;
		public float chance;
		public int perTurn;
		public int maxObjects;
		public string json = "";
	}

	/// <summary>
	/// Collect this many pieces of pieceId; amountHard (0 means the same as amount) applies on Hard.
	/// </summary>
	[Serializable]
	public class CollectGoal {
		public PieceId pieceId;
		public int amount;
		public int amountHard;

		public int GetAmount(LevelDifficulty difficulty) {
			return difficulty == LevelDifficulty.Hard && amountHard != 0 ? amountHard : amount;
		}
	}
}
