using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook app requests: invites to play and gifts to friends.
/// </summary>
public class FacebookRequestManager
{
	public interface IDataProvider
	{
		string GetLocalizedInviteFriendsTitleText();
		string GetLocalizedInviteFriendsMessageText();
	}

	readonly IDataProvider dataProvider;

	public FacebookRequestManager(IDataProvider dataProvider)
	{
		this.dataProvider = dataProvider;
	}

	// The SDK's friend picker chooses whom to invite.
	public IEnumerator InviteFriends()
	{
		return Send(dataProvider.GetLocalizedInviteFriendsMessageText(), null, dataProvider.GetLocalizedInviteFriendsTitleText());
	}

	public IEnumerator SendRequest(FacebookSelectFriendsAndRequestView.RequestType requestType, List<string> friendIds)
	{
		return Send(L.Get("Here is a life to help you on your way!"), friendIds, L.Get("Send lives"));
	}

	/// <summary>
	/// Which incoming requests are shown depends on the player's progress; called after it changes.
	/// The game reads no incoming requests, so there is nothing to filter.
	/// </summary>
	public void RefreshRequestFilter()
	{
	}

	static IEnumerator Send(string message, List<string> to, string title)
	{
		bool done = false;
		FB.AppRequest(message, to, title, sent => done = true);
		while (!done)
		{
			yield return null;
		}
	}
}
