using UnityEngine;

/// <summary>
/// Tells the player the game's servers can't be reached.
/// </summary>
public class NoInternetErrorView : UIView
{
	[SerializeField] private UILabel messageLabel;

	protected override void ViewLoad(object[] parameters)
	{
		messageLabel.text = L.Get("No internet connection. Please try again later.");
	}

	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}
