/*
 * Builds a six-triangle fan mesh for every active board cell, textured from one of three hexagon
 * tiles laid side by side in the atlas so that neighbouring cells vary. CalculateMesh fills the UV
 * table that CreateCellMesh then reads.
 */
using UnityEngine;

public class BoardBackgroundRenderer : BoardEdgeRenderer
{

    Vector2[,] textureCoords = new Vector2[3, 7];
    public float textureDiameter = 90.0f;

    protected override void CalculateMesh(MeshBuilder meshBuilder, BoardEdges edges)
    {
        // Atlas pixels: tile centres sit at x 59, 177 and 295, with y 53.
        var textureSize = new Vector2(354.0f, 106.0f);
        var firstCenter = new Vector2(59.0f, 53.0f);
        var oddRowDisplacement = new Vector2(118.0f, 0.0f);
        var textureRadius = textureDiameter / 2.0f;
        for (int j = 0; j < 3; ++j)
        {
            textureCoords[j, 0] = new Vector2(firstCenter.x / textureSize.x, firstCenter.y / textureSize.y);
            for (int i = 0; i < 6; ++i)
            {
                // Corner angles start at -30 degrees and step by 60 degrees, measured clockwise
                // from +y since sin gives x.
                var r = (i * 60 - 30) * Mathf.Deg2Rad;
                var offset = firstCenter + new Vector2(Mathf.Sin(r), Mathf.Cos(r)) * textureRadius;
                textureCoords[j, 1 + i] = new Vector2(offset.x / textureSize.x, offset.y / textureSize.y);
            }
            firstCenter += oddRowDisplacement;
        }

        foreach (var cell in board.ActiveCells)
        {
            CreateCellMesh(cell, meshBuilder);
        }
    }

    void CreateCellMesh(Hex cell, MeshBuilder meshBuilder)
    {
        // Odd columns shift the pattern by two: coord (0,2) gives tile 2, while (1,2) gives tile
        // 1.
        var textureIndex = (cell.Coord.y + (cell.Coord.x % 2) * 2 ) % 3;
        var center = cell.LocalPosition;
        var verts = new Vector2[6];
        for (int i = 0; i < 6; ++i)
        {
            verts[i] = cell.GetInterpolatedVertex((Direction)i);
        }

        int firstIndex = meshBuilder.vertices.Count;
        meshBuilder.vertices.Add(center);
        meshBuilder.colors.Add(Color.white);
        meshBuilder.uvs.Add(textureCoords[textureIndex, 0]);

        for (int i = 0; i < 6; ++i)
        {
            meshBuilder.vertices.Add(verts[i]);
            meshBuilder.colors.Add(Color.white);
            meshBuilder.uvs.Add(textureCoords[textureIndex, 1 + i]);
            meshBuilder.triangles.Add(firstIndex);
            meshBuilder.triangles.Add(firstIndex + i + 1);
            // When i is 5 the triangle wraps back to corner one, closing the fan.
            meshBuilder.triangles.Add(i == 5 ? firstIndex + 1 : firstIndex + i + 2);
        }
    }
}
