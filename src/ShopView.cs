using UnityEngine;

/// <summary>
/// The coin shop, opened with the price the player could not pay. Closes with Close.
/// </summary>
public class ShopView : UIView
{
	public enum ClosingResult
	{
		Close,
	}

	[SerializeField] private UILabel neededLabel;

	protected override void ViewLoad(object[] parameters)
	{
		neededLabel.text = parameters[0].ToString();
	}

	private void CloseClicked(UIEvent e)
	{
		Close(ClosingResult.Close);
	}
}
