using System;
using Synetro;

/// <summary>
/// When the send-lives popup may show at the map's start: once the configured hours have passed
/// since it last closed, or at once if it never has.
/// </summary>
public class SendLivesAtStartManager
{
	const string PF_LAST_SHOWN = "SendLivesAtStartLastShown";
	const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	public bool CanShowSendLivesAtStart()
	{
		string lastShown = SynetroPlayerPrefs.GetString(PF_LAST_SHOWN, DateHelper.DefaultTime.ToString(TIME_FORMAT));
		TimeSpan sinceLastShown = DateTime.UtcNow - DateTime.ParseExact(lastShown, TIME_FORMAT, null);
		return sinceLastShown.TotalHours >= ConfigurationManager.Get<FacebookNotification>().HoursBetweenSendLivesAtStart;
	}

	public void ResetTimer()
	{
		SynetroPlayerPrefs.SetString(PF_LAST_SHOWN, DateTime.UtcNow.ToString(TIME_FORMAT));
	}
}
