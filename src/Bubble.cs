/*
 * Attachment carried on tile layer 2 of a cell; it accepts any non-splash hit only while the cell
 * holds a piece that collects as Normal or is a PowerPiece.
 */
using UnityEngine;

public class Bubble : Piece {
	public override bool HasGravity {
		get {
			return false;
		}
	}

	public override int TileLayer {
		get {
			return 2;	// will move with a normal piece
		}
	}

	public override bool CanBeHit(HitMark hit) {
		if (hit.cause == HitCause.Splash) {
			return false;
		}

		if (Cell.piece == null) {
			return false;
		}

		if (Cell.piece.CollectTypeId.TypeName == typeof(Normal).Name || Cell.piece is PowerPiece) {
			return true;
		}

		return false;
	}
}
