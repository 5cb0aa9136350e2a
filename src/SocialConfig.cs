using Synetro;

/// <summary>
/// The social features: the human level from which "like us" is offered.
/// </summary>
[ConfigProvider("SocialConfig")]
public class SocialConfig
{
	[JsonSerializable("RequiredLevel")]
	public int RequiredLevel { get; set; }
}
