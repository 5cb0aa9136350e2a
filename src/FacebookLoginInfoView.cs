using UnityEngine;

/// <summary>
/// Asks the player to log in with Facebook for what the context needs.
/// </summary>
public class FacebookLoginInfoView : UIView
{
	[SerializeField] private UILabel messageLabel;

	protected override void ViewLoad(object[] parameters)
	{
		messageLabel.text = L.Get("Log in with Facebook to compete with your friends!");
	}

	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}
