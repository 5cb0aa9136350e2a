// Stand-in for Unity's UnityEngine.Camera: orthographic, looking along +z over the fixed screen;
// the screen/world conversions are exact.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public float depth;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Depth;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>(FindObjectsOfType<Camera>());
				cameras.RemoveAll(c => !c.enabled);
				cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
				return cameras.ToArray();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 center = transform.position;
			return new Vector3(
				center.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				center.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
				center.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 center = transform.position;
			return new Vector3(
				((position.x - center.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((position.y - center.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
				position.z - center.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 screen = WorldToScreenPoint(position);
			return new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z);
		}

		// As in Unity, the camera's transform and layer are matched too.
		public void CopyFrom(Camera other)
		{
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			cullingMask = other.cullingMask;
			depth = other.depth;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			backgroundColor = other.backgroundColor;
			clearFlags = other.clearFlags;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
		}
	}
}
