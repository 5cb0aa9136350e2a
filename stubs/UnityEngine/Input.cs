// Stand-in for Unity's UnityEngine.Input: one pointer (the mouse, or a single touch), set by the
// host with SetPointer.
namespace UnityEngine
{
	public static class Input
	{
		static Vector3 pointer;
		static bool pressedNow;
		static bool pressed;
		static bool wasPressed;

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

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && pressed && !wasPressed;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !pressed && wasPressed;
		}

		public static bool GetKeyDown(KeyCode key)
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
