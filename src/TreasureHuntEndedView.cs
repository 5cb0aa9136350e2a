using UnityEngine;

/// <summary>
/// Tells the player the treasure hunt ended before its levels were done.
/// </summary>
public class TreasureHuntEndedView : UIView
{
	[SerializeField] private UILabel messageLabel;

	protected override void ViewLoad(object[] parameters)
	{
		messageLabel.text = L.Get("The treasure hunt is over!");
	}

	private void ContinueClicked(UIEvent e)
	{
		Close(0);
	}
}
