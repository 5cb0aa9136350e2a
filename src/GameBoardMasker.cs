using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Darkens the board for a tutorial step and lights up what the step is about: cells, the goals,
/// the moves counter or a booster button, each marked with a copy of the board's mask cell.
/// </summary>
public static class GameBoardMasker
{
	private static GameBoard board;
	private static readonly List<GameObject> marks = new List<GameObject>();

	private static GameView GameView
	{
		get { return UIViewManager.Instance.FindView<GameView>(); }
	}

	public static void Begin(GameBoard gameBoard)
	{
		board = gameBoard;
	}

	public static void End()
	{
		Clear();
		board = null;
	}

	public static void Clear()
	{
		foreach (GameObject mark in marks)
		{
			Object.Destroy(mark);
		}
		marks.Clear();
	}

	public static void HighlightTiles(List<int> cells, GameBoard gameBoard)
	{
		foreach (int index in cells)
		{
			Mark(gameBoard.boardCells[index].transform);
		}
	}

	// Returns where the goals are, for the step's arrow.
	public static Vector3 HighlightGoal()
	{
		return Mark(GameView.ScoreBar.CollectBoxRow.transform).transform.position;
	}

	public static void HighlightMoves()
	{
		Mark(GameView.ScoreBar.MovesPivot);
	}

	public static void HighlightBoosterButton(InventoryItem boosterId)
	{
		Mark(GameView.BoosterBar.FindButton(boosterId).transform);
	}

	// Lights up the cells that hold a T and pulses them until the fiber running this ends.
	public static IEnumerator HighlightPieces<T>(GameBoard gameBoard) where T : Piece
	{
		List<GameObject> pieceMarks = new List<GameObject>();
		foreach (Hex cell in gameBoard.ActiveCellsWithPieceType<T>())
		{
			pieceMarks.Add(Mark(cell.transform));
		}

		while (true)
		{
			Vector3 scale = Vector3.one * (1f + 0.1f * Mathf.Sin(Time.time * 8f));
			foreach (GameObject mark in pieceMarks)
			{
				// Clear may have removed it.
				if (mark != null)
				{
					mark.transform.localScale = scale;
				}
			}
			yield return null;
		}
	}

	private static GameObject Mark(Transform target)
	{
		GameObject mark = Object.Instantiate(board.maskCell, target);
		mark.SetLayerRecursively(target.gameObject.layer);
		marks.Add(mark);
		return mark;
	}
}
