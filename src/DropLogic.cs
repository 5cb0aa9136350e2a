/*
 * Resolves gravity on a hex board by planning where each piece falls, then animating those moves.
 * Run queues ResolveDrop on a shared FiberRunner. Each round, DropPieces plans synchronously: it
 * calls GetTravelPointForEachPiece until no piece moves, and an empty cell pulls from a side
 * neighbour, the cell above, a reverse teleport link, or a newly spawned piece. Each move becomes
 * TravelPoints tagged with an iteration number. Animations run as separate fibers that sit in the
 * static activeDropHistories map while they play. ResolveDrop waits for that map to empty,
 * refreshes clusters, and lets the post callback ask for another round through UpdateFlag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DropLogic
{
	/// <summary>
	/// An entry exists only while that piece's AnimateDropHistory fiber runs, so ResolveDrop can
	/// wait on the count and DropPieces can append to a running animation instead of starting a
	/// second one.
	/// </summary>
	private static readonly Dictionary<Piece, DropHistory> activeDropHistories = new Dictionary<Piece, DropHistory>();

	public static event Action DropStarted = delegate {};

	public static bool IsDropping
	{
		get
		{
			return !fiberRunner.IsDone();
		}
	}

	private static FiberRunner fiberRunner = new FiberRunner();

    public static void Run(LevelSession session, Action onCompleted, Action<int> onPreDropIteration, Func<UpdateFlag, IEnumerator> onPostDropIteration)
    {
        fiberRunner.Run(ResolveDrop(session, onCompleted, onPreDropIteration, onPostDropIteration), false);
    }


	private static IEnumerator ResolveDrop(LevelSession session, Action onCompleted, Action<int> onPreDropIteration, Func<UpdateFlag, IEnumerator> onPostDropIteration)
	{
		UpdateFlag update = new UpdateFlag();
		int iterationIndex = 0;
		// Reset at the top means the loop repeats only if onPostDropIteration called NeedUpdate
		// during this round; with a null callback there is exactly one round.
		do
		{
			update.Reset();
		    DropPieces(session, onPreDropIteration, iterationIndex++);
			DropStarted();
			// Yields one frame at a time until every animation fiber, including any still running
			// from an earlier round, has removed its entry.
			while (activeDropHistories.Count > 0)
			{
				yield return null;
			}
		    GameBoard.Instance.RefreshPieceClusters();
		    if (onPostDropIteration != null)
		    {
		        yield return onPostDropIteration(update);
		    }
        } while (update.UpdateNeeded);

		if (onCompleted != null) onCompleted();
	}

	private static void DropPieces(LevelSession session, Action<int> onPreDropIteration, int iterationIndex)
	{
		DropState state = new DropState();
	    SpawnLogic.UpdatePieceCounters(session);

		bool anyPieceMoved = false;
		// Each pass returns the pieces it moved, and their points are appended to their history;
		// dropIteration grows per pass so later passes get later iteration numbers, and the loop
		// ends on the first pass that returns no piece.
		do
		{
			Dictionary<Piece, List<TravelPoint>> piecesTravelPoins = GetTravelPointForEachPiece(state, session);

			foreach (var kv in piecesTravelPoins)
			{
				if (!state.dropHistories.ContainsKey(kv.Key))
					state.dropHistories[kv.Key] = new DropHistory();

				foreach (var tp in kv.Value)
				{
					state.dropHistories[kv.Key].points.Add(tp);
				}
			}

			anyPieceMoved = piecesTravelPoins.Count > 0;

			state.dropIteration++;
		}
		while (anyPieceMoved);

		if (onPreDropIteration != null)
            onPreDropIteration(iterationIndex);

        // Only animate new drop histories, since unanimated ones will be handled next iteration
        foreach (var kv in state.dropHistories)
		{
			Piece p = kv.Key;
			if (activeDropHistories.ContainsKey(p))
			{
				// Example: if the running history ends at iteration 3, new points at 0 and 1
				// become 4 and 5, so they play after the current path; the point objects
				// themselves are modified.
				int iterationOffset = activeDropHistories[p].points.Last().atIteration + 1;
				foreach (var point in kv.Value.points)
				{
					point.atIteration += iterationOffset;
					activeDropHistories[p].points.Add(point);
				}
			}
			else
				fiberRunner.Run(AnimateDropHistory(kv.Key, kv.Value), false);
		}
	}

	private static IEnumerator AnimateDropHistory(Piece p, DropHistory history)
	{
		// Registered before the animation starts so a DropPieces call during AnimateDropTravel
		// appends to this same history; removal afterwards is what lets ResolveDrop continue.
		activeDropHistories[p] = history;

		p.InitializeDrop();
		yield return p.AnimateDropTravel(history);

		activeDropHistories.Remove(p);
	}

	private class DropState
	{
		/// <summary>
		/// Used only to give spawned pieces distinct names within one DropPieces call.
		/// </summary>
		public int nextSymbolicPieceId;
		public int dropIteration;
		public Dictionary<Piece, DropHistory> dropHistories = new Dictionary<Piece, DropHistory>();
	}

	public class TravelPoint
	{
		public int atIteration;
		/// <summary>
		/// Null marks a spawned piece's entry step; GetLatestIterationForHex relies on this.
		/// </summary>
		public Hex source;
		public Hex target;
		public bool wasTeleported;
		public Teleport teleport;
	}

	public class DropHistory
	{
		public Hex initialHex;
		public List<TravelPoint> points = new List<TravelPoint>();
	}

    public class UpdateFlag
    {
        /// <summary>
        /// Set through NeedUpdate by the post-iteration callback to request another drop round.
        /// </summary>
        public bool UpdateNeeded { get; private set; }

        public void NeedUpdate()
        {
            UpdateNeeded = true;
        }
        public void Reset()
        {
            UpdateNeeded = false;
        }
    }

	private static Dictionary<Piece, List<TravelPoint>> GetTravelPointForEachPiece(DropState state, LevelSession session)
	{
		Dictionary<Piece, List<TravelPoint>> result = new Dictionary<Piece, List<TravelPoint>>();
		// Spawns do not set this, so a pass that only spawns pieces ends the loop, though the
		// spawned pieces are still returned.
		bool changed = true;

		// Optimization: iterate through bottom pieces first.
		List<Hex> sortedBoardCell = new List<Hex>(GameBoard.Instance.boardCells);
		// Ascending world y, so lower empty cells are filled first; equal heights compare as 0 and
		// keep no guaranteed order.
		sortedBoardCell.Sort(delegate(Hex a, Hex b)
		{
			if (a.transform.position.y < b.transform.position.y)
				return -1;
			if (a.transform.position.y > b.transform.position.y)
				return 1;
			return 0;
		});

		Dictionary<Hex, Hex> cachedReverseTeleportLinks = session.Board.CachedReverseTeleportLinks;
		
		while (changed)
		{
			changed = false;

			foreach (Hex hex in sortedBoardCell)
			{
				if (hex.Disabled)
					continue;

				if (hex.piece != null)
					continue;

				// A teleport exit pulls from its linked entrance instead of from its neighbours.
				bool wasTeleporter = cachedReverseTeleportLinks.ContainsKey(hex);

				Hex hexToPullFrom = !wasTeleporter ? FindHexToPullFrom(hex) : cachedReverseTeleportLinks[hex];

				// Don't allow gluey piece entering teleporter.
				if (wasTeleporter && hexToPullFrom != null && !hexToPullFrom.MainPieceAreAbleToFall())
					continue;

				// Not ideal. Teleport links are not bidirectional. This is a temp fix.
				if (!wasTeleporter && hexToPullFrom != null && cachedReverseTeleportLinks.ContainsValue(hexToPullFrom))
					hexToPullFrom = null;

				Level.SpawnInfo si;
				// Spawns only when nothing can be pulled, the cell has no Up neighbour and the
				// cell allows spawning.
				if (hexToPullFrom == null && hex.GetNeighboor(Direction.Up, false) == null && hex.CanSpawnPieces)
				{
					PieceId type = SpawnLogic.GetRandomPieceIdToSpawn(hex, session, out si);

					// Spawn a new piece.
					Piece p = GameBoard.Instance.SpawnPiece(type);

					if (si != null)
						GameBoard.Instance.InitializePiece(p, new Level.CellInfo(), new Level.TileElementInfo() {json = si.json});
					
					p.name = "NewPiece" + state.nextSymbolicPieceId++;
					// Starts the piece one cell height above the target, shifted by Vector3.back,
					// so it falls into place.
					p.transform.localPosition = hex.transform.localPosition + 
						Vector3.up * GameBoard.Instance.CellRadius * HexGridUtils.WIDTH_TO_HEIGHT
						+ Vector3.back;
				    p.ApplyTileLayerSorting();
                    result[p] = new List<TravelPoint>();
					result[p].Add(new TravelPoint { 
						source = null,
						target = hex,
						atIteration = GetLatestIterationForHex(hex) + state.dropIteration
					});

					continue;
				}

				// Skips the cell when there is no source, the source is empty, or the source piece
				// was already planned in this call, so no piece gets two paths.
				if (hexToPullFrom == null || hexToPullFrom.piece == null || result.ContainsKey(hexToPullFrom.piece))
					continue;

				changed = true;

				result[hexToPullFrom.piece] = new List<TravelPoint>();
				Hex crawler = hexToPullFrom;

				// Follows Down neighbours from the source, one point per step, until it reaches
				// hex; a teleport adds a single source-to-exit step.
				do
				{
					Hex target = hex;
					if (!wasTeleporter)
						target = crawler.GetNeighboor(Direction.Down, true);
					result[hexToPullFrom.piece].Add(new TravelPoint { 
						source = crawler, 
						target = target, 
						atIteration = Mathf.Max(GetLatestIterationForHex(hex), state.dropIteration),
						wasTeleported = wasTeleporter,
						teleport = wasTeleporter ? cachedReverseTeleportLinks[hex].FindPieceType<Teleport>() : null
					});
					crawler = target;
				}
				while (crawler != hex);

				// Temporary detach to avoid finding the same piece for animation.
				hexToPullFrom.piece.DetachFromBoard();
			}

			// Update the attribution hexes of the pieces for the next pass of the while.
			foreach (var kv in result)
				kv.Key.Cell = kv.Value.Last().target;
		}
		
		return result;
	}

	/// <summary>
	/// Get the highest iteration involving this cell by a currently animated drop, plus one. Includes new pieces spawn, which must be considered
	/// the highest iteration when going through their history list.
	/// </summary>
	private static int GetLatestIterationForHex(Hex h)
	{
		// Example: two spawned pieces animating into h with first points at 0 and 2 give 3; no
		// such piece gives 0.
		int res = 0;
		foreach (var kv in activeDropHistories)
		{
			if (kv.Value.points[0].source == null && kv.Value.points[0].target == h)
			{
				res = Mathf.Max(res, kv.Value.points[0].atIteration + 1);
			}
		}
		return res;
	}

	private static Hex FindHexToPullFrom(Hex hex)
	{
		Hex candidate;

		// Side cells win over the cell straight above, but only if their piece allows a sideways
		// drop first.
		candidate = FindSideHexToPullFrom(hex, false);
		if (candidate != null)
			return candidate;

		candidate = FindUpperPieceToPull(hex);
		if (candidate != null)
			return candidate;

		if (AnythingThatFallFromAbove(hex))
			return null;
		
		return null;
	}

	private static bool AnythingThatFallFromAbove(Hex h)
	{
		// Scans the column upward past missing, disabled and non-fall-through cells; the first
		// occupied cell decides by whether its piece can fall, and a spawning cell counts as true.
		if (!h.CanFallThrough)
			return false;

		List<Hex> hexes = h.GetRowOfNeighboors(Direction.Up);
		foreach (Hex upHex in hexes)
		{
			if (upHex == null || upHex.Disabled)
				continue;
			if (!upHex.CanFallThrough) 
				continue;
			if (upHex.piece != null)
				return upHex.MainPieceAreAbleToFall();
			if (upHex.CanSpawnPieces)
				return true;
		}
		return false;
	}

	private static Hex FindUpperPieceToPull(Hex hex)
	{
		// An empty enabled cell ends the search with null; disabled cells are skipped only when
		// hex itself allows falling through.
		List<Hex> hexes = hex.GetRowOfNeighboors(Direction.Up);
		foreach (Hex upHex in hexes)
		{
			if (upHex.Disabled)
			{
				if (!hex.CanFallThrough)
					break;
				continue;
			}

			if (upHex.piece != null)
			{
				if (upHex.MainPieceAreAbleToFall())
					return upHex;
				break;
			}
			break;
		}
		return null;
	}

	/// <summary>
	/// Decides if an hex above is valid to be pulled from.
	/// </summary>
	/// <param name="force">Allows the operation to occur even if the game's regulation says so.</param>
	private static bool SideHexCanBePulledFrom(Hex sideCell, bool force)
	{
		// The side cell needs a piece able to fall; force only skips the AllowSidewaysDropFirst
		// check.
		if (sideCell == null || sideCell.piece == null || !sideCell.MainPieceAreAbleToFall())
			return false;

		if (!force && !sideCell.piece.AllowSidewaysDropFirst)
			return false;
	  
		return true;
	}

	private static Hex FindSideHexToPullFrom(Hex hex, bool force)
	{
		// UpLeft is checked before UpRight, so the left side wins when both qualify.
		Hex side = hex.GetNeighboor(Direction.UpLeft, false);
		if (SideHexCanBePulledFrom(side, force))
			return side;

		side = hex.GetNeighboor(Direction.UpRight, false);
		if (SideHexCanBePulledFrom(side, force))
			return side;

		return null;
	}

}
