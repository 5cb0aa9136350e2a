/*
 * Builds a mesh of hexagons covering the two rings of cells just outside the board's islands, each
 * hexagon being a fan of six triangles around its centre. The first ring holds every neighbour of
 * an edge cell that belongs to no island, including coordinates off the grid. The second ring adds
 * every neighbour of the first that belongs to no island.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardMaskRenderer : BoardEdgeRenderer {
    protected override void CalculateMesh(MeshBuilder meshBuilder, BoardEdges edges) {
        HashSet<Coord> basesDone = new HashSet<Coord>();

        foreach(BoardEdges.IBoardEdge edge in board.Edges.GetEdges()) {
			foreach(Hex hex in edge.Cells()) {
                for(int i = 0; i < 6; ++i) {
                    Direction dir = (Direction) i;
                    Hex neighboor = hex.GetNeighboor(dir, includeDisabled:true);
                    Coord coord;
                    if(neighboor == null) {
                        // Off-grid neighbours have no Hex, so their coordinate is computed without
                        // grid bounds.
                        coord = HexGridUtils.GetNeighboorNoConstraint(GameBoard.MAX_X, GameBoard.MAX_Y, hex.Index, dir);
                    } else {
                        // Neighbours inside an island are never masked.
                        if(edges.IsCellPartOfAnIsland(neighboor))
                            continue;
                        coord = neighboor.Coord;
                    }

                    basesDone.Add(coord);
                }
            }
        }

        // Iterates a copy because the set grows inside this loop, and the set drops coordinates
        // already present.
        List<Coord> basesDoneList = new List<Coord>(basesDone);
        foreach(Coord baseCoord in basesDoneList) {
            for(int i = 0; i < 6; ++i) {
                Direction dir = (Direction) i;
                Coord coord = HexGridUtils.GetNeighboorCoord(baseCoord, dir);
                if(!edges.IsCoordPartOfAnIsland(coord)) {
                    basesDone.Add(coord);
                }
            }
        }

        foreach(Coord coord in basesDone) {
            CreateCellMesh(coord, meshBuilder);
        }

    }

    private void CreateCellMesh(Coord coord, MeshBuilder meshBuilder) {
        Vector2 center = HexGridUtils.GetGridPosition(GameBoard.Instance.CellRadius, GameBoard.MAX_X, GameBoard.MAX_Y, coord, true);
        // Positions are made relative to the centre of the board's cell bounds.
        center -= board.CellBounds.Center;

        Vector2[] vertexPositions = new Vector2[6];
        for(int i = 0; i < 6; ++i) {
            vertexPositions[i] = HexGridUtils.GetVertexPosition(center, (Direction) i, false, GameBoard.Instance.CellRadius);
        }

        // Each hexagon adds seven vertices (the centre, then six corners) and six triangles; the
        // last triangle wraps from corner 6 back to corner 1, so a start index of 0 gives (0, 6,
        // 1).
        int vertexStartIndex = meshBuilder.vertices.Count;
        meshBuilder.vertices.Add(center);
        meshBuilder.colors.Add(Color.white);
        meshBuilder.uvs.Add(Vector2.zero);
        for(int i = 0; i < 6; ++i) {
            meshBuilder.vertices.Add(vertexPositions[i]);
            meshBuilder.colors.Add(Color.white);
            meshBuilder.uvs.Add(Vector2.zero);

            meshBuilder.triangles.Add(vertexStartIndex);
            meshBuilder.triangles.Add(vertexStartIndex + 1 + i);
            meshBuilder.triangles.Add(i == 5 ? vertexStartIndex + 1 : (vertexStartIndex + 2 + i));
        }
    }
}
