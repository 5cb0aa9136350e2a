/// <summary>
/// Tells the player the tournament has ended, before its leaderboard.
/// </summary>
public class TournamentEndedView : MessageView
{
	protected override string Message
	{
		get { return "The tournament has ended!"; }
	}
}
