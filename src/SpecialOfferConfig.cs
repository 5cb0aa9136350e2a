using Synetro;

/// <summary>
/// When a player who keeps failing a level is offered the special continue.
/// </summary>
[ConfigProvider("SpecialOfferConfig")]
public class SpecialOfferConfig {
	[JsonSerializable("SpecialContinueNeedToFailXTimes")]
	public int SpecialContinueNeedToFailXTimes { get; set; }

	// In percent.
	[JsonSerializable("SpecialContinueProbability")]
	public int SpecialContinueProbability { get; set; }
}
