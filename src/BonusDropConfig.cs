using PuzzleGame;
using Synetro;

/// <summary>
/// How often bonus drops appear and how many make a prize.
/// </summary>
[ConfigProvider("BonusDropConfig")]
public class BonusDropConfig {
	[JsonSerializable("MovesBetweenDrops")]
	public int MovesBetweenDrops { get; set; }

	[JsonSerializable("DropsRequiredForPrize")]
	public int DropsRequiredForPrize { get; set; }

	// The booster given for the drops.
	[JsonSerializable("Prize")]
	public ItemAmount Prize { get; set; }
}
