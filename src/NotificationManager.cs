using System;

/// <summary>
/// Schedules the game's local notifications with the phone.
/// </summary>
public class NotificationManager
{
	public enum NotificationType
	{
		TournamentJoinable,
	}

	static readonly NotificationManager instance = new NotificationManager();

	public static NotificationManager Instance
	{
		get { return instance; }
	}

	public void ScheduleNotification(NotificationType type, DateTime utcTime)
	{
		LocalNotifications.Schedule(type.ToString(), utcTime);
	}
}
