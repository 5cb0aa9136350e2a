/*
 * Supplies hexagon geometry for a UI widget: MakeCell appends a filled hexagon fan to a MeshData,
 * and MakeBorderMesh appends one side's border quad. The UVs place the interior inside 1 -
 * borderSize of the texture's half width and the border band outside it. EnsureMeshFilter finds or
 * builds a named child that renders with borderMaterial.
 */
using UnityEngine;


[ExecuteInEditMode]
public class BoardCellMesh : UIWidget
{
    public Material borderMaterial;
    public float borderSize = 0.2f;
    public float cellRadius = 100.0f;
    public Vector2 shadowOffset = new Vector2(0, -2);
    public Color shadowColor = Color.black;
    /// <summary>
    /// Backing value for SideBits, stored without checks.
    /// </summary>
    public int sb = 0;

    public int SideBits
    {
        get { return sb; }
        set
        {
            sb = value;
        }
    }

    public bool maskCell = true;
    public float shadowSizeFactor = 2;

    protected override Material GetMaterial()
    {
        return borderMaterial;
    }

    /// <summary>
    /// Reuses an existing child's MeshFilter or creates one with shadows off. Material, position
    /// and DontSave are reapplied on both paths, so a reused child picks up the current material
    /// and is kept out of saved scenes.
    /// </summary>
    void EnsureMeshFilter(string objName,ref MeshFilter meshFilter)
    {
        var tr = transform.FindChild(objName);
        
        if (tr == null)
        {
            tr = new GameObject(objName).transform;
            tr.parent = transform;
            var mr = tr.gameObject.AddComponent<MeshRenderer>();
            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            mr.receiveShadows = false;
            meshFilter = tr.gameObject.AddComponent<MeshFilter>();
        }
        else
        {
            meshFilter = tr.GetComponent<MeshFilter>();
        }

        if (meshFilter.sharedMesh == null)
        {
            meshFilter.sharedMesh = new Mesh();
        }

        tr.GetComponent<Renderer>().sharedMaterial = borderMaterial;
        tr.transform.localPosition = Vector3.zero;
        tr.hideFlags = HideFlags.DontSave;
    }

    protected override void OnFill(MeshData data)
    {
    }

    void MakeCell(Vector2 p, MeshData data)
    {
        var ds = this.GetElementSize();
        // Shifts the point right by half the widget width and down by half its height: a size of
        // (200,100) moves (0,0) to (100,-50).
        p.x -= ds.x * -0.5f;
        p.y -= ds.y * 0.5f;
        data.verts.Add(p);
        data.colors.Add(Color);
        data.uvs.Add(Vector2.one * 0.5f);

        int s = data.verts.size-1;

        for (int i = 0;i< 6;i++)
        {
            var r = (i*60 - 30)*Mathf.Deg2Rad;
            var vv = new Vector2(Mathf.Sin(r), Mathf.Cos(r));

            data.verts.Add(p + vv*cellRadius*0.5f);
            // With borderSize 0.2, corners reach 0.4 times HEIGHT_TO_WIDTH from the UV centre.
            data.uvs.Add(Vector2.one * 0.5f + vv*0.5f* HexGridUtils.HEIGHT_TO_WIDTH *(1.0f-borderSize));
            data.colors.Add(Color);

            data.indices.Add(s);
            data.indices.Add(s+1+i);
            data.indices.Add(s+1+((i+1)%6));
        }
    }

    void MakeBorderMesh(Vector2 p, MeshData data, int side, Color col, float sizeAdjust= 0)
    {
        var i = side;
        var h0 = (i*60 - 30)*Mathf.Deg2Rad;
        var dir0 = new Vector2(Mathf.Sin(h0), Mathf.Cos(h0));

        var idx2 = ((i+1))*60 - 30;
        var h1 = idx2*Mathf.Deg2Rad;
        var dir1 = new Vector2(Mathf.Sin(h1), Mathf.Cos(h1));

        int s = data.verts.size;
        float dd = cellRadius*0.5f;
        // With cellRadius 100 and borderSize 0.2, inner corners sit at 50 and outer corners at 60;
        // the outer pair is then lowered by sizeAdjust.
        float dd2 = dd * (1.0f+borderSize);
        Vector2 adjust = Vector2.up * -sizeAdjust;
        data.verts.Add(p + dir0*dd);
        data.verts.Add(p + dir0*dd2+adjust);
        data.verts.Add(p + dir1*dd);
        data.verts.Add(p + dir1*dd2+adjust);
        dir0 *= HexGridUtils.HEIGHT_TO_WIDTH;
        dir1 *= HexGridUtils.HEIGHT_TO_WIDTH;

        var mid = Vector2.one*0.5f;

        float dd3 = (1.0f-borderSize);
        const float dd4 = 1f;
        data.uvs.Add(mid + dir0*0.5f*dd3);
        data.uvs.Add(mid + dir0*0.5f*dd4);
        data.uvs.Add(mid + dir1*0.5f*dd3);
        data.uvs.Add(mid + dir1*0.5f*dd4);

        data.colors.Add(col);
        data.colors.Add(col);
        data.colors.Add(col);
        data.colors.Add(col);

        // Triangles (s, s+1, s+2) and (s+3, s+2, s+1) fill the quad between the inner and outer
        // edges.
        data.indices.Add(s);
        data.indices.Add(s+1);
        data.indices.Add(s+2);
        data.indices.Add(s+3);
        data.indices.Add(s+2);
        data.indices.Add(s+1);

    }

    public void SetShadowMeshLayer(int layer)
    {
    }
}
