/// <summary>
/// Asks the player to like the game on the social networks.
/// </summary>
public class LikeUsView : UIView
{
	private void CloseClicked(UIEvent e)
	{
		Close();
	}
}
