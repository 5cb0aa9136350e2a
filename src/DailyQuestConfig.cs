using Synetro;

/// <summary>
/// Remote configuration of the daily quests: the level they open at.
/// </summary>
[ConfigProvider("DailyQuestConfig")]
public class DailyQuestConfig
{
	[JsonSerializable("LevelRequiredForDailyQuests")]
	public int LevelRequiredForDailyQuests { get; set; }
}
