/*
 * Plays the level file built for each blocker and special piece and checks what moves made around
 * it do to the piece, the board and the collect goals. Index finds a file's main map index, and
 * Play reloads that level from its file and plays it. Each tap helper waits three seconds for the
 * move to settle. Most pieces sit on cell 40, and TapGroupNextTo hits them by tapping a group
 * beside it.
 */
using System.Linq;
using Xunit;

// Each blocker and special piece played on the level made for it.
public class PieceTests : LevelTest
{
	// The main map index of Levels/Level<file>.
	static int Index(int file)
	{
		MainLevelDatabase db = MapsAndLevelsBundle.Instance.GetLevelDatabase<MainLevelDatabase>();
		// The scan has no bound and ends only on the first asset whose name matches.
		for (int i = 0; ; i++)
		{
			// File 10 matches the asset named "Level10".
			if (db.GetLevelAsset(i).name == "Level" + file)
				return i;
		}
	}

	// Plays the level as it is in its file.
	static void Play(int file)
	{
		// LevelData ends any running flow and unloads the level, so the play below loads it fresh
		// from its file.
		LevelData(Index(file));
		PlayLevel(Index(file));
	}

	static Hex Cell(int index)
	{
		return GameBoard.Instance.boardCells[index];
	}

	static T[] All<T>() where T : Piece
	{
		return GameBoard.Instance.ActivePieceTypes<T>().ToArray();
	}

	static int Left(string typeName, string color = "")
	{
		// An empty colour is used for uncoloured pieces, such as Cage and EndlessCollectorGoal
		// below.
		return Session.GetRemainingToCollect(new PieceId(typeName, color));
	}

	static void TapAndWait(int cell)
	{
		Tap(cell);
		Wait(3f);
	}

	// None of the pieces is left on the board, and the goal of collecting them is met.
	static void AssertCollected<T>(string color = "") where T : Piece
	{
		Assert.Empty(All<T>());
		// The goal is looked up by the piece class's name, so the class Blocker is checked against
		// the goal "Blocker".
		Assert.Equal(0, Left(typeof(T).Name, color));
	}

	// Plays the level and hits the spawner in its middle cell on three moves.
	static HittableSpawner HitSpawnerThreeTimes(int file)
	{
		Play(file);
		for (int i = 0; i < 3; i++)
			TapGroupNextTo(Cell(40));
		return (HittableSpawner)Cell(40).piece;
	}

	// Taps a group of that colour (any colour if null) next to the cell.
	static void TapGroupNextTo(Hex target, string color = null)
	{
		// Only cells holding a single piece count, both the tapped one and the neighbour that
		// makes it a group, so stacked cells are passed over. A null color takes any colour.
		Hex cell = target.GetActiveNeighboors().First(c => c.piece is Normal && c.Pieces.Count == 1 && (color == null || c.piece.MatchFlag == color)
			&& c.GetActiveNeighboors().Any(n => n.piece is Normal && n.Pieces.Count == 1 && n.piece.MatchFlag == c.piece.MatchFlag));
		TapAndWait(cell.Index);
	}

	[Fact]
	public void TheRockBlockerLosesOneLayerAMoveAndGoesAfterTheLast()
	{
		Play(10);
		Blocker blocker = (Blocker)Cell(40).piece;
		// Four hits leave 3, 2, 1 and then 0 stages showing, with the same blocker still in its
		// cell; the fifth hit removes it.
		for (int layers = 3; layers >= 0; layers--)
		{
			TapGroupNextTo(Cell(40));
			Assert.Equal(layers, blocker.stages.Count(s => s.activeSelf));
			Assert.Same(blocker, Cell(40).piece);
		}
		TapGroupNextTo(Cell(40));
		AssertCollected<Blocker>();
	}

	[Fact]
	public void TheFallingBlockerGoesOnItsFirstHit()
	{
		Play(11);
		// Its map index may be one that opens with a free booster at work; it ends first.
		Wait(5f);
		TapGroupNextTo(Cell(40));
		AssertCollected<BlockerWithGravity>();
	}

	[Fact]
	public void TheHardBlockerTakesOnlyPowers()
	{
		Play(12);
		TapAndWait(41);
		Assert.Single(All<HardBlocker>());
		TapAndWait(49);
		AssertCollected<HardBlocker>();
	}

	[Fact]
	public void TheColouredBlockerTakesOnlyASplashOfItsColour()
	{
		Play(13);
		TapGroupNextTo(Cell(40), "Yellow");
		Assert.Single(All<ColoredBlocker>());
		TapGroupNextTo(Cell(40), "Red");
		AssertCollected<ColoredBlocker>("Red");
	}

	[Fact]
	public void TheFlowerLosesAPetalForEachColourAndGoesWithTheLast()
	{
		Play(14);
		// Red, green and blue each take a petal and leave the flower in place; yellow, the fourth
		// colour, removes it.
		foreach (string color in new[] { "Red", "Green", "Blue" })
		{
			TapGroupNextTo(Cell(40), color);
			Assert.IsType<MultiBlocker>(Cell(40).piece);
		}
		TapGroupNextTo(Cell(40), "Yellow");
		AssertCollected<MultiBlocker>();
	}

	[Fact]
	public void TheCageHoldsItsPieceAndOpensOnASplashOfItsColour()
	{
		Play(15);
		Piece caged = Cell(40).piece;
		TapGroupNextTo(Cell(40), "Yellow");
		Assert.NotNull(Cell(40).FindPieceType<Cage>());
		Assert.Same(caged, Cell(40).piece);
		TapGroupNextTo(Cell(40), "Red");
		Assert.Empty(All<Cage>());
		// Once the cage opens, its piece is still on the board and the cage goal is met.
		Assert.NotNull(caged.Cell);
		Assert.Equal(0, Left("Cage"));
	}

	[Fact]
	public void TheBubbleGoesWithThePieceUnderIt()
	{
		Play(16);
		TapAndWait(49);
		AssertCollected<Bubble>();
	}

	[Fact]
	public void TheFrogThrowsThreeBubblesAfterThreeHits()
	{
		// The frog's hit count goes back to 0 once it throws.
		Assert.Equal(0, HitSpawnerThreeTimes(17).Hits);
		Assert.Equal(3, All<Bubble>().Count(b => b.Cell.piece is Normal));
	}

	[Fact]
	public void AnIdleSpiderWebsACellNextToItsWeb()
	{
		Play(18);
		Spider spider = All<Spider>().Single();
		TapAndWait(72);
		Assert.Equal(2, All<Web>().Length);
		Assert.NotEqual(40, spider.Cell.Index);
		Assert.Contains(Cell(40), spider.Cell.GetNeighboors());
		Assert.IsType<Web>(spider.Cell.piece);
	}

	[Fact]
	public void AHitSpiderWithNoWebLeftLeavesTheBoard()
	{
		Play(18);
		TapAndWait(41);
		AssertCollected<Spider>();
	}

	[Fact]
	public void TheGolemJumpsOntoAPieceAndLeavesACrack()
	{
		Play(19);
		Golem golem = All<Golem>().Single();
		TapAndWait(72);
		Assert.NotEqual(40, golem.Cell.Index);
		Assert.IsType<GroundCrack>(golem.Cell.piece);
	}

	[Fact]
	public void TheGolemGoesOnAPowerHit()
	{
		Play(19);
		TapAndWait(49);
		AssertCollected<Golem>();
	}

	[Fact]
	public void TheColourChangerTakesAnotherColourAfterEachDrop()
	{
		Play(20);
		Morph morph = (Morph)Cell(40).piece;
		MatchFlag before = morph.MatchFlag;
		TapAndWait(72);
		Assert.NotEqual(before, morph.MatchFlag);
	}

	[Fact]
	public void TheTimeBombCountsDownEachMoveAndTimesTheLevelOut()
	{
		Play(21);
		TimeBomb bomb = (TimeBomb)Cell(40).piece;
		Assert.Equal(2, bomb.TurnsLeft);
		TapAndWait(72);
		Assert.Equal(1, bomb.TurnsLeft);
		Assert.Equal(LevelSession.SessionState.Playing, Session.State);
		TapAndWait(80);
		Assert.Equal(LevelSession.SessionState.BombsTimedOut, Session.State);
		Click("GiveUpClicked");
		Wait(3f);
		Assert.True(Open<LevelFailedView>());
	}

	[Fact]
	public void TheTeleportPassesAPieceToItsExit()
	{
		Play(22);
		Piece entering = Cell(74).piece;
		TapAndWait(78);
		// Only the remainder of the index by 9 is checked, so cells 6, 15, 24 and so on all pass.
		Assert.Equal(6, entering.Cell.Index % 9);
	}

	[Fact]
	public void ALevelWithATeleportWithNoExitStarts()
	{
		// Cell 80 gets a teleport whose target index is 99. The level must still start and show
		// its objective popup.
		LevelData(Index(22)).cells[80].attachments.Add(new Level.TileElementInfo { id = new PieceId("Teleport", ""), json = "{\"targetIndex\": 99}" });
		OpenLevel(Index(22));
		Click("StartLevel");
		Wait(3f);
		Assert.True(Open<LevelObjectiveView>());
	}

	[Fact]
	public void TheEndlessCollectorGivesAGoalPieceOnEveryHit()
	{
		Play(23);
		TapGroupNextTo(Cell(40));
		TapGroupNextTo(Cell(40));
		// Each hit takes one from the goal. Two hits leave 1 here, and a single move that splashes
		// the collector twice leaves 2 in the test below.
		Assert.Equal(1, Left("EndlessCollectorGoal"));
		Assert.IsType<EndlessCollector>(Cell(40).piece);
	}

	[Fact]
	public void HoneyFillsUpAStageAMergeAndIsCollectedFull()
	{
		Play(24);
		TapAndWait(40);
		Merger[] mergers = All<Merger>();
		Assert.Equal(3, mergers.Length);
		// Tapping cell 40 leaves three honey mergers, each at hit stage 1. Tapping one of them
		// then collects them all.
		Assert.All(mergers, m => Assert.Equal(1, m.HitStage));
		TapAndWait(mergers[0].Cell.Index);
		AssertCollected<Merger>();
	}

	[Fact]
	public void DropsAreCollectedOnTheBottomCells()
	{
		Play(25);
		for (int i = 0; i < 3; i++)
			TapAndWait(76);
		AssertCollected<DropToBottom>();
	}

	[Fact]
	public void TheHoneySpawnerThrowsItsColourAfterThreeHits()
	{
		Assert.Equal(0, HitSpawnerThreeTimes(26).Hits);
		Assert.Equal(3, All<Normal>().Count(n => n.MatchFlag == "Yellow"));
	}

	[Fact]
	public void APieceHitSeveralTimesInOneMoveTakesOneHit()
	{
		Play(23);
		// Both pieces of this group are next to the collector, so it is splashed twice.
		TapAndWait(39);
		Assert.Equal(2, Left("EndlessCollectorGoal"));
	}

	[Fact]
	public void AdditionalSpawnsStopAtTheirCapOnTheBoard()
	{
		Level data = LevelData(Index(21));
		// The extra spawn may add up to five time bombs a turn, each with 9 turns, but caps the
		// board at two.
		data.additionalSpawns.Add(new Level.SpawnInfo { id = new PieceId("TimeBomb", "Red"), chance = 1, perTurn = 5, maxObjects = 2, json = "{\"min\": 9, \"max\": 9}" });
		PlayLevel(Index(21));
		TapAndWait(72);
		TimeBomb[] bombs = All<TimeBomb>();
		// The cap counts the level's own bomb: that bomb, now at 1 turn, and one spawned bomb at 9
		// turns make the two.
		Assert.Equal(2, bombs.Length);
		Assert.Contains(bombs, b => b.TurnsLeft == 9);
	}
}
