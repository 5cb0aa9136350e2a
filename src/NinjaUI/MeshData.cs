using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// The geometry a widget fills in OnFill: vertices, uvs and colours, one each per vertex, and
	/// triangle indices.
	/// </summary>
	public class MeshData {
		public BetterList<Vector3> verts = new BetterList<Vector3>();
		public BetterList<Vector2> uvs = new BetterList<Vector2>();
		public BetterList<Color> colors = new BetterList<Color>();
		public BetterList<int> indices = new BetterList<int>();
	}
}
