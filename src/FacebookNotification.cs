using Synetro;

/// <summary>
/// The configuration of the Facebook popups.
/// </summary>
[ConfigProvider("FacebookNotification")]
public class FacebookNotification
{
	// The farthest unlocked level index from which the play-with-friends popup shows; 0 or less never.
	[JsonSerializable("LevelRequiredForPlayWithFriendsView")]
	public int LevelRequiredForPlayWithFriendsView { get; set; }

	// The least time between two send-lives popups at the map's start.
	[JsonSerializable("HoursBetweenSendLivesAtStart")]
	public int HoursBetweenSendLivesAtStart { get; set; }
}
