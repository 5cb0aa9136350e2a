using UnityEngine;

/// <summary>
/// A ribbon of the given width along a Catmull-Rom spline through nodePositions (local space).
/// position and length pick the drawn stretch as fractions of the whole spline, from 0 to 1.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class SplineMesh : MonoBehaviour
{
	public Vector3[] nodePositions;
	public float position;
	public float length = 1f;
	public float width = 20f;
	public int segments = 20;

	MeshBuilder meshBuilder = new MeshBuilder();
	Mesh mesh;

	public void UpdateMesh()
	{
		if (mesh == null)
		{
			mesh = new Mesh();
			GetComponent<MeshFilter>().sharedMesh = mesh;
		}

		Vector3[] points = new Vector3[segments + 1];
		for (int i = 0; i <= segments; i++)
		{
			points[i] = Evaluate(Mathf.Clamp01(position + length * i / segments));
		}

		meshBuilder.Clear();
		for (int i = 0; i <= segments; i++)
		{
			Vector2 along = points[Mathf.Min(i + 1, segments)] - points[Mathf.Max(i - 1, 0)];
			Vector3 side = along.GetNormal() * width * 0.5f;
			meshBuilder.vertices.Add(points[i] + side);
			meshBuilder.vertices.Add(points[i] - side);
			float u = (float)i / segments;
			meshBuilder.uvs.Add(new Vector2(u, 0f));
			meshBuilder.uvs.Add(new Vector2(u, 1f));
			meshBuilder.colors.Add(Color.white);
			meshBuilder.colors.Add(Color.white);
			if (i > 0)
			{
				int k = i * 2 - 2;
				meshBuilder.triangles.Add(k);
				meshBuilder.triangles.Add(k + 1);
				meshBuilder.triangles.Add(k + 2);
				meshBuilder.triangles.Add(k + 1);
				meshBuilder.triangles.Add(k + 3);
				meshBuilder.triangles.Add(k + 2);
			}
		}
		mesh.Clear();
		meshBuilder.ApplyToMesh(mesh);
	}

	/// <summary>
	/// The point at fraction t of the spline; each span between two nodes takes an equal share.
	/// </summary>
	Vector3 Evaluate(float t)
	{
		int spans = nodePositions.Length - 1;
		float f = t * spans;
		int i = Mathf.Min(Mathf.FloorToInt(f), spans - 1);
		f -= i;
		// The end nodes stand in for the missing neighbours at either end.
		Vector3 p0 = nodePositions[Mathf.Max(i - 1, 0)];
		Vector3 p1 = nodePositions[i];
		Vector3 p2 = nodePositions[i + 1];
		Vector3 p3 = nodePositions[Mathf.Min(i + 2, spans)];
		return 0.5f * ((2f * p1) + (p2 - p0) * f + (2f * p0 - 5f * p1 + 4f * p2 - p3) * f * f + (3f * p1 - p0 - 3f * p2 + p3) * f * f * f);
	}
}
