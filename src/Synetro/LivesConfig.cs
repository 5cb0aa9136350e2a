namespace Synetro {

	/// <summary>
	/// How many lives the player can hold and how long one takes to come back.
	/// </summary>
	[ConfigProvider("LivesConfig")]
	public class LivesConfig {
		[JsonSerializable("MaxLives")]
		public int MaxLives { get; set; }

		[JsonSerializable("SecondsPerLife")]
		public int SecondsPerLife { get; set; }
	}
}
