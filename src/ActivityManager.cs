using System;
using UnityEngine;

/// <summary>
/// The app's lifecycle as the platform reports it, through the pause messages its object gets.
/// </summary>
public class ActivityManager : MonoBehaviour
{
	// Raised when the app goes to the background.
	public static event Action onPauseEvent;

	// Raised when the app comes back to the foreground.
	public static event Action onResumeEvent;

	void OnApplicationPause(bool paused)
	{
		Action handler = paused ? onPauseEvent : onResumeEvent;
		if (handler != null)
		{
			handler();
		}
	}
}
