using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Geometry of the board's grid of flat-topped hexes. Cells are indexed row by row from the top
/// left (index = y * maxX + x). Columns are three quarters of a cell width apart, and each odd
/// column sits half a cell lower than the even ones, so Up and Down stay in the column.
/// </summary>
public static class HexGridUtils {
	// A flat-topped hex is √3/2 times as high as it is wide.
	public const float WIDTH_TO_HEIGHT = 0.8660254f;
	public const float HEIGHT_TO_WIDTH = 1.1547005f;

	/// <summary>
	/// Cell centres in index order; centered puts the middle of the grid on the origin.
	/// </summary>
	public static List<Vector2> GenerateHexagonGrid(float cellWidth, int maxX, int maxY, bool centered) {
		List<Vector2> grid = new List<Vector2>();
		for (int i = 0; i < maxX * maxY; i++) {
			grid.Add(GetGridPosition(cellWidth, maxX, maxY, GetCoordFromIndex(maxX, i), centered));
		}
		return grid;
	}

	/// <summary>
	/// Centre of the cell at coord; coords off the grid get the place the grid would give them.
	/// </summary>
	public static Vector2 GetGridPosition(float cellWidth, int maxX, int maxY, Coord coord, bool centered) {
		float cellHeight = cellWidth * WIDTH_TO_HEIGHT;
		Vector2 position = new Vector2(coord.x * cellWidth * 0.75f, -(coord.y + (coord.x & 1) * 0.5f) * cellHeight);
		if (centered) {
			// The grid runs from the first centre to the last column's and the lowest odd column's.
			position -= new Vector2((maxX - 1) * cellWidth * 0.375f, -(maxY - 0.5f) * cellHeight * 0.5f);
		}
		return position;
	}

	/// <summary>
	/// A corner of the cell around center: the left end of the side facing dir, or with right its
	/// right end (seen from the centre).
	/// </summary>
	public static Vector2 GetVertexPosition(Vector2 center, Direction dir, bool right, float cellWidth) {
		float angle = (dir.AngleDegrees() + (right ? 30f : -30f)) * Mathf.Deg2Rad;
		return center + new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * cellWidth * 0.5f;
	}

	public static Coord GetCoordFromIndex(int maxX, int index) {
		return new Coord(index % maxX, index / maxX);
	}

	public static int GetIndexFromCoord(int maxX, int x, int y) {
		return y * maxX + x;
	}

	/// <summary>
	/// The neighbour's coord, which may lie off the grid.
	/// </summary>
	public static Coord GetNeighboorCoord(Coord c, Direction dir) {
		// An odd column is half a cell lower, so its side neighbours are one row further down.
		int odd = c.x & 1;
		switch (dir) {
			case Direction.Up:
				return new Coord(c.x, c.y - 1);
			case Direction.Down:
				return new Coord(c.x, c.y + 1);
			case Direction.UpRight:
				return new Coord(c.x + 1, c.y - 1 + odd);
			case Direction.DownRight:
				return new Coord(c.x + 1, c.y + odd);
			case Direction.DownLeft:
				return new Coord(c.x - 1, c.y + odd);
			default:
				return new Coord(c.x - 1, c.y - 1 + odd);
		}
	}

	public static Coord GetNeighboorNoConstraint(int maxX, int maxY, int index, Direction dir) {
		return GetNeighboorCoord(GetCoordFromIndex(maxX, index), dir);
	}

	/// <summary>
	/// Index of the neighbour, or -1 when it lies off the grid.
	/// </summary>
	public static int GetNeighboor(int maxX, int maxY, int index, Direction dir) {
		Coord c = GetNeighboorNoConstraint(maxX, maxY, index, dir);
		if (c.x < 0 || c.y < 0 || c.x >= maxX || c.y >= maxY) {
			return -1;
		}
		return GetIndexFromCoord(maxX, c.x, c.y);
	}
}
