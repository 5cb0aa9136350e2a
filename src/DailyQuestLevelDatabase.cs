/// <summary>
/// The levels of the daily quests. Only told apart from other collections so far; the quest
/// feature that keeps its progress is not part of the game yet.
/// </summary>
public abstract class DailyQuestLevelDatabase : LevelDatabase {
}
