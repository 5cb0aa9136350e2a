using UnityEngine;

/// <summary>
/// A message with a title and one button that closes it. Opened with the title, the text and the
/// button's text.
/// </summary>
public class MessageBoxView : UIView
{
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private UILabel buttonLabel;

	protected override void ViewLoad(object[] parameters)
	{
		titleLabel.text = (string)parameters[0];
		messageLabel.text = (string)parameters[1];
		buttonLabel.text = (string)parameters[2];
	}

	private void ButtonClicked(UIEvent e)
	{
		Close(0);
	}
}
