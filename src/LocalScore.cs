using Synetro;

/// <summary>
/// A score kept on the device until it is sent: the leaderboard (a level index) and the points.
/// </summary>
public class LocalScore
{
	[JsonSerializable("lb")]
	public int Leaderboard { get; set; }

	[JsonSerializable("s")]
	public int Score { get; set; }
}
