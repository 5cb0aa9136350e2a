using Synetro;

/// <summary>
/// Counts kept about the player's games.
/// </summary>
public class GameStatsManager {

	[SettingsProvider("gs")]
	public class PersistableState {
		[JsonSerializable("nfu")]
		public int NumFreebieUsed { get; set; }
	}
}
