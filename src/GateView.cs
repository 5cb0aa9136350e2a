/// <summary>
/// The current gate, shown when the player taps it and after one of its levels is won. While keys
/// are missing it offers the gate's next level, played through GateLevelFlow; with all its keys it
/// opens the gate.
/// </summary>
public class GateView : UIView
{
	public enum GateCloseResult
	{
		Play,
		UnLock
	}

	private void ContinueClicked(UIEvent e)
	{
		LevelProxy gate = GateManager.Instance.GetCurrentGate();
		if (GateManager.Instance.CurrentGateComplete)
		{
			// The gate counts as a completed level, so the levels beyond it unlock.
			gate.SaveSessionAccomplishment(0);
			Close(GateCloseResult.UnLock);
		}
		else
		{
			Close(GateCloseResult.Play);
			Flow.Start(new GateLevelFlow(gate));
		}
	}

	private void Dismiss(UIEvent e)
	{
		Close();
	}
}
