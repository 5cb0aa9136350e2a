/// <summary>
/// "Like us" on the social networks: a free gift for each network the player follows the game on.
/// </summary>
public class LikeUsManager
{
	[SettingsProvider("lu")]
	public class PersistableState
	{
		[JsonSerializable("fb")]
		public bool FacebookFreeGiftConsumed { get; set; }

		[JsonSerializable("ig")]
		public bool InstagramFreeGiftConsumed { get; set; }

		[JsonSerializable("tw")]
		public bool TwitterFreeGiftConsumed { get; set; }

		[JsonSerializable("yt")]
		public bool YouTubeFreeGiftConsumed { get; set; }
	}
}
