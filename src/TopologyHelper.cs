/*
 * Collects a set of board hexes and answers queries over them. Cells enter through AddCircle,
 * AddCell and the board helpers. Every one of those routes goes through AddCell, which skips null
 * and disabled hexes and any the constructor's predicate rejects. Query methods copy the set into
 * a list, sort it with a comparison and take the first entry, so the set itself is never
 * reordered.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TopologyHelper
{
	public TopologyHelper() {}
	public TopologyHelper(Func<Hex, bool> addPredicate) { this.addPredicate = addPredicate; }

	
	/// <summary>
	/// Grows outward ring by ring: each pass adds the not-yet-held neighbours of the hexes queued
	/// last pass. Radius 0 adds only the center, and radius 2 reaches two steps out. Neighbours are
	/// queued for the next ring even when AddCell rejects them, so growth carries on past disabled
	/// or filtered hexes.
	/// </summary>
	public void AddCircle(Hex center, int radius)
	{
		var lastAdd = new List<Hex>();
		lastAdd.Add(center);
		AddCell(center);
		
		while (radius > 0)
		{
			// The queue is copied because lastAdd is cleared and refilled while this pass walks
			// it.
			var backup = new List<Hex>(lastAdd);
			lastAdd.Clear();
			
			foreach (var neighbour in backup)
			foreach (var cell in neighbour.GetNeighboors())
			{
				if (cell == null)
					continue;
				
				if (cells.Contains(cell))
					continue;
				
				lastAdd.Add(cell);
				AddCell(cell);
			}
			
			radius--;
		}
	}

	public void AddCell(Hex cell)
	{
		if (cell == null)
			return;
		
		if (cell.Disabled)
			return;
		
		if (addPredicate != null && !addPredicate(cell))
			return;
		
		cells.Add(cell);
	}

	public void RemoveCell(Hex cell)
	{
		if (cell == null)
			return;
		
		if (cell.Disabled)
			return;
		
		cells.Remove(cell);
	}

	public void Clear()
	{
		cells.Clear();
	}

	public List<Hex> GetSortedHexs(Comparison<Hex> sortFunction)
	{
		var list = new List<Hex>(cells);
		list.Sort(sortFunction);
		return list;
	}

	/// <summary>
	/// Hexes whose x values tie within Mathf.Approximately fall back to the one whose y is nearest
	/// yPosition. An empty set returns null.
	/// </summary>
	public Hex GetLeftMostHex(float yPosition)
	{
		List<Hex> sortedList = GetSortedHexs(
			(Hex a, Hex b) =>
			{
					// if the x pos are not equal, we want to return the left most hex
					// if the x pos are equal, we want to return the closes one to the target y pos instead
					Vector3 aLocalPos = a.LocalPosition;
					Vector3 bLocalPos = b.LocalPosition;
					if (Mathf.Approximately(aLocalPos.x, bLocalPos.x))
					{
						float aDistToPos = Mathf.Abs(yPosition - aLocalPos.y);
						float bDistToPos = Mathf.Abs(yPosition - bLocalPos.y);

						return aDistToPos.CompareTo(bDistToPos);
					}

					return aLocalPos.x.CompareTo(bLocalPos.x);
			}
		);

		if (sortedList.Count > 0)
			return sortedList[0];

		return null;
	}

	public Hex GetRightMostHex(float yPosition)
	{
		List<Hex> sortedList = GetSortedHexs(
			(Hex a, Hex b) =>
			{
				// if the x pos are not equal, we want to return the right most hex
				// if the x pos are equal, we want to return the closes one to the target y pos instead
				Vector3 aLocalPos = a.LocalPosition;
				Vector3 bLocalPos = b.LocalPosition;
				if (Mathf.Approximately(aLocalPos.x, bLocalPos.x))
				{
					float aDistToPos = Mathf.Abs(yPosition - aLocalPos.y);
					float bDistToPos = Mathf.Abs(yPosition - bLocalPos.y);

					return aDistToPos.CompareTo(bDistToPos);
				}

				// The operands are swapped so that larger x sorts first.
				return bLocalPos.x.CompareTo(aLocalPos.x);
			}
		);

		if (sortedList.Count > 0)
			return sortedList[0];

		return null;
	}

	/// <summary>
	/// The lowest local y sorts first, with no tie-break.
	/// </summary>
	public Hex GetBottomMostHex()
	{
		List<Hex> sortedList = GetSortedHexs(
				(Hex a, Hex b) =>
				{
					Vector2 aLocalPos = a.LocalPosition;
					return aLocalPos.y.CompareTo(b.LocalPosition.y);
				}
		);

		if (sortedList.Count > 0)
			return sortedList[0];

		return null;
	}

	/// <summary>
	/// Yields straight from the set, so adding or removing cells during enumeration throws.
	/// </summary>
	public IEnumerable<Hex> Cells
	{
		get
		{
			foreach (var cell in cells)
				yield return cell;
		}
	}
	/// <summary>
	/// Sorting by squared distance gives the same order as true distance without a square root.
	/// origin must not be null.
	/// </summary>
	public List<Hex> GetCellsSortedByDistance(Hex origin)
	{
		Vector2 originPosition = origin.LocalPosition;
		return GetSortedHexs(
				(Hex a, Hex b) =>
				{
					float distSqrToOriginA = Vector2.SqrMagnitude(a.LocalPosition - originPosition);
					float distSqrToOriginB = Vector2.SqrMagnitude(b.LocalPosition - originPosition);
					return distSqrToOriginA.CompareTo(distSqrToOriginB);
				}
		);
	}

	public void AddCellsFromBoard(GameBoard board)
	{
		foreach (var cell in board.ActiveCells)
			AddCell(cell);
	}

	/// <summary>
	/// The extra predicate runs first, and AddCell still applies the constructor's predicate after
	/// it.
	/// </summary>
	public void AddCellsFromBoard(GameBoard board, Func<Hex, bool> predicate) {
		foreach (var cell in board.ActiveCells)
		{
			if (predicate(cell))
			{

				AddCell(cell);
			}
		}
	}
	
	public void AddCellsFromBoardWithType<T>(GameBoard board)
	{
		foreach (var cell in board.ActiveCellsWithPieceType<T>())
			AddCell(cell);
	}

	public void AddNeighborCells(Hex cell)
	{
		foreach (var neighbor in cell.GetNeighboors())
			AddCell(neighbor);
	}

	public void AddNeighborCellsOfCellsWithType<T>(GameBoard board)
	{
		foreach (var cell in board.ActiveCellsWithPieceType<T>())
		foreach (var neighbor in cell.GetNeighboors())
			AddCell(neighbor);
	}

	/// <summary>
	/// Picks an index in [0, Count) and walks the set to it. With an empty set Range returns 0, the
	/// loop yields nothing and null comes back.
	/// </summary>
	public Hex GetRandomCell()
	{
		var randIdx = UnityEngine.Random.Range(0, cells.Count);
		int counter = 0;
		foreach (var cell in cells)
		{
			if (counter++ == randIdx)
				return cell;
		}

		return null;
	}

	/// <summary>
	/// Being a HashSet, adding the same hex twice keeps one copy.
	/// </summary>
	private readonly HashSet<Hex> cells = new HashSet<Hex>();

	private Func<Hex, bool> addPredicate;
}
