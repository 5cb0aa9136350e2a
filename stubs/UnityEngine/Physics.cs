// Stand-in for Unity's UnityEngine.Physics: rays against the axis-aligned boxes of BoxColliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public Vector3 point { get; internal set; }

		public float distance { get; internal set; }

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float distance;
				if (Intersect(ray, c.bounds, out distance) && distance <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) });
			}
			// Unity gives RaycastAll hits in no set order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static bool Intersect(Ray ray, Bounds box, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = ray.origin[axis], dir = ray.direction[axis];
				float min = box.min[axis], max = box.max[axis];
				if (Mathf.Abs(dir) < 1e-6f)
				{
					if (origin < min || origin > max)
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			// A ray starting inside a box hits it at distance 0, while Unity's raycast ignores
			// colliders that contain its origin.
			distance = Mathf.Max(near, 0f);
			return near <= far && far >= 0f;
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		public static int NameToLayer(string layerName)
		{
			// Any other name gives -1 here, even Unity's built-in layer names.
			return layerName == "Default" ? 0 : -1;
		}
	}
}
