/// <summary>
/// One hit marked on a cell during a resolve.
/// </summary>
public struct HitMark {
	public HitCause cause;
	// The piece whose Hit marked this one; null for hits marked from outside a piece.
	public Piece causedBy;
	// Set when the hit piece flies into this cell to merge, instead of blasting in place.
	public Hex mergeTarget;
	public bool isMergeCollectGoal;
	// Seconds after the start of the resolve at which the hit lands.
	public float time;
}
