using Synetro;

/// <summary>
/// The VIP programme: the level from which a player can join it.
/// </summary>
[ConfigProvider("VipProgramConfig")]
public class VipProgramConfig
{
	[JsonSerializable("LevelRequiredForVip")]
	public int LevelRequiredForVip { get; set; }
}
