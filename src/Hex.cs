using System;
using System.Collections.Generic;
using UnityEngine;
using Fibers;

/// <summary>
/// One cell of the board: the pieces on it, its neighbours, and what the level lets it do.
/// </summary>
[RequireComponent(typeof(BoardCellMesh))]
public class Hex : MonoBehaviour {
	// Shown on cells that collect drops when the level's goals hold drops.
	public GameObject dropCollectMarker;

	readonly List<Piece> pieces = new List<Piece>();
	readonly Hex[] neighboors = new Hex[(int)Direction.Count];
	List<PieceId> blockedSpawns = new List<PieceId>();
	Fiber bumpFiber = new Fiber();

	public bool Disabled { get; set; }
	public bool CanSpawnPieces { get; private set; }
	public bool CanFallThrough { get; private set; }
	public bool CanCollectDrops { get; private set; }

	/// <summary>
	/// Every piece on the cell, the highest tile layer first; the board keeps the order.
	/// </summary>
	public List<Piece> Pieces {
		get { return pieces; }
	}

	/// <summary>
	/// The main piece (tile layer 0), or null.
	/// </summary>
	public Piece piece {
		get {
			foreach (Piece p in pieces) {
				if (p.TileLayer == 0) {
					return p;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Indexed by Direction; null where the grid ends. Disabled cells are included.
	/// </summary>
	public Hex[] Neighboors {
		get { return neighboors; }
	}

	// Taken from the board's list, so it holds before InitializeFromLevel, when pieces are placed.
	public int Index {
		get { return GameBoard.Instance.boardCells.IndexOf(this); }
	}

	public Coord Coord {
		get { return HexGridUtils.GetCoordFromIndex(GameBoard.MAX_X, Index); }
	}

	public Vector2 LocalPosition {
		get { return transform.localPosition; }
	}

	public Vector3 WorldPosition {
		get { return transform.position; }
	}

	/// <summary>
	/// The corner at the left end of the side facing dir, in the board's space.
	/// </summary>
	public Vector2 GetInterpolatedVertex(Direction dir) {
		return HexGridUtils.GetVertexPosition(LocalPosition, dir, false, GameBoard.Instance.CellRadius);
	}

	public BoardCellMesh CellMesh {
		get { return GetComponent<BoardCellMesh>(); }
	}

	/// <summary>
	/// Takes the cell's flags from the level; the pieces on it are already placed and stay.
	/// </summary>
	public void InitializeFromLevel(LevelSession session, Level.CellInfo info, int index) {
		CanSpawnPieces = info.spawnsPieces;
		CanFallThrough = info.fallThrough;
		CanCollectDrops = info.collectsDrops;
		blockedSpawns = info.blockedSpawns;
	}

	public void UpdateDropCollectVisibility(LevelSession session) {
		dropCollectMarker.SetActive(CanCollectDrops && session.HasDropsInGoals);
	}

	/// <summary>
	/// Whether the level keeps this additional spawn away from the cell.
	/// </summary>
	public bool PreventAdditionalSpawn(PieceId id) {
		return blockedSpawns.Contains(id);
	}

	/// <summary>
	/// Bumps the cell when a piece lands on it: it dips by the landing speed, in thousandths of its
	/// size, and springs back.
	/// </summary>
	public void ApplyForce(float speed) {
		bumpFiber.Start(FiberAnimation.Animate(0.2f, t => {
			transform.localScale = Vector3.one * (1f - speed * 0.001f * Mathf.Sin(t * Mathf.PI));
		}));
	}

	void OnDestroy() {
		bumpFiber.Terminate();
	}

	public void SetNeighboor(Direction dir, Hex hex) {
		neighboors[(int)dir] = hex;
	}

	public Hex GetNeighboorFromDirection(Direction dir) {
		return neighboors[(int)dir];
	}

	public Direction GetDirectionFromNeighboor(Hex hex) {
		return (Direction)Array.IndexOf(neighboors, hex);
	}

	/// <summary>
	/// The neighbour in dir, or null off the grid and, unless includeDisabled, for a disabled cell.
	/// </summary>
	public Hex GetNeighboor(Direction dir, bool includeDisabled) {
		Hex hex = neighboors[(int)dir];
		if (hex == null || (hex.Disabled && !includeDisabled)) {
			return null;
		}
		return hex;
	}

	/// <summary>
	/// Every neighbour there is, disabled ones too.
	/// </summary>
	public IEnumerable<Hex> GetNeighboors() {
		foreach (Hex hex in neighboors) {
			if (hex != null) {
				yield return hex;
			}
		}
	}

	public IEnumerable<Hex> GetActiveNeighboors() {
		foreach (Hex hex in neighboors) {
			if (hex != null && !hex.Disabled) {
				yield return hex;
			}
		}
	}

	/// <summary>
	/// The cells from here to the edge of the grid in dir, nearest first, disabled ones too.
	/// </summary>
	public List<Hex> GetRowOfNeighboors(Direction dir) {
		List<Hex> row = new List<Hex>();
		for (Hex hex = neighboors[(int)dir]; hex != null; hex = hex.neighboors[(int)dir]) {
			row.Add(hex);
		}
		return row;
	}

	/// <summary>
	/// The cells of this grid row to the right or left, nearest first. The row zigzags: an even
	/// column steps down to the next column, an odd one, half a cell lower, steps up.
	/// </summary>
	public List<Hex> GetHorizontalRowOfNeighboors(bool right) {
		List<Hex> row = new List<Hex>();
		Hex hex = this;
		while (true) {
			bool even = hex.Coord.x % 2 == 0;
			Direction dir = right ? (even ? Direction.DownRight : Direction.UpRight) : (even ? Direction.DownLeft : Direction.UpLeft);
			hex = hex.neighboors[(int)dir];
			if (hex == null) {
				return row;
			}
			row.Add(hex);
		}
	}

	public T FindPieceType<T>() where T : Piece {
		foreach (Piece p in pieces) {
			T found = p as T;
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	public bool ContainsPieceType<T>() {
		foreach (Piece p in pieces) {
			if (p is T) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The main piece may be shuffled if it allows it and nothing is attached above it.
	/// </summary>
	public bool MainPieceCanBeShuffled() {
		Piece main = piece;
		return main != null && main.IsShuffleable && pieces[0] == main;
	}

	/// <summary>
	/// The main piece may fall if it has gravity and nothing on the cell holds it (a cage).
	/// </summary>
	public bool MainPieceAreAbleToFall() {
		Piece main = piece;
		if (main == null || !main.HasGravity) {
			return false;
		}
		foreach (Piece p in pieces) {
			if (p.PreventGravity) {
				return false;
			}
		}
		return true;
	}
}
