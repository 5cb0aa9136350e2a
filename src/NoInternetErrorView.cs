/// <summary>
/// Tells the player the game's servers can't be reached.
/// </summary>
public class NoInternetErrorView : MessageView
{
	protected override string Message
	{
		get { return "No internet connection. Please try again later."; }
	}
}
