using System;

/// <summary>
/// The app's lifecycle as the platform reports it.
/// </summary>
public static class ActivityManager
{
	// Raised when the app comes back to the foreground.
	public static event Action onResumeEvent;
}
