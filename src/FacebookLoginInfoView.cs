/// <summary>
/// Asks the player to log in with Facebook for what the context needs.
/// </summary>
public class FacebookLoginInfoView : MessageView
{
	protected override string Message
	{
		get { return "Log in with Facebook to compete with your friends!"; }
	}
}
