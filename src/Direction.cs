/// <summary>
/// The six hex neighbours, clockwise from Up in 60° steps (Extensions.DirectionExtension indexes
/// its angle table by this order).
/// </summary>
public enum Direction {
	Up,
	UpRight,
	DownRight,
	Down,
	DownLeft,
	UpLeft,
	Count
}
