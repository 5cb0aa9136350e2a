using Synetro;

/// <summary>
/// Remote configuration of the VIP programme: the level it opens at.
/// </summary>
[ConfigProvider("VipProgramConfig")]
public class VipProgramConfig
{
	[JsonSerializable("LevelRequiredForVip")]
	public int LevelRequiredForVip { get; set; }
}
