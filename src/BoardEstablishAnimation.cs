/*
 * Scales board pieces in at level start and spins them at victory. Prepare zeroes the scale of the
 * same two groups that PlayIntroAnimation later grows back to full size, so calling Prepare first
 * keeps pieces hidden until their turn. Cages, bubbles and multi-blockers appear first, then the
 * remaining pieces; teleports are left untouched.
 */
using Fibers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class BoardEstablishAnimation {
    public static void Prepare(GameBoard board) {
        List<Piece> first;
        List<Piece> second;
        GetPiecesToAnimate(board, out first, out second);

        foreach(Piece p in first) {
            p.transform.localScale = Vector3.zero;
        }
        foreach(Piece p in second) {
            p.transform.localScale = Vector3.zero;
        }
    }
	
	public static IEnumerator PlayVictoryAnimation(GameBoard board) {
		
		SingletonAsset<SoundDatabase>.Instance.gameComplete.Play();
		
		float delay = 0.0f;
		List<IEnumerator> animations = new List<IEnumerator>();
		for(int i = 0; i < board.boardCells.Count; ++i) {
			Hex cell = board.boardCells[i];
			// Only pieces flagged for the victory animation take part, and skipped cells don't
			// advance the delay.
			if(cell == null || cell.piece == null || !cell.piece.IsPartOfVictoryAnimation)
					continue;

			animations.Add(SinglePieceVictoryAnimation(cell.piece, delay));
			// Starts are staggered 0.01 s apart, so the 50th counted piece starts at 0.49 s; each
			// piece spins a full turn around z in 0.3 s.
			delay += 0.01f;
		}

		yield return FiberHelper.RunParallel(animations.ToArray());
	}
	
	private static IEnumerator SinglePieceVictoryAnimation(Piece p, float delay) {
		yield return FiberHelper.Wait(delay);
		yield return FiberAnimation.RotateTransform(p.transform, Vector3.zero, Vector3.forward * 360, null, 0.3f);
	}

    public static IEnumerator PlayIntroAnimation(GameBoard board) {
        List<Piece> first;
        List<Piece> second;
        GetPiecesToAnimate(board, out first, out second);

        AnimationCurve curve = SingletonAsset<ResolverSettings>.Instance.boardIntroScaleCurve;
        float speedScale = board.LevelSession.Experience.boardEstablishSpeedScale;
        // speedScale stretches the first group's duration and stagger: a 0.4 s curve with
        // speedScale 2 gives 0.8 s reveals started 0.02 s apart, followed by a 0.4 s pause.
        float curveDuration = curve.Duration() * speedScale;

        List<IEnumerator> animations = new List<IEnumerator>();
        float delay = 0.0f;
        foreach(Piece p in first) {
            animations.Add(SinglePieceReveal(p, delay, curve, curveDuration));
            delay += 0.01f * speedScale;
        }

        // When there are no first-group pieces, the pause is skipped as well.
        if(animations.Count > 0) {
            yield return FiberHelper.RunParallel(animations);

            yield return FiberHelper.Wait(0.5f * curveDuration);
        }

        animations = new List<IEnumerator>();
        delay = 0.0f;
        foreach(Piece p in second) {
            // The second group uses the curve's own duration and a fixed 0.01 s stagger, without
            // speedScale.
            animations.Add(SinglePieceReveal(p, delay, curve, curve.Duration()));
            delay += 0.01f;
        }

        yield return FiberHelper.RunParallel(animations);
    }

    private static void GetPiecesToAnimate(GameBoard board, out List<Piece> first, out List<Piece> second) {
        first = new List<Piece>();
        second = new List<Piece>();

        foreach(Hex cell in board.boardCells) {
            foreach(Piece p in cell.Pieces) {
                if(p is Bubble || p is Cage || p is MultiBlocker) {
                    first.Add(p);
                    continue;
                } else if(p is Teleport) {
                    continue;
                }

                second.Add(p);
            }
        }
    }

    private static IEnumerator SinglePieceReveal(Piece p, float delay, AnimationCurve curve, float duration) {
        yield return FiberHelper.Wait(delay);
        yield return FiberAnimation.ScaleTransform(p.transform, Vector3.zero, Vector3.one, curve, duration);
    }
}
