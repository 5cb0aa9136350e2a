using Synetro;

/// <summary>
/// Daily quests: the human level from which they are offered.
/// </summary>
[ConfigProvider("DailyQuestConfig")]
public class DailyQuestConfig
{
	[JsonSerializable("LevelRequiredForDailyQuests")]
	public int LevelRequiredForDailyQuests { get; set; }
}
