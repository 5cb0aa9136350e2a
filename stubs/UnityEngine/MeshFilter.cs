// Stand-in for Unity's UnityEngine.MeshFilter: holds the mesh a renderer would draw.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
