/*
 * Base class for board edge meshes. After board initialization, and every frame while update is
 * set, it clears a reused MeshBuilder, lets the subclass fill it, and copies it into one reused
 * Mesh on meshFilter.
 */
using UnityEngine;

public abstract class BoardEdgeRenderer : MonoBehaviour
{
    public GameBoard board;
    public MeshFilter meshFilter;

    protected abstract void CalculateMesh(MeshBuilder meshBuilder, BoardEdges edges);

    public bool update;

    MeshBuilder meshBuilder;
    Mesh mesh;

    void Awake()
    {
        board.OnBoardInitialized += BoardInitialized;
        meshBuilder = new MeshBuilder();
        mesh = new Mesh();
    }

    void BoardInitialized()
    {
        CreateMesh();
    }

    void CreateMesh()
    {
        meshBuilder.Clear();
        CalculateMesh(meshBuilder, board.Edges);
        mesh.Clear();
        meshBuilder.ApplyToMesh(mesh);
        meshFilter.sharedMesh = mesh;
    }

    void Update()
    {
        if (!update)
        {
            return;
        }

        // Per-frame rebuilds wait until the board has edges.
        if (board.Edges == null)
        {
            return;
        }
        CreateMesh();
    }
}
