/// <summary>
/// How hard a level is meant to be; Hard levels can have their own moves and goal amounts.
/// </summary>
public enum LevelDifficulty {
	Normal,
	Hard
}
