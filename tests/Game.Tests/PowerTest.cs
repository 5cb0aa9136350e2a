using System;
using System.Collections.Generic;
using System.Linq;

// Base of the tests of power pieces and combos: boards of known colours, and the cells a tap clears.
public abstract class PowerTest : LevelTest
{
	// The level's data with its random flowers, and its power pieces but those kept, laid in
	// three colours so that no two neighbours match.
	protected static Level KnownBoard(int index, params int[] keep)
	{
		Level data = LevelData(index);
		for (int i = 0; i < data.cells.Count; i++)
		{
			PieceId id = data.cells[i].piece.id;
			if (id.MatchFlag == "?" || (id.TypeName != "Normal" && !keep.Contains(i)))
				data.cells[i].piece.id = new PieceId("Normal", Color(i));
		}
		return data;
	}

	// Plays the level as PlayLevel does, past its objective popup, which waits for any booster the
	// level starts with.
	protected static void Play(int index)
	{
		OpenLevel(index);
		Click("StartLevel");
		for (int i = 0; i < 30 && !Open<LevelObjectiveView>(); i++)
			Wait(0.5f);
		Click("CloseClicked");
		Wait(2f);
	}

	protected static MatchFlag Color(int cell)
	{
		MatchFlag[] colors = { "Red", "Green", "Blue" };
		Coord c = HexGridUtils.GetCoordFromIndex(GameBoard.MAX_X, cell);
		return colors[(c.y + c.x % 2 * 2) % 3];
	}

	// Taps the cell and gives the cells, in order, of the pieces that were on the board before the
	// tap and that it cleared.
	protected static List<int> TapAndCollect(int cell, float seconds)
	{
		Dictionary<Piece, int> cells = GameBoard.Instance.ActiveCells.Where(c => c.piece != null).ToDictionary(c => c.piece, c => c.Index);
		List<int> cleared = new List<int>();
		Action<Piece, int, HitMark, bool> record = (piece, points, hit, merged) =>
		{
			int index;
			if (cells.TryGetValue(piece, out index))
				cleared.Add(index);
		};
		Session.TurnLogic.PieceCleared += record;
		Tap(cell);
		Wait(seconds);
		Session.TurnLogic.PieceCleared -= record;
		return cleared.Distinct().OrderBy(i => i).ToList();
	}
}
