namespace Synetro {

	/// <summary>
	/// Remote configuration of play sessions: how long the app must be away for a new one.
	/// </summary>
	[ConfigProvider("GameSessionConfig")]
	public class GameSessionConfig {
		[JsonSerializable("SessionTimeoutSeconds")]
		public int SessionTimeoutSeconds { get; set; }
	}
}
