/// <summary>
/// The levels of a treasure hunt. Only told apart from other collections; the hunt's
/// progress is kept by the treasure hunt feature.
/// </summary>
public abstract class TreasureHuntCollectionAsset : LevelDatabase {
}
