using UnityEngine;

/// <summary>
/// A view that tells the player one thing and closes on its button.
/// </summary>
public abstract class MessageView : UIView
{
	[SerializeField] private UILabel messageLabel;

	protected abstract string Message { get; }

	protected override void ViewLoad(object[] parameters)
	{
		messageLabel.text = L.Get(Message);
	}

	private void ContinueClicked(UIEvent e)
	{
		Close(0);
	}
}
