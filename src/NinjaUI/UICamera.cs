using System.Collections.Generic;
using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// Sits on each view layer's camera. Each frame the top-most camera whose ray through the pointer
	/// hits a collider on its layers gets the touch: the object hit gets OnPress(true) when pressed,
	/// OnPress(false) when released, and OnClick when released over it.
	/// </summary>
	public class UICamera : MonoBehaviour {

		static readonly List<UICamera> active = new List<UICamera>();
		static int disableCount;
		static GameObject pressed;

		Camera cam;

		// The camera that handles input this frame.
		public static Camera CurrentCamera { get; private set; }

		public Camera cachedCamera {
			get {
				if (cam == null)
					cam = GetComponent<Camera>();
				return cam;
			}
		}

		// Calls nest: input comes back when every DisableInput has had its EnableInput.
		public static void DisableInput() {
			disableCount++;
		}

		public static void EnableInput() {
			disableCount--;
		}

		void OnEnable() {
			active.Add(this);
		}

		void OnDisable() {
			active.Remove(this);
		}

		void Update() {
			// Only the top-most camera runs the frame's input, for all of them.
			if (TopMost() != this)
				return;
			CurrentCamera = cachedCamera;
			if (disableCount > 0) {
				pressed = null;
				return;
			}
			if (Input.GetMouseButtonDown(0)) {
				pressed = Raycast(Input.mousePosition);
				if (pressed != null)
					pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetMouseButtonUp(0) && pressed != null) {
				GameObject released = pressed;
				pressed = null;
				released.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (Raycast(Input.mousePosition) == released)
					released.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}

		static UICamera TopMost() {
			active.RemoveAll(c => c == null);
			UICamera top = null;
			foreach (UICamera c in active) {
				if (top == null || c.cachedCamera.depth > top.cachedCamera.depth)
					top = c;
			}
			return top;
		}

		static GameObject Raycast(Vector3 screenPosition) {
			List<UICamera> cameras = new List<UICamera>(active);
			cameras.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));
			foreach (UICamera c in cameras) {
				Camera camera = c.cachedCamera;
				RaycastHit hit;
				if (camera.enabled && Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity, camera.cullingMask))
					return hit.collider.gameObject;
			}
			return null;
		}
	}
}
