namespace PuzzleGame {

	/// <summary>
	/// The game's account ids with outside services.
	/// </summary>
	public static class Constants {
		// The Fyber account's ids are not part of this build; the ad network stand-in takes any.
		public const string FYBER_APP_ID = "";
		public const string FYBER_SECURITY_TOKEN = "";
		// Nor is the store page's address.
		public const string STORE_URL = "";
	}
}
