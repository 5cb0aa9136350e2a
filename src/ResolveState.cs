using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;

/// <summary>
/// Applies the hits of one resolve. Hits are marked on cells, each with a delay, and ApplyAllHits
/// gives them to the pieces at once, the earliest first, hits marked by hit pieces included; then
/// it plays what the pieces queued, each at the time its hit lands, and takes the removed pieces
/// off the board.
/// </summary>
public class ResolveState {
	public event Action<Piece, int, HitMark> PieceRemoved = delegate {};
	public event Action<List<HitMark>> AllHitsApplied = delegate {};

	private class MarkedHit {
		public Hex hex;
		// Set when only this piece of the cell is hit.
		public Piece piece;
		public HitMark mark;
	}

	private class Queued {
		// Set for a piece's own animation, which its removal waits for.
		public Piece piece;
		public float time;
		public IEnumerator routine;
	}

	private readonly GameBoard board;
	private readonly List<MarkedHit> marked = new List<MarkedHit>();
	private readonly List<Queued> queued = new List<Queued>();
	private readonly Dictionary<Piece, int> hitNumbers = new Dictionary<Piece, int>();
	private readonly List<Piece> mergingPieces = new List<Piece>();
	// The hit being applied; while a piece takes it, new marks and effects are timed from it and
	// caused by that piece.
	private PieceResolver current;

	public ResolveState(GameBoard board) {
		this.board = board;
	}

	public void MarkHit(Hex hex, HitCause cause, float delay = 0f, Hex mergeTarget = null, bool isMergeCollectGoal = false) {
		Mark(hex, null, cause, delay, mergeTarget, isMergeCollectGoal);
	}

	public void MarkHitOnPiece(Piece piece, HitCause cause, float delay) {
		Mark(piece.Cell, piece, cause, delay, null, false);
	}

	public void QueueEffect(IEnumerator effect) {
		Queue(null, Now, effect);
	}

	private float Now {
		get { return current != null ? current.Hit.time : 0f; }
	}

	private void Mark(Hex hex, Piece piece, HitCause cause, float delay, Hex mergeTarget, bool isMergeCollectGoal) {
		marked.Add(new MarkedHit {
			hex = hex,
			piece = piece,
			mark = new HitMark {
				cause = cause,
				causedBy = current != null ? current.Piece : null,
				mergeTarget = mergeTarget,
				isMergeCollectGoal = isMergeCollectGoal,
				time = Now + delay
			}
		});
	}

	private void Queue(Piece piece, float time, IEnumerator routine) {
		queued.Add(new Queued { piece = piece, time = time, routine = routine });
	}

	public IEnumerator ApplyAllHits() {
		List<HitMark> applied = new List<HitMark>();
		List<PieceResolver> removals = new List<PieceResolver>();
		while (marked.Count > 0) {
			// The earliest hit first, so hit numbers follow the order in which hits land.
			MarkedHit next = marked[0];
			foreach (MarkedHit m in marked) {
				if (m.mark.time < next.mark.time) {
					next = m;
				}
			}
			marked.Remove(next);
			applied.Add(next.mark);

			List<Piece> targets = next.piece != null ? new List<Piece> { next.piece } : new List<Piece>(next.hex.Pieces);
			foreach (Piece p in targets) {
				// A piece already taken off the board takes no more hits.
				if (p.Cell == next.hex && p.CanBeHit(next.mark)) {
					int number;
					hitNumbers.TryGetValue(p, out number);
					hitNumbers[p] = number + 1;
					current = new PieceResolver(this, p, next.mark, number);
					p.Hit(current);
					// Off the board at once, so the cell is free for a merge product and later
					// hits reach what lies under the piece.
					if (current.removed) {
						p.DetachFromBoard();
						removals.Add(current);
					}
					current = null;
				}
				// A piece that shields those under it (a cage) stops the hit, taken or not.
				if (p.BlockHitsOnPiecesUnderneath) {
					break;
				}
			}
		}

		Dictionary<Piece, List<IEnumerator>> animations = new Dictionary<Piece, List<IEnumerator>>();
		foreach (PieceResolver r in removals) {
			animations[r.Piece] = new List<IEnumerator>();
		}
		List<IEnumerator> routines = new List<IEnumerator>();
		foreach (Queued q in queued) {
			IEnumerator routine = Delayed(q.time, q.routine);
			if (q.piece != null && animations.ContainsKey(q.piece)) {
				animations[q.piece].Add(routine);
			} else {
				routines.Add(routine);
			}
		}
		queued.Clear();
		foreach (PieceResolver r in removals) {
			routines.Add(Remove(r, animations[r.Piece]));
		}
		yield return FiberHelper.RunParallel(routines);

		AllHitsApplied(applied);
	}

	/// <summary>
	/// Reports the piece removed when its removal is due, and returns it to the pool once its
	/// animations are over. A piece merging into a cell is kept for DespawnMergingPieces, since
	/// the merge still reads it.
	/// </summary>
	private IEnumerator Remove(PieceResolver r, List<IEnumerator> animations) {
		int points = r.points >= 0 ? r.points : r.Piece.GetPoints(r.Hit.cause);
		animations.Add(FiberHelper.RunDelayed(r.Hit.time + r.removalDelay, () => PieceRemoved(r.Piece, points, r.Hit)));
		yield return FiberHelper.RunParallel(animations);
		if (r.Hit.mergeTarget != null) {
			mergingPieces.Add(r.Piece);
		} else {
			board.DespawnPiece(r.Piece);
		}
	}

	private static IEnumerator Delayed(float time, IEnumerator routine) {
		yield return FiberHelper.Wait(time);
		yield return routine;
	}

	public void DespawnMergingPieces() {
		foreach (Piece p in mergingPieces) {
			board.DespawnPiece(p);
		}
		mergingPieces.Clear();
	}

	/// <summary>
	/// The resolver a piece gets with one hit.
	/// </summary>
	public class PieceResolver : IHitResolver {
		public ResolveState State { get; private set; }
		public HitMark Hit { get; private set; }
		public int HitNumber { get; private set; }
		internal Piece Piece { get; private set; }
		internal bool removed;
		internal float removalDelay;
		internal int points;

		internal PieceResolver(ResolveState state, Piece piece, HitMark hit, int hitNumber) {
			State = state;
			Piece = piece;
			Hit = hit;
			HitNumber = hitNumber;
		}

		public void MarkHit(Hex hex, HitCause cause, float delay) {
			State.MarkHit(hex, cause, delay);
		}

		public void MarkForRemoval() {
			MarkForRemoval(0f, -1);
		}

		public void MarkForRemoval(float delay, int points) {
			removed = true;
			removalDelay = delay;
			this.points = points;
		}

		public void QueueAnimation(IEnumerator animation, float delay = 0f) {
			State.Queue(Piece, Hit.time + delay, animation);
		}

		public void QueueEffect(IEnumerator effect) {
			State.Queue(null, Hit.time, effect);
		}

		public void QueueFunction(Action function) {
			State.Queue(null, Hit.time, FiberHelper.RunDelayed(0f, function));
		}
	}
}
