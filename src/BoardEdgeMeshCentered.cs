/*
 * Draws board edge strips in layers, giving each segment a strip pushed outward from its cell
 * centre through the segment's two corners. UVs come from each vertex's offset from the cell
 * centre, so all segments of a cell sample one texture patch. Layers marked randomRotation turn
 * that patch per cell in 60 degree steps, and layers are emitted in array order.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardEdgeMeshCentered : BoardEdgeRenderer
{
    public Layer[] layers;
    
    /// <summary>
    /// A value above zero gives the same rotations on every rebuild; otherwise a new seed comes
    /// from Unity's Random.
    /// </summary>
    public int seed;
    System.Random rnd;
    
    
    [System.Serializable]
    public class CrossSectionVertex
    {
        public Color color;
        public float distance;
    }

    [System.Serializable]
    public class Layer
    {
        public CrossSectionVertex[] crossSectionVertices;
        public Vector2 textureCenter;
        public Vector2 textureSize;
        public Vector2 offset;
        public float worldToTextureScale = 0.008f;
        public bool randomRotation;
    }

    protected override void CalculateMesh(MeshBuilder meshBuilder, BoardEdges edges)
    {
        // Recreated per build so that a fixed seed replays the same sequence.
        rnd = new System.Random (seed > 0 ? seed : Random.Range (0, 1000000));
        for (int i = 0; i < layers.Length; ++i)
        {
            CreateLayer(layers[i], meshBuilder, edges);
        }        
    }

    /// <summary>
    /// The angle is taken in radians, as Mathf.Sin and Mathf.Cos expect.
    /// </summary>
    static Vector2 Rotate(Vector2 v, float radians)
    {
        // Rotates counter-clockwise: (1,0) turned by pi/2 becomes (0,1).
        var sin = Mathf.Sin(radians);
        var cos = Mathf.Cos(radians);

        var tx = v.x;
        var ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }

    void CreateLayer(Layer layer, MeshBuilder meshBuilder, BoardEdges edges)
    {
        // Kept per layer, so every segment of a cell shares one rotation while each layer picks
        // its own.
        Dictionary<Hex,float> cellRotations = new Dictionary<Hex, float> ();

        foreach (var boardEdge in edges.GetEdges())
        {
            foreach (var edge in boardEdge.IterateEdges(GameBoard.Instance.CellRadius))
            {
                float rotation = 0;

                if (layer.randomRotation) 
                {
    					// A cell seen again reuses its stored rotation.
    					if (!cellRotations.TryGetValue (edge.cell, out rotation)) {
    						// Next(0, 6) yields 0 to 5, giving 0 to 300 degrees.
    						rotation = rnd.Next (0, 6)*60f*Mathf.Deg2Rad;
    						cellRotations.Add (edge.cell, rotation);
    					}
                }

                int leftIndex = meshBuilder.vertices.Count;
                for (int i = 0; i < layer.crossSectionVertices.Length; ++i)
                {
                    // compute left
                    var left = edge.leftVertex - edge.center;
                    // Pushes the corner along the ray from the cell centre by the cross-section
                    // distance. Rows alternate left then right, so row i starts at leftIndex + 2i.
                    Vector2 leftVertex = edge.leftVertex + left.normalized * layer.crossSectionVertices[i].distance;
                    meshBuilder.vertices.Add(leftVertex);

                    // Example: a vertex 50 units right of centre, with no rotation or offset,
                    // textureSize (1,1) and scale 0.008, gives u = textureCenter.x + 0.4.
                    var vertemp = leftVertex - edge.center;
                    vertemp = Rotate(vertemp, rotation);
                    vertemp += Rotate(layer.offset, rotation);
                    vertemp.x *= layer.textureSize.x;
                    vertemp.y *= layer.textureSize.y;

                    var textureCoord = layer.textureCenter + vertemp * layer.worldToTextureScale;

                    meshBuilder.uvs.Add(textureCoord);
                    meshBuilder.colors.Add(layer.crossSectionVertices[i].color);

                    // compute right
                    var right = edge.rightVertex - edge.center;
                    Vector2 rightVertex = edge.rightVertex + right.normalized * layer.crossSectionVertices[i].distance;
                    meshBuilder.vertices.Add(rightVertex);

                    var vertemp2 = rightVertex - edge.center;
                    vertemp2 = Rotate(vertemp2, rotation);
                    vertemp2 += Rotate(layer.offset, rotation);
                    vertemp2.x *= layer.textureSize.x;
                    vertemp2.y *= layer.textureSize.y;

                    var textureCoord2 = layer.textureCenter + vertemp2 * layer.worldToTextureScale;
                    meshBuilder.uvs.Add(textureCoord2);
                    meshBuilder.colors.Add(layer.crossSectionVertices[i].color);
                }

                // Joins row i to row i+1 with triangles (L_i, R_i, R_i+1) and (L_i, R_i+1, L_i+1).
                for (int i = 0; i < layer.crossSectionVertices.Length - 1; ++i)
                {
                    var index0 = leftIndex + i * 2;
                    var index1 = index0 + 1;
                    var index2 = index0 + 2;
                    var index3 = index0 + 3;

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
