// Stand-in for Unity's UnityEngine.Input: one pointer (the mouse, or a single touch), set by the
// host with SetPointer, and keys pressed by the host.
namespace UnityEngine
{
	public static class Input
	{
		static Vector3 pointer;
		static bool pressedNow;
		static bool pressed;
		static bool wasPressed;
		static KeyCode pressedKeyNow;
		static KeyCode pressedKey;

		// Not Unity's: the host moves the pointer and presses or lifts it; it takes effect next frame.
		public static void SetPointer(Vector3 screenPosition, bool down)
		{
			pointer = screenPosition;
			pressedNow = down;
		}

		// Not Unity's: the host presses a key; it is down for the next frame.
		public static void PressKey(KeyCode key)
		{
			pressedKeyNow = key;
		}

		internal static void BeginFrame()
		{
			pressedKey = pressedKeyNow;
			pressedKeyNow = KeyCode.None;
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
			return key != KeyCode.None && key == pressedKey;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
