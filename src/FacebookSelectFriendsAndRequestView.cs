using System.Collections;
using System.Collections.Generic;
using Synetro;
using UnityEngine;

/// <summary>
/// Picks Facebook friends and sends them a request. Opened with the request's type and whether all
/// friends start out picked. With no friends to pick, the player can invite some.
/// </summary>
public class FacebookSelectFriendsAndRequestView : UIView
{
	public enum RequestType
	{
		GiftLives
	}

	[SerializeField] private UILabel friendsLabel;

	private RequestType requestType;
	private List<string> selectedFriends;
	private bool sending;

	protected override void ViewLoad(object[] parameters)
	{
		requestType = (RequestType)parameters[0];
		List<string> friends = Director.Get<FacebookClient>().Friends;
		selectedFriends = (bool)parameters[1] ? friends : new List<string>();
		friendsLabel.text = friends.Count == 0 ? L.Get("None of your friends play yet. Invite them!") : string.Format(L.Get("{0} friends"), friends.Count);
	}

	private void SendClicked(UIEvent e)
	{
		if (selectedFriends.Count > 0)
		{
			Run(Director.Get<FacebookRequestManager>().SendRequest(requestType, selectedFriends));
		}
	}

	private void InviteClicked(UIEvent e)
	{
		Run(Director.Get<FacebookRequestManager>().InviteFriends());
	}

	private void CloseClicked(UIEvent e)
	{
		Close();
	}

	private void Run(IEnumerator request)
	{
		if (!sending)
		{
			sending = true;
			FiberCtrl.Pool.Run(SendAndClose(request), false);
		}
	}

	private IEnumerator SendAndClose(IEnumerator request)
	{
		yield return request;
		Close();
	}
}
