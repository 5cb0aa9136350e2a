/// <summary>
/// The kind of goal a level has, as shown by its map dot.
/// </summary>
public enum GoalType {
	CollectColors,
	CollectDrops,
	ClearBlockers
}
