/// <summary>
/// An ordered set of levels that hands out proxies by index.
/// </summary>
public interface ILevelCollection {
	LevelProxy GetLevel(int index);
}
