using System;

/// <summary>
/// The app's lifecycle as the Android activity reports it.
/// </summary>
public static class ActivityManager
{
	// Raised when the app comes back to the foreground.
	public static event Action onResumeEvent;

	public static event Action<bool> onWindowFocusChangedEvent;

	static ActivityManager()
	{
		AndroidActivity.Resumed += () => { if (onResumeEvent != null) onResumeEvent(); };
		AndroidActivity.WindowFocusChanged += hasFocus => { if (onWindowFocusChangedEvent != null) onWindowFocusChangedEvent(hasFocus); };
	}
}
