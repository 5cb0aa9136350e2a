/// <summary>
/// The levels of a map gate. Only told apart from other collections; gate progress is
/// kept by the gate feature.
/// </summary>
public abstract class GateAsset : LevelDatabase {
}
