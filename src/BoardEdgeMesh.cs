/*
 * Extrudes a strip along each board edge loop: every segment gets a column of cross-section
 * vertices pushed along its left normal, and neighbouring columns are joined into quads. U grows
 * by uMultiplier per segment and carries over between loops, while V and colour come from each
 * cross-section vertex.
 */
using UnityEngine;

public class BoardEdgeMesh : BoardEdgeRenderer
{
    public float uMultiplier;
    public CrossSectionVertex[] crossSectionVertices;
    public EdgeSizeMultiplier[] edgeSizeMultipliers;

    [System.Serializable]
    public class CrossSectionVertex
    {
        public float textureCoord;
        public Color color;
        public float distance;
    }

    [System.Serializable]
    public class EdgeSizeMultiplier
    {
        // if the edge has fewer or equal than this number of segments
        public int maxNumberOfSegments;

        // use this multiplier
        public float multiplier;
    }

    protected override void CalculateMesh(MeshBuilder meshBuilder, BoardEdges edges)
    {
        var u = 0f;
        foreach (var boardEdge in edges.GetEdges())
        {
            var startIndex = meshBuilder.vertices.Count;
            // Counting enumerates the segments once more, before the build pass.
            var count = boardEdge.IterateEdges(GameBoard.Instance.CellRadius).Count();

            var edgeMultiplier = 1f;
            // The first entry with count <= maxNumberOfSegments wins, so entries should ascend.
            // For example, {4: 0.5, 8: 0.8} gives 0.5 for 3 segments, 0.8 for 6 and 1 for 10.
            for (int i = 0; i < edgeSizeMultipliers.Length; ++i)
            {
                if (count <= edgeSizeMultipliers[i].maxNumberOfSegments)
                {
                    edgeMultiplier = edgeSizeMultipliers[i].multiplier;
                    break;
                }
            }

            foreach (var edge in boardEdge.IterateEdges(GameBoard.Instance.CellRadius))
            {
                for (int i = 0; i < crossSectionVertices.Length; ++i)
                {
                    meshBuilder.vertices.Add(edge.leftVertex + edge.leftNormal * crossSectionVertices[i].distance * edgeMultiplier);
                    meshBuilder.uvs.Add(new Vector2(u, crossSectionVertices[i].textureCoord));
                    meshBuilder.colors.Add(crossSectionVertices[i].color);
                }
                u += uMultiplier;
            }

            // add ending edge
            for (int i = 0; i < crossSectionVertices.Length; ++i)
            {
                // Repeats the first column with the final u, closing the loop without the texture
                // jumping back to its starting u.
                meshBuilder.vertices.Add(meshBuilder.vertices[startIndex + i]);
                meshBuilder.uvs.Add(new Vector2(u, crossSectionVertices[i].textureCoord));
                meshBuilder.colors.Add(meshBuilder.colors[startIndex + i]);
            }

            // Each band joins column ic to column ic+1, and the closing column makes the last
            // segment wrap. Three cross-section vertices give two bands, so four triangles per
            // segment.
            for (int ic = 0; ic < count; ++ic)
            {
                for (int iv = 0; iv < crossSectionVertices.Length - 1; ++iv)
                {
                    var index0 = startIndex + ic * crossSectionVertices.Length + iv; // left mid
                    var index1 = index0 + 1; // right mid
                    var index2 = index0 + crossSectionVertices.Length; // left outer
                    var index3 = index0 + crossSectionVertices.Length + 1; // right outer

                    meshBuilder.triangles.Add(index0);
                    meshBuilder.triangles.Add(index1);
                    meshBuilder.triangles.Add(index3);

                    meshBuilder.triangles.Add(index0);
                    meshBuilder.triangles.Add(index3);
                    meshBuilder.triangles.Add(index2);
                }
            }
        }
    }
}
