using System.Linq;
using Xunit;

public class ComboTests : PowerTest
{
	[Theory]
	// bomb+bomb: three rings
	[InlineData(5, new[] { 10, 11 }, new[] { 0, 1, 2, 3, 4, 9, 10, 11, 12, 13, 18, 19, 20, 21, 22, 27, 28, 29, 30, 31, 36, 37, 38 })]
	// bomb+rocket: a lane three cells wide along the rocket's line (up-left)
	[InlineData(5, new[] { 15, 16 }, new[] { 2, 3, 4, 5, 6, 7, 13, 14, 15, 16, 17, 24, 25, 26, 35 })]
	// rocket+rocket: the three lines through the cell
	[InlineData(5, new[] { 66, 67 }, new[] { 3, 12, 21, 30, 39, 48, 52, 53, 54, 55, 57, 59, 60, 65, 66, 67, 73, 74, 75, 76, 77 })]
	// three led by a bomb: three lanes three cells wide
	[InlineData(8, new[] { 19, 20, 28 }, new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 18, 19, 20, 21, 22, 27, 28, 29, 30, 31, 32, 36, 37, 38, 39, 40, 41, 42, 43, 45, 46, 47, 49, 50, 51, 52, 53, 54, 55, 56, 60, 61, 62, 63, 64, 65, 71, 72, 73, 74 })]
	// three rockets: the three lines and two rings
	[InlineData(8, new[] { 60, 61, 69 }, new[] { 6, 15, 24, 27, 28, 33, 38, 39, 41, 42, 43, 49, 50, 51, 52, 53, 58, 59, 60, 61, 62, 66, 67, 68, 69, 70, 71, 73, 74, 78 })]
	public void TappingTouchingPowerPiecesFiresTheirCombo(int level, int[] powers, int[] hit)
	{
		KnownBoard(level, powers);
		Play(level);
		Assert.Equal(hit, TapAndCollect(powers[0], 6f));
		Assert.Equal(19, Session.MovesLeft);
	}

	[Fact]
	public void TwoQueensHitTheWholeBoard()
	{
		KnownBoard(6, 10, 11);
		Play(6);
		Assert.Equal(Enumerable.Range(0, 81), TapAndCollect(10, 8f));
	}

	[Fact]
	public void AQueenAndABombTurnTheQueensColourIntoBombsThatExplode()
	{
		Level data = KnownBoard(6, 15, 16);
		data.cells[15].piece.json = "{\"c\": \"Yellow\"}";
		data.cells[60].piece.id = new PieceId("Normal", "Yellow");
		data.cells[74].piece.id = new PieceId("Normal", "Yellow");
		Play(6);
		int[] rings = { 4, 5, 6, 7, 8, 13, 14, 15, 16, 17, 22, 23, 24, 25, 26, 33, 34, 35, 41, 42, 43, 49, 50, 51, 52, 53, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 78 };
		Assert.Equal(rings, TapAndCollect(15, 10f));
	}

	[Fact]
	public void AQueenAndARocketTurnTheirCellsIntoRocketsOfTheirLines()
	{
		KnownBoard(6, 66, 67);
		Play(6);
		// Both fire up and down: the queen's cell takes her direction (up), the rocket's its own.
		int[] columns = { 3, 4, 12, 13, 21, 22, 30, 31, 39, 40, 48, 49, 57, 58, 66, 67, 75, 76 };
		Assert.Equal(columns, TapAndCollect(66, 10f));
	}
}
