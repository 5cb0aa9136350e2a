using System.Collections;

/// <summary>
/// Asks the player to log in to Facebook to play with friends. Closes with true after a login,
/// false when dismissed.
/// </summary>
public class PlayWithFriendsView : UIView
{
	private bool loggingIn;

	private void LoginClicked(UIEvent e)
	{
		if (!loggingIn)
		{
			loggingIn = true;
			FiberCtrl.Pool.Run(Login(), false);
		}
	}

	private IEnumerator Login()
	{
		yield return FacebookUtils.Login();
		Close(FacebookUtils.IsLoggedInAndUserRegistered);
	}

	private void CloseClicked(UIEvent e)
	{
		Close(false);
	}
}
