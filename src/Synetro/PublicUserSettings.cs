namespace Synetro {

	/// <summary>
	/// The settings a user shares with friends.
	/// </summary>
	public class PublicUserSettings {
		public bool UserIsVip { get; set; }
	}
}
