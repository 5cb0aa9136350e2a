/*
 * Attachment on tile layer 1 that locks the piece in its cell: it stops gravity, clustering and
 * hits on the piece underneath, and gives way only to power hits or to hits caused by a piece
 * whose match flag equals the caged piece's.
 */
using UnityEngine;

public class Cage : Piece {
	public override int TileLayer {
		get {
			return 1;
		}
	}

	public override bool HasGravity {
		get {
			return false;
		}
	}

	public override bool CanBeHit(HitMark hit) {
		if (hit.cause == HitCause.Power) {
			return true;
		}

		if (Cell.piece == null) {
			return false;
		}

		if (hit.causedBy != null && hit.causedBy.MatchFlag == Cell.piece.MatchFlag) {
			return true;
		}

		return false;
	}

	// no hits get through the cage
	public override bool BlockHitsOnPiecesUnderneath {
		get {
			return true;
		}
	}

	public override bool PreventCluster {
		get {
			return true;
		}
	}

	public override bool PreventGravity {
		get {
			return true;
		}
	}
}
