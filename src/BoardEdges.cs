/*
 * Groups the enabled cells of a board into islands of connected cells. For each island it traces
 * closed loops of boundary sides, where a side is a cell paired with a direction whose neighbour
 * is missing or disabled. CalculateEdges flood-fills the islands, then lets each island add loops
 * until every boundary side belongs to one. An island whose boundary falls into separate pieces,
 * such as one with holes, therefore gets several loops. Each loop turns its sides into vertices
 * and normals for a given cell radius. GetEdges yields nothing before CalculateEdges has run, and
 * the membership queries need it to have run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// BoardEdges identifies all cells that are part of boundary cells - that is cells that
/// either are on the edge of the grid or have adjacent disabled cells. The BoardEdgeRenderer
/// uses this to render an outline around the board, but can be used for other things too, of
/// course.
/// </summary>
public class BoardEdges {
    public interface IBoardEdge {
        IEnumerable<EdgeInfo> IterateEdges(float radius);
		Vector2 GetCartesianPosition(float radius, float cellPosition, out Vector2 normal);
		IEnumerable<Hex> Cells();
    }

    private class Island {
        public HashSet<Hex> cells = new HashSet<Hex>();
        public List<BoardEdge> edges = new List<BoardEdge>();

        /// <summary>
        /// Scans every cell and direction for a boundary side that no loop holds yet; direction is
        /// set to Up only to fill the out parameter when none is left.
        /// </summary>
        private Hex FindUnoccupiedEdgeCell(out Direction direction) {
            foreach(Hex cell in cells) {
                for(int i = 0; i < cell.Neighboors.Length; ++i) {
                    if(cell.Neighboors[i] == null || cell.Neighboors[i].Disabled) {
                        direction = (Direction) i;

                        if(!IsCellAndDirectionUsed(cell, direction)) {
                            return cell;
                        }
                    }
                }
            }

            direction = Direction.Up;
            return null;
        }

        private bool IsCellAndDirectionUsed(Hex cell, Direction dir) {
            for(int i = 0; i < edges.Count; ++i) {
                if(edges[i].DoesCellAndDirectionExist(cell, dir)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each call traces one new loop from an unused boundary side, and CalculateEdges keeps
        /// calling it until it returns false.
        /// </summary>
        public bool TryAddEdge() {
            Direction dir;
            Hex edgeCell = FindUnoccupiedEdgeCell(out dir);
            if(edgeCell == null) {
                return false;
            }

            BoardEdge edge = new BoardEdge();
            edge.CalculateFromEdgeCell(edgeCell, dir);

            edges.Add(edge);
            return true;
        }
    }

    private class BoardEdge : IBoardEdge {
        public List<CellEdge> cellEdges = new List<CellEdge>();

		public IEnumerable<Hex> Cells() {
			foreach(CellEdge cell in cellEdges)
				yield return cell.cell;
		}

        /// <summary>
        /// Walks the boundary one side at a time. After recording (cell, dir) it turns one
        /// direction step. If the neighbour that way is missing or disabled, that side of the same
        /// cell is recorded next. Otherwise the walk steps into the neighbour and uses the
        /// direction one step past the way back to the old cell. A lone cell records its six sides,
        /// comes back to the start and stops.
        /// </summary>
        public void CalculateFromEdgeCell(Hex cell, Direction dir) {
            cellEdges.Clear();

            Hex initialCell = cell;
            Direction initialDirection = dir;

            // The walk normally ends when the next side to record is the starting one; 10000 only
            // caps the iterations.
            for(int i = 0; i < 10000; ++i) {
                cellEdges.Add(new CellEdge {
                    cell = cell,
                    direction = dir
                });

                dir = dir.Shift(+1);
                Hex next = cell.GetNeighboorFromDirection(dir);

                if(next != null && !next.Disabled) {
                    dir = next.GetDirectionFromNeighboor(cell);
                    dir = dir.Shift(+1);
                    cell = next;
                }

                if(cell == initialCell && dir == initialDirection) {
                    break;
                }
            }

        }

		/// <summary>
		/// cellPosition counts sides along the loop and wraps in both directions: with 6 sides,
		/// -1.25 becomes 4.75, which is side 4 at 75% of the way from its left vertex to its right
		/// one, and both position and normal are interpolated there.
		/// </summary>
		public Vector2 GetCartesianPosition(float radius, float cellPosition, out Vector2 normal) {
			while(cellPosition < 0)
				cellPosition += cellEdges.Count;
			cellPosition %= cellEdges.Count;

			int index = Mathf.FloorToInt(cellPosition);
			float lerp = cellPosition - index;

			EdgeInfo info = GetEdge(index, radius);

			normal = Vector2.Lerp(info.leftNormal, info.rightNormal, lerp).normalized;
			return Vector2.Lerp(info.leftVertex, info.rightVertex, lerp);
		}

        public bool DoesCellAndDirectionExist(Hex cell, Direction dir) {
            for(int i = 0; i < cellEdges.Count; ++i) {
                if(cellEdges[i].cell == cell) {
                    if(cellEdges[i] .direction == dir) {
                        return true;
                    }
                }
            }

            return false;
        }

        public IEnumerable<EdgeInfo> IterateEdges(float radius) {
            for(int i = 0; i < cellEdges.Count; ++i) {
                yield return GetEdge(i, radius);
            }
        }

        private EdgeInfo GetEdge(int i, float radius) {
			// Neighbouring sides wrap around the ends of the list, so the first and last sides
			// count as adjacent.
			CellEdge previous = cellEdges[i == 0 ? cellEdges.Count - 1 : i-1];
			CellEdge current = cellEdges[i];
			CellEdge next = cellEdges[i == cellEdges.Count - 1 ? 0 : i + 1];

			// Each vertex normal is the normalised sum of the two side normals meeting there, so
			// consecutive sides get the same normal at their shared corner.
			Vector3 leftNormal = previous.Normal + current.Normal;
			leftNormal.Normalize();

			Vector3 rightNormal = next.Normal + current.Normal;
			rightNormal.Normalize();

			return new EdgeInfo() {
				leftVertex = current.GetVertex(radius, false),
				leftNormal = leftNormal,
				rightVertex = current.GetVertex(radius, true),
				rightNormal = rightNormal,
				center = current.cell.LocalPosition,
				cell = current.cell
			};
        }
    }

    private struct CellEdge {
        public Hex cell;
        public Direction direction;

        public Vector2 Normal {
            get {
                // Direction 0 points along +y and each step adds 60 degrees, so direction 1 gives
                // about (0.87, 0.5).
                float angle = (int) direction * 60 * Mathf.Deg2Rad;
                return new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
            }
        }

        public Vector2 GetVertex(float radius, bool right) {
            // Corners sit 30 degrees either side of the side's normal, at half of radius from the
            // cell's local position.
            float angle = ((int) direction * 60 + (right ? 30 : -30)) * Mathf.Deg2Rad;

            return cell.LocalPosition + new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * radius * 0.5f;
        }
    }

    /// <summary>
    /// Keyed by the flood-fill id from FindIslandIds; null until CalculateEdges runs.
    /// </summary>
    private Dictionary<int, Island> islands;

    public struct EdgeInfo {
        public Vector2 leftVertex;
        public Vector2 leftNormal;
        public Vector2 rightVertex;
        public Vector2 rightNormal;
        public Vector2 center;
        public Hex cell;
    }

    public void CalculateEdges(GameBoard board) {
        Dictionary<Hex, int> islandIds = FindIslandIds(board);

        islands = new Dictionary<int, Island>();
        foreach(KeyValuePair<Hex, int> pair in islandIds) {
            Island island;
            if(!islands.TryGetValue(pair.Value, out island)) {
                island = new Island();
                islands.Add(pair.Value, island);
            }

            island.cells.Add(pair.Key);
        }

        foreach(KeyValuePair<int, Island> island in islands) {
            while(island.Value.TryAddEdge()) {
            }
        }
    }

    public IEnumerable<IBoardEdge> GetEdges() {
        if(islands == null)
            yield break;
        foreach(KeyValuePair<int, Island> island in islands) {
            foreach(BoardEdge edge in island.Value.edges) {
                yield return edge;
            }
        }
    }

    public bool IsCellPartOfAnIsland(Hex cell) {
        foreach(KeyValuePair<int, Island> island in islands) {
            if(island.Value.cells.Contains(cell)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Compares x and y against every cell of every island in a linear scan.
    /// </summary>
    public bool IsCoordPartOfAnIsland(Coord coord) {
        foreach(KeyValuePair<int, Island> island in islands) {
            foreach(Hex cell in island.Value.cells) {
                Coord c = cell.Coord;
                if(c.x == coord.x && c.y == coord.y) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The id grows by one for every active cell visited, including cells already labelled, so
    /// island ids are distinct but not consecutive.
    /// </summary>
    private Dictionary<Hex, int> FindIslandIds(GameBoard board) {
        int islandIndex = 0;
        Dictionary<Hex, int> islands = new Dictionary<Hex, int>();
        foreach(Hex cell in board.ActiveCells) {
            islandIndex++;
            AddIsland(cell, islands, islandIndex);
        }

        return islands;
    }

    /// <summary>
    /// A recursive flood fill that stops at disabled and already-labelled cells, so every enabled
    /// cell connected to the start gets the same id.
    /// </summary>
    private void AddIsland(Hex hex, Dictionary<Hex, int> islands, int islandIndex) {
        if(hex.Disabled) return;
        if(islands.ContainsKey(hex)) return;

        islands.Add(hex, islandIndex);
        foreach(Hex neighboor in hex.GetNeighboors()) {
            AddIsland(neighboor, islands, islandIndex);
        }
    }
	
}
