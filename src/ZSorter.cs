using UnityEngine;

/// <summary>
/// Keeps its object at the depth of its layer while enabled, whatever moves the object.
/// </summary>
public class ZSorter : MonoBehaviour {
	public ZLayer layer;

	void LateUpdate() {
		Vector3 position = transform.position;
		position.z = layer.Z();
		transform.position = position;
	}
}
