using System;

/// <summary>
/// The app's lifecycle as the Android activity reports it.
/// </summary>
public static class ActivityManager
{
	// Raised when the app goes to the background.
	public static event Action onPauseEvent;

	// Raised when the app comes back to the foreground.
	public static event Action onResumeEvent;

	public static event Action<bool> onWindowFocusChangedEvent;

	static ActivityManager()
	{
		AndroidActivity.Paused += () => { if (onPauseEvent != null) onPauseEvent(); };
		AndroidActivity.Resumed += () => { if (onResumeEvent != null) onResumeEvent(); };
		AndroidActivity.WindowFocusChanged += hasFocus => { if (onWindowFocusChangedEvent != null) onWindowFocusChangedEvent(hasFocus); };
	}
}
