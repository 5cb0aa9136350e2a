using System;
using UnityEngine;

/// <summary>
/// Announces a Level Rush and counts down the time left to reach its presents. Shown when a rush
/// starts, and again when the player comes back to one still running.
/// </summary>
public class LevelRushStartView : UIView
{
	[SerializeField] private UILabel timeLeftLabel;

	void Update()
	{
		TimeSpan left = TimeSpan.FromSeconds(Mathf.Max(0, LevelRushManagerBase.Instance.SecondsLeft));
		timeLeftLabel.text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	private void Dismiss(UIEvent e)
	{
		Close(0);
	}
}
