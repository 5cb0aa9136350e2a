// Stand-in for Unity's UnityEngine.Collider and BoxCollider: boxes a camera ray can hit.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				// Ignores rotation, unlike Unity, whose bounds enclose the rotated box.
				Vector3 worldSize = Vector3.Scale(size, transform.lossyScale);
				worldSize = new Vector3(Mathf.Abs(worldSize.x), Mathf.Abs(worldSize.y), Mathf.Abs(worldSize.z));
				return new Bounds(transform.TransformPoint(center), worldSize);
			}
		}
	}
}
