namespace Synetro {

	/// <summary>
	/// Fetches the art of the special offers that the offers server currently runs. No such server is
	/// part of this build, so there is nothing to fetch.
	/// </summary>
	public class SpecialOffersManager {

		public static SpecialOffersManager Instance { get; private set; }

		public SpecialOffersManager() {
			Instance = this;
		}

		public void VerifyOffersForDownload() {
		}
	}
}
