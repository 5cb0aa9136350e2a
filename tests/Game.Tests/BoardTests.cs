/*
 * Checks how a level file becomes the board and how the board keeps itself playable. Holes and
 * pieces must follow the cell list, and start clusters must stay under the setup limit. A layout
 * without moves must be shuffled, while a board no shuffle can help fails the level. Extra spawns
 * must respect their per-turn and on-board caps.
 */
using System.Collections.Generic;
using System.Linq;
using Synetro;
using Xunit;

public class BoardTests : LevelTest
{
	[Fact]
	public void TheBoardIsBuiltFromTheLevelFile()
	{
		Level data = LevelData(3);
		data.cells[20].piece.id = new PieceId("Normal", "Purple");
		PlayLevel(3);
		GameBoard board = GameBoard.Instance;
		for (int i = 0; i < data.cells.Count; i++)
		{
			bool hole = data.cells[i].cellType == CellType.Disabled;
			Assert.Equal(hole, board.boardCells[i].Disabled);
			Assert.Equal(hole, board.boardCells[i].piece == null);
		}
		Assert.Equal((MatchFlag)"Purple", board.boardCells[20].piece.MatchFlag);
		List<List<Hex>> groups = Clusters.GatherAll(board, new List<Hex>());
		// Every cluster gathered from the start board must stay strictly below the resolver's
		// setupClusterSizeLimit.
		Assert.All(groups, g => Assert.True(g.Count < SingletonAsset<ResolverSettings>.Instance.setupClusterSizeLimit));
	}

	// Three colours laid so that no two neighbours match.
	static void LayOutWithoutMoves(Level data)
	{
		MatchFlag[] colors = { "Red", "Green", "Blue" };
		for (int i = 0; i < data.cells.Count; i++)
		{
			Coord c = HexGridUtils.GetCoordFromIndex(GameBoard.MAX_X, i);
			// The colour index is (y + (x % 2) * 2) % 3: x = 1, y = 0 gives (0 + 2) % 3 = 2, Blue,
			// while x = 0, y = 0 gives 0, Red.
			data.cells[i].piece.id = new PieceId("Normal", colors[(c.y + c.x % 2 * 2) % 3]);
		}
	}

	[Fact]
	public void ABoardWithNoMoveIsShuffled()
	{
		LayOutWithoutMoves(LevelData(1));
		PlayLevel(1);
		Assert.True(GameBoard.Instance.AnyMovesPossible());
	}

	[Fact]
	public void ABoardThatNoShuffleCanHelpFailsTheLevel()
	{
		Level data = LevelData(1);
		foreach (Level.CellInfo cell in data.cells)
		{
			cell.cellType = CellType.Disabled;
			cell.spawnsPieces = false;
		}
		// Only cells 10, 31 and 40 stay open, one Green and two Red, and no cell spawns, so after
		// the tap on 40 the pieces left can make no match however they are shuffled.
		foreach (int i in new[] { 10, 31, 40 })
		{
			data.cells[i].cellType = CellType.Normal;
			data.cells[i].piece.id = new PieceId("Normal", i == 10 ? "Green" : "Red");
		}
		PlayLevel(1);
		LevelSession session = Session;
		Tap(40);
		Wait(8f);
		Assert.Equal(LevelSession.SessionState.Failed, session.State);
	}

	[Fact]
	public void AdditionalSpawnsKeepToTheirCapsPerTurnAndOnTheBoard()
	{
		Level data = LevelData(1);
		// A chance of 1 offers a purple at each refill, perTurn 1 allows one per turn and
		// maxObjects 2 caps the board, so one tap gives one purple and three more taps still give
		// only two.
		data.additionalSpawns.Add(new Level.SpawnInfo { id = new PieceId("Normal", "Purple"), chance = 1, perTurn = 1, maxObjects = 2 });
		PlayLevel(1);
		MatchFlag color = data.enabledColors[0];
		TapGroupOf(color);
		Assert.Equal(1, Purples());
		for (int i = 0; i < 3; i++)
			TapGroupOf(GameBoard.Instance.ActiveCells.First(c => c.piece.MatchFlag != (MatchFlag)"Purple"
				&& c.GetActiveNeighboors().Any(n => n.piece.MatchFlag == c.piece.MatchFlag)).piece.MatchFlag);
		Assert.Equal(2, Purples());
	}

	static int Purples()
	{
		return GameBoard.Instance.ActiveCells.Count(c => c.piece.MatchFlag == (MatchFlag)"Purple");
	}
}
