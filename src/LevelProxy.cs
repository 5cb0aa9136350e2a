using System.Collections.Generic;

/// <summary>
/// A handle on one level of a level database: its asset, its place in the collection and the
/// player's progress on it. LevelProxy.Invalid points at no level.
/// </summary>
public struct LevelProxy {
	public static readonly LevelProxy Invalid = new LevelProxy(null, -1);

	readonly LevelDatabase database;
	readonly int index;

	public LevelProxy(LevelDatabase database, int index) {
		this.database = database;
		this.index = index;
	}

	public bool IsValid {
		get { return database != null; }
	}

	public int Index {
		get { return index; }
	}

	public ILevelCollection LevelCollection {
		get { return database; }
	}

	public int HumanNumber {
		get { return database.GetHumanNumber(index); }
	}

	public string DisplayName {
		get { return HumanNumber.ToString(); }
	}

	public LevelProxy NextLevel {
		get { return database.GetLevel(index + 1); }
	}

	public LevelProxy PreviousLevel {
		get { return database.GetLevel(index - 1); }
	}

	/// <summary>
	/// Loaded on first use; Load() does it ahead of play and UnLoad() lets it go.
	/// </summary>
	public LevelAssetBase LevelAsset {
		get { return database.GetLevelAsset(index); }
	}

	public LevelMetaData LevelMetaData {
		get { return database.GetLevelMetaData(index); }
	}

	public LevelDifficulty LevelDifficulty {
		get { return ((Level)LevelAsset).difficulty; }
	}

	public IList<int> StarThresholds {
		get { return LevelAsset.starThresholds; }
	}

	// The invalid level is neither unlocked nor completed (MapDot relies on it).
	public bool IsUnlocked {
		get { return IsValid && database.IsUnlocked(index); }
	}

	public bool IsCompleted {
		get { return IsValid && database.IsCompleted(index); }
	}

	/// <summary>
	/// The best points so far.
	/// </summary>
	public int Points {
		get { return database.GetPoints(index); }
	}

	public int Stars {
		get { return NumberOfStarsFromPoints(Points); }
	}

	/// <summary>
	/// With thresholds 1000/2000/3000, 2500 points give 2 stars.
	/// </summary>
	public int NumberOfStarsFromPoints(int points) {
		int stars = 0;
		foreach (int threshold in StarThresholds) {
			if (points >= threshold) {
				stars++;
			}
		}
		return stars;
	}

	public void Load() {
		database.GetLevelAsset(index);
	}

	public void UnLoad() {
		database.UnloadLevelAsset(index);
	}

	/// <summary>
	/// Records a completed play of this level. With overwrite false the best points are kept.
	/// </summary>
	public void SaveSessionAccomplishment(int points, bool overwrite = true) {
		database.SaveAccomplishment(index, points, overwrite);
	}

	public static bool operator ==(LevelProxy a, LevelProxy b) {
		return a.database == b.database && a.index == b.index;
	}

	public static bool operator !=(LevelProxy a, LevelProxy b) {
		return !(a == b);
	}

	public override bool Equals(object obj) {
		return obj is LevelProxy && this == (LevelProxy)obj;
	}

	public override int GetHashCode() {
		return index;
	}
}
