// Stand-in for Unity's UnityEngine.Input: one pointer (mouse and a single touch), set by the host
// with SetPointer.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Vector3 pointer;
		static bool pressedNow;
		static bool pressed;
		static bool wasPressed;

		public static bool multiTouchEnabled { get; set; }

		// Not Unity's: the host moves the pointer and presses or lifts it; it takes effect next frame.
		public static void SetPointer(Vector3 screenPosition, bool down)
		{
			pointer = screenPosition;
			pressedNow = down;
		}

		internal static void BeginFrame()
		{
			wasPressed = pressed;
			pressed = pressedNow;
			mousePosition = pointer;
		}

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && pressed;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && pressed && !wasPressed;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !pressed && wasPressed;
		}

		public static int touchCount { get { return pressed || wasPressed ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			TouchPhase phase = !wasPressed ? TouchPhase.Began : pressed ? TouchPhase.Stationary : TouchPhase.Ended;
			return new Touch { fingerId = 0, position = mousePosition, phase = phase };
		}

		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
