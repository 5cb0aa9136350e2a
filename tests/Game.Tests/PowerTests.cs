/*
 * Tests power pieces on real level boards. On level 4, tapped groups must turn into a rocket, a
 * bomb or a queen by their size, and a disabled tier must drop to the next one. On level 7's
 * KnownBoard, each kept power piece is tapped, and TapAndCollect's sorted list of cleared cells is
 * compared with the shape that piece should hit. The last test checks that a bomb reached by a
 * rocket's column fires too.
 */
using System.Linq;
using Xunit;

public class PowerTests : PowerTest
{
	/// <summary>
	/// The rocket's axis is not set by the tap, so any of these three passes.
	/// </summary>
	static readonly Direction[] Axes = { Direction.Up, Direction.UpLeft, Direction.UpRight };

	[Fact]
	public void AGroupAsLargeAsATierTurnsIntoThatTiersPowerPiece()
	{
		LevelData(4);
		Play(4);
		Tap(20);
		Wait(3f);
		Tap(24);
		Wait(3f);
		Assert.Contains(Assert.IsType<PowerRocket>(GameBoard.Instance.boardCells[20].piece).Direction, Axes);
		Assert.IsType<PowerBomb>(GameBoard.Instance.boardCells[24].piece);
		Tap(66);
		Wait(3f);
		PowerMagic queen = Assert.IsType<PowerMagic>(GameBoard.Instance.boardCells[66].piece);
		Assert.Equal((MatchFlag)"Green", queen.ColorToClear);
		Assert.Equal(17, Session.MovesLeft);
	}

	[Fact]
	public void ADisabledTierFallsBackToTheNextOne()
	{
		LevelData(4).disabledPowers.Add(PieceId.Create<PowerMagic>(""));
		Play(4);
		Tap(66);
		Wait(3f);
		Assert.IsType<PowerBomb>(GameBoard.Instance.boardCells[66].piece);
	}

	[Fact]
	public void TappingARocketFiresItsLineBothWays()
	{
		KnownBoard(7, 40);
		Play(7);
		// The tap on cell 40 spends one move, and nine cells are cleared: the rocket and its line
		// both ways.
		Assert.Equal(new[] { 25, 26, 32, 33, 39, 40, 46, 47, 54 }, TapAndCollect(40, 3f));
		Assert.Equal(19, Session.MovesLeft);
		// The rocket's 500 and 50 for each flower.
		Assert.Equal(900, Session.Points);
	}

	[Fact]
	public void ABombHitsTwoRingsRoundItsCell()
	{
		KnownBoard(7, 20);
		Play(7);
		Assert.Equal(new[] { 1, 2, 3, 9, 10, 11, 12, 13, 18, 19, 20, 21, 22, 27, 28, 29, 30, 31, 38 }, TapAndCollect(20, 3f));
	}

	[Fact]
	public void AQueenHitsEveryFlowerOfItsColour()
	{
		KnownBoard(7, 60);
		Play(7);
		// Cell 60 holds the kept queen, not a flower, so it is added by hand to the red cells of
		// the 81-cell board.
		int[] reds = Enumerable.Range(0, 81).Where(i => i == 60 || Color(i) == "Red").ToArray();
		Assert.Equal(reds, TapAndCollect(60, 5f));
	}

	[Fact]
	public void APowerPieceHitByABlastFiresToo()
	{
		KnownBoard(7, 20, 74);
		Play(7);
		int[] column = { 2, 11, 20, 29, 38, 47, 56, 65, 74 };
		int[] bombRings = { 1, 3, 9, 10, 12, 13, 18, 19, 21, 22, 27, 28, 30, 31 };
		// bombRings is the bomb's set from ABombHitsTwoRingsRoundItsCell less 2, 11, 20, 29 and
		// 38, which the column already holds. The union is therefore both shapes with each cell
		// once, sorted to match TapAndCollect's ascending list.
		Assert.Equal(column.Union(bombRings).OrderBy(i => i), TapAndCollect(74, 4f));
	}
}
