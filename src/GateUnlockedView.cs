/// <summary>
/// Tells the player that the gate is open and the levels beyond it can be played.
/// </summary>
public class GateUnlockedView : UIView
{
	private void Dismiss(UIEvent e)
	{
		Close();
	}
}
