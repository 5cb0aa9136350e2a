/*
 * Builds a mesh by accumulation: AddQuad appends four vertices with matching uv and colour entries
 * and six indices, so the four lists stay in step; ApplyToMesh copies them into a Mesh, and Clear
 * empties them between builds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects vertices, uvs, colours and triangle indices, then hands them to a Mesh.
/// </summary>
public class MeshBuilder {
	public List<Vector3> vertices = new List<Vector3>();
	public List<Vector2> uvs = new List<Vector2>();
	public List<Color> colors = new List<Color>();
	public List<int> triangles = new List<int>();

	public void Clear() {
		vertices.Clear();
		uvs.Clear();
		colors.Clear();
		triangles.Clear();
	}

	/// <summary>
	/// Adds a quad of the given size centred on the matrix's origin, textured with uvRect.
	/// </summary>
	public void AddQuad(ref Matrix4x4 matrix, Vector2 size, Rect uvRect, Color color) {
		// Indices are offsets into vertices, so each quad indexes from the current count: the
		// third quad starts at 8.
		int first = vertices.Count;
		Vector2 half = size * 0.5f;
		// Corners go bottom-left, top-left, top-right, bottom-right; size (4,2) gives (-2,-1),
		// (-2,1), (2,1), (2,-1).
		AddVertex(ref matrix, new Vector2(-half.x, -half.y), new Vector2(uvRect.xMin, uvRect.yMin), color);
		AddVertex(ref matrix, new Vector2(-half.x, half.y), new Vector2(uvRect.xMin, uvRect.yMax), color);
		AddVertex(ref matrix, new Vector2(half.x, half.y), new Vector2(uvRect.xMax, uvRect.yMax), color);
		AddVertex(ref matrix, new Vector2(half.x, -half.y), new Vector2(uvRect.xMax, uvRect.yMin), color);
		triangles.Add(first);
		triangles.Add(first + 1);
		triangles.Add(first + 2);
		triangles.Add(first);
		triangles.Add(first + 2);
		triangles.Add(first + 3);
	}

	void AddVertex(ref Matrix4x4 m, Vector2 p, Vector2 uv, Color color) {
		// The point lies at z 0, so only the matrix's x, y and translation columns are used; its
		// bottom row is ignored.
		vertices.Add(new Vector3(
			m.m00 * p.x + m.m01 * p.y + m.m03,
			m.m10 * p.x + m.m11 * p.y + m.m13,
			m.m20 * p.x + m.m21 * p.y + m.m23));
		uvs.Add(uv);
		colors.Add(color);
	}

	public void ApplyToMesh(Mesh mesh) {
		// Triangles are set last, so their indices refer to vertices already assigned.
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.colors = colors.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
	}
}
