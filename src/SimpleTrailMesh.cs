/*
 * Draws a ribbon of fixed width along a list of 2D points and scrolls its texture sideways over
 * time. Awake creates the mesh and a per-instance copy of the material, so the scrolling offset
 * does not change other renderers that share the original; OnDestroy destroys both. Every
 * AddPoint, RemoveLast or Clear rebuilds the whole mesh from the point list. AddPoint activates
 * the object and Clear deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class SimpleTrailMesh : MonoBehaviour
{
	private const int MAX_POINTS = 80;

	public float width = 40f;
	public float uvSpeed = 1f;

	Mesh mesh;
	Material animatedMaterial;
	List<Vector2> points = new List<Vector2>();

	BetterList<Vector3> meshVerts = new BetterList<Vector3>();
	BetterList<Vector2> meshUvs = new BetterList<Vector2>();
	BetterList<Color> meshColors = new BetterList<Color>();
	BetterList<int> meshTris = new BetterList<int>();

	/// <summary>
	/// The u coordinate grows by 1 for every 100 units of trail length.
	/// </summary>
	float uvMultiplier = 0.01f;

	void Awake()
	{
		mesh = new Mesh();
		GetComponent<MeshFilter>().sharedMesh = mesh;
		animatedMaterial = new Material(GetComponent<MeshRenderer>().sharedMaterial);
		GetComponent<MeshRenderer>().sharedMaterial = animatedMaterial;
	}

	void OnDestroy()
	{
		// Meshes and materials created in code are not freed with the GameObject, so these are
		// destroyed explicitly.
		Destroy(mesh);
		mesh = null;
		Destroy(animatedMaterial);
	}

	void Update()
	{
		// Repeat wraps the offset into the range 0 to 1, so it stays small however long the level
		// runs.
		float offset = Mathf.Repeat(Time.timeSinceLevelLoad * uvSpeed, 1f);
		GetComponent<MeshRenderer>().sharedMaterial.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
	}

	/// <summary>
	/// Each point adds two vertices, placed half the width to either side along a normal. At an
	/// interior point the normal is the sum of the outgoing and incoming segment normals,
	/// normalized. The last point blends the previous point's normal with the last segment's
	/// normal.
	/// </summary>
	void BuildMesh()
	{
		float length = 0;

		meshVerts.Clear();
		meshColors.Clear();
		meshUvs.Clear();
		meshTris.Clear();
		// With fewer than two points every list stays empty, and the mesh is cleared to nothing.
		if(points.Count > 1)
		{
			Vector2 normal = Vector2.zero;
			for(int i = 0; i < points.Count; i++)
			{
				Vector2 p = points[i];
				if(i < points.Count - 1)
				{
					Vector2 p2 = points[i + 1];
					Vector2 totalDir = ( p2 - p );
					normal = totalDir.GetNormal();
				}
				if(i > 0)
				{
					normal += (points[i] - points[i - 1]).GetNormal();
					normal.Normalize();
				}

				if (i > 0)
				{
					length += (points[i] - points[i - 1]).magnitude;
				}

				meshVerts.Add(p + normal * width * 0.5f);
				meshVerts.Add(p + normal * -width * 0.5f);
				meshColors.Add(Color.white);
				meshColors.Add(Color.white);
				float uv = length * uvMultiplier;
				meshUvs.Add(new Vector2(uv, 0f));
				meshUvs.Add(new Vector2(uv, 1f));
			}

			// Each pair of points becomes a quad made of triangles (k, k+1, k+2) and (k+1, k+3,
			// k+2). For example, 3 points give 6 vertices, k takes the values 0 and 2, and the
			// mesh gets 4 triangles.
			for (int k = 0; k < meshVerts.size-2; k+=2)
			{
				meshTris.Add(k);
				meshTris.Add(k + 1);
				meshTris.Add(k + 2);
				meshTris.Add(k + 1);
				meshTris.Add(k + 3);
				meshTris.Add(k + 2);
			}
		}

		// Clearing first keeps the old triangle indices from referring to vertices that the new,
		// shorter array lacks.
		mesh.Clear();
		mesh.vertices = meshVerts.ToArray();
		mesh.uv = meshUvs.ToArray();
		mesh.colors = meshColors.ToArray();
		mesh.triangles = meshTris.ToArray();
		mesh.RecalculateBounds();
	}

	public void AddPoint(Vector2 p)
	{
		gameObject.SetActive(true);
		points.Add(p);
		BuildMesh();
	}

	public void RemoveLast()
	{
		if(points.Count > 0)
		{
			points.RemoveAt(points.Count - 1);
			BuildMesh();
		}
	}

	public void Clear()
	{
		points.Clear();
		BuildMesh();
		gameObject.SetActive(false);
	}

}
