using Synetro;

/// <summary>
/// Daily quests: the main-map level the player must reach before they open.
/// </summary>
[ConfigProvider("DailyQuestConfig")]
public class DailyQuestConfig {
	// A human level number.
	[JsonSerializable("LevelRequiredForDailyQuests")]
	public int LevelRequiredForDailyQuests { get; set; }
}
