namespace Synetro {

	/// <summary>
	/// The client of the game's cloud services. Signing in to them is not part of this build, so
	/// no user is known.
	/// </summary>
	public class CloudClient {

		static readonly CloudClient instance = new CloudClient();

		public static CloudClient Instance {
			get { return instance; }
		}

		// Null while not signed in.
		public CloudUser CachedMe {
			get { return null; }
		}
	}
}
