namespace Synetro {

	/// <summary>
	/// The game's Facebook requests (invites, gifts). The game supplies the invite texts.
	/// </summary>
	public class FacebookRequestManager {

		public interface IDataProvider {
			string GetLocalizedInviteFriendsTitleText();
			string GetLocalizedInviteFriendsMessageText();
		}

		/// <summary>
		/// Which incoming requests are shown depends on the player's progress; called after it
		/// changes. No requests come in without a Facebook session.
		/// </summary>
		public void RefreshRequestFilter() {
		}
	}
}
