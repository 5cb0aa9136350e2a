using System;
using System.Collections.Generic;

/// <summary>
/// One step of a level's tutorial: a message, the cells it highlights and accepts taps on, and
/// what the player must do to dismiss it.
/// </summary>
[Serializable]
public class TutorialStep {
	public enum DismissType {
		TapToContinue,
		TapCluster,
		TapPowerPiece,
		UseBooster
	}

	// A localisation key.
	public string message;
	public DismissType dismissType;
	// Cell indices that are highlighted and take taps; empty means every cell.
	public List<int> activeCells = new List<int>();
	// The cell the finger points at, -1 for none.
	public int fingerIndex = -1;
	public float delayBeforeShowing;
	public bool highlightMoves;
	public bool highlightGoals;
	// The booster to use when dismissType is UseBooster.
	public InventoryItem boosterId;
}
