using Fibers;
using System.Collections;
using System.Collections.Generic;

public static class BoardShuffler {
	public class ShuffleAnimationInfo {
		public Piece piece;
		public Hex fromCell;
		public Hex toCell;
	}
	
	// Returns a list of ShuffleAnimationInfos if the shuffle was succesful, otherwise returns null. Outputs a list of ShuffleAnimatonInfos for visualising the shuffle
	public static List<ShuffleAnimationInfo> PerformShuffleAndGetAnimationInfo(GameBoard board) {
		
		List<Hex> oldCells = new List<Hex>();
		List<ShuffleAnimationInfo> animInfos = new List<ShuffleAnimationInfo>();
		
		// Pieces are detached before reassignment so no cell holds two pieces while they are being
		// swapped.
		foreach(Hex cell in board.ActiveCells) {
			if(cell.MainPieceCanBeShuffled()) {
				oldCells.Add(cell);
				animInfos.Add(new ShuffleAnimationInfo {fromCell = cell, piece = cell.piece});
				cell.piece.DetachFromBoard();
			}
		}
		
		List<Hex> newCells = new List<Hex>(oldCells);
		// Every piece ends up in a different cell than before. animInfos and newCells share
		// indices, so animInfos[i] moves to newCells[i].
		newCells.ShuffleNoSameIndices();
		for(int i = 0; i < newCells.Count; i++) {
			animInfos[i].toCell = newCells[i];
			animInfos[i].piece.Cell = newCells[i];	
		}
		
		// Return if shuffle was succesful
		if(board.AnyMovesPossible()) {
			return animInfos;
		}
		
		// We might have ended up in a scenario with no options for swapping pieces. In this corner case, we try to
		// to resolve that issue by swapping out a piece for a piece with a color currently not on the board, causing a
		// match that wouldn't have been there otherwise.
		foreach(Hex cell in newCells) {
			List<Hex> neighboors = new List<Hex>(cell.GetActiveNeighboors());
			neighboors.Shuffle();
			foreach(Hex neighboor in neighboors) {
				if(neighboor.MainPieceCanBeShuffled()) {
					Piece p = neighboor.piece;
					board.DespawnPieceAt(neighboor);
					Piece newPiece = board.SpawnPieceAt(neighboor, PieceId.Create<Normal>(cell.piece.MatchFlag));
					
					foreach(ShuffleAnimationInfo animInfo in animInfos) {
						if(animInfo.piece == p) {
							animInfo.piece = newPiece;
						}
					}
					return animInfos;
				}
			}
		}
		
		return null;
	}
	
	public static IEnumerator AnimateShuffling(GameBoard board, List<ShuffleAnimationInfo> shuffleInfos) {
		// Input stays off for the one-second move so the player cannot swap pieces mid-shuffle.
		UICamera.DisableInput();
		
		List<IEnumerator> anims = new List<IEnumerator>();
		foreach(ShuffleAnimationInfo info in shuffleInfos) {
			anims.Add(
				FiberAnimation.MoveLocalTransform(
					info.piece.transform, 
					info.fromCell.transform.localPosition, 
					info.toCell.transform.localPosition, 
					UnityEngine.AnimationCurve.EaseInOut(0.0f, 0.0f, 1f, 1f),
					1
				)
			);
		}
		EffectPool.Instance.SpawnEffect("AwesomeMessage", board.transform.position, board.gameObject.layer, "Shuffling!");
		yield return FiberHelper.RunParallel(anims.ToArray());
		
		UICamera.EnableInput();
	}
	
	public static void ReflectShuffleState(List<ShuffleAnimationInfo> shuffleInfos) {
		foreach(ShuffleAnimationInfo info in shuffleInfos) {
			info.piece.transform.localPosition = info.toCell.transform.localPosition;
		}
	}
	
}
