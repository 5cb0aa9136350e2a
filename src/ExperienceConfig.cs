using Synetro;

/// <summary>
/// Remote settings for how new players are treated.
/// </summary>
[ConfigProvider("ExperienceConfig")]
public class ExperienceConfig {
	// The first free gifts are given in the order of LevelVisuals.freebeeBoosters instead of at random.
	[JsonSerializable("FixedFirstFreebies")]
	public bool FixedFirstFreebies { get; set; }
}
