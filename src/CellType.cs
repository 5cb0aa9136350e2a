/// <summary>
/// What a level cell is; a disabled cell is a hole in the board that takes no pieces.
/// </summary>
public enum CellType {
	Normal,
	Disabled
}
