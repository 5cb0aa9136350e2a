using Synetro;

/// <summary>
/// Remote settings for how new players are treated.
/// </summary>
[ConfigProvider("ExperienceConfig")]
public class ExperienceConfig {
	// The first free gifts are given in the order of LevelVisuals.freebeeBoosters instead of at random.
	[JsonSerializable("FixedFirstFreebies")]
	public bool FixedFirstFreebies { get; set; }

	// A level failed this many times in a row starts with a free gift; 0 never gives one.
	[JsonSerializable("FreeGiftAfterFails")]
	public int FreeGiftAfterFails { get; set; }
}
