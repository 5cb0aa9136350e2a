/// <summary>
/// A cell's place on the hex grid: x is the column (left to right), y the row (top to bottom).
/// </summary>
public struct Coord {
	public int x;
	public int y;

	public Coord(int x, int y) {
		this.x = x;
		this.y = y;
	}
}
