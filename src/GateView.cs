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

	// Opened by GateLevelFlow after a gate level is won (true); the flow then shows the unlock
	// itself. Opened from the map, the view shows it.
	private bool openedByLevelFlow;

	protected override void ViewLoad(object[] parameters)
	{
		openedByLevelFlow = parameters.Length > 0 && (bool)parameters[0];
	}

	private void ContinueClicked(UIEvent e)
	{
		LevelProxy gate = GateManager.Instance.GetCurrentGate();
		if (GateManager.Instance.CurrentGateComplete)
		{
			// The gate counts as a completed level, so the levels beyond it unlock.
			gate.SaveSessionAccomplishment(0);
			Close(GateCloseResult.UnLock);
			if (!openedByLevelFlow)
			{
				FiberCtrl.Pool.Run(GateLevelFlow.ShowUnlockViewAndMoveAvatar());
			}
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
