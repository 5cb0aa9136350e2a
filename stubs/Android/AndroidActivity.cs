// Stand-in for the Android system as the game's Android plug-in sees it: the activity's lifecycle
// and the system's rotation settings. The host drives them (the player comes back to the app, locks
// the rotation from the quick settings).
using System;

public static class AndroidActivity
{
	public static event Action Paused;
	public static event Action Resumed;
	public static event Action<bool> WindowFocusChanged;

	// Settings.System.ACCELEROMETER_ROTATION: 1 while the screen turns with the device.
	public static int AccelerometerRotation = 1;

	// Settings.System.USER_ROTATION: the rotation the screen is locked at, 0 to 3 quarter turns.
	public static int UserRotation;

	public static void Pause()
	{
		if (Paused != null)
			Paused();
	}

	public static void Resume()
	{
		if (Resumed != null)
			Resumed();
	}

	// The window loses focus while a system panel covers it and gets it back after.
	public static void SetWindowFocus(bool hasFocus)
	{
		if (WindowFocusChanged != null)
			WindowFocusChanged(hasFocus);
	}
}
