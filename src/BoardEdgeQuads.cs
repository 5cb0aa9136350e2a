/*
 * Scatters textured quads along each board edge loop: for every Quad setting, it places one quad
 * every density units, facing the edge normal. Size and rotation are jittered from a fixed table
 * of random pairs.
 */
using UnityEngine;

public class BoardEdgeQuads : BoardEdgeRenderer
{
    [System.Serializable]
    public class Quad
    {
        public Rect textureCoords;
        public Color color;
        public Vector2 pivotLocation;

        public float size;
        public float randomSize;

        public float offset;
        public float randomRotation;

        public float density;
        public float densityRandom;

        public int minNumOfEdges;

        public void CreateMesh(MeshBuilder meshBuilder, Vector2 position, Vector2 normal, Vector2 randomValues)
        {
            // The pivot shift is applied in the quad's own space; the quad is then scaled, rotated
            // so its up faces the normal (atan2 minus 90 degrees) and moved to position. A random
            // x of 0.5 adds no extra rotation.
            var matrix = Matrix4x4.TRS(
                    position,
                    Quaternion.Euler(0, 0, Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg - 90 + Mathf.Lerp(-randomRotation, randomRotation, randomValues.x)),
                    Vector3.one * (size + Mathf.Lerp(-randomSize, randomSize, randomValues.y))) * Matrix4x4.TRS(pivotLocation, Quaternion.identity, Vector3.one);
            meshBuilder.AddQuad(ref matrix, Vector2.one, textureCoords, color);
        }
    }

    public float uMultiplier;
    public Quad[] quads;

    /// <summary>
    /// The 100 pairs are made once and reused, and randomIndex restarts each build, so every
    /// rebuild draws the same jitter sequence.
    /// </summary>
    Vector2[] randomValues;

    protected override void CalculateMesh(MeshBuilder meshBuilder, BoardEdges edges)
    {
        if (randomValues == null)
        {
            randomValues = new Vector2[100];
            for (int i = 0; i < randomValues.Length; ++i)
            {
                randomValues[i] = new Vector2(Random.value, Random.value);
            }
        }

        var randomIndex = 0;

        foreach (var boardEdge in edges.GetEdges())
        {
            var count = boardEdge.IterateEdges(board.CellRadius).Count();
            
            for (var j = 0; j < quads.Length; ++j)
            {
                var q = quads[j];

                if (count < q.minNumOfEdges)
                {
                    continue;
                }

                var offset = 0f;
                // Also keeps the loop below from stepping by zero forever.
                if (q.density < 0.01f)
                {
                    continue;
                }

                // With count 6 and density 2, offsets 0, 2 and 4 give three quads, each shifted by
                // q.offset.
                while (offset < count)
                {
                    Vector2 normal;
                    var position = boardEdge.GetCartesianPosition(board.CellRadius, q.offset + offset, out normal);

                    q.CreateMesh(meshBuilder, position, normal, randomValues[randomIndex % randomValues.Length]);
                    ++randomIndex;
                    offset += q.density;
                }
            }
        }
    }
}
