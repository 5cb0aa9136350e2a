/// <summary>
/// Shown when the player taps the gate they have reached.
/// </summary>
public class GateView : UIView
{
	private void Dismiss(UIEvent e)
	{
		Close();
	}
}
