using Synetro;

/// <summary>
/// The game's client of its cloud server.
/// </summary>
public class CloudClient : CloudClientBase {

	public static CloudClient Instance { get; private set; }

	public CloudClient() {
		Instance = this;
	}

	// The player as a user of the cloud; users are not fetched from the cloud here, so none.
	public CloudUser CachedMe {
		get { return null; }
	}
}
