using Synetro;

/// <summary>
/// The game's client of its cloud server.
/// </summary>
public class CloudClient : CloudClientBase {

	public static CloudClient Instance { get; private set; }

	public CloudClient() {
		Instance = this;
	}
}
