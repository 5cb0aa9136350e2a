/// <summary>
/// Supplies localized title and message text for friend invite requests, each passed through L.Get.
/// </summary>
public class FacebookRequestProvider : FacebookRequestManager.IDataProvider
{
	public string GetLocalizedInviteFriendsTitleText()
	{
		return L.Get("Invite friends to play Bee Brilliant Blast");
	}
	public string GetLocalizedInviteFriendsMessageText()
	{
		return L.Get("The Bees are hungry for nectar, and only YOU can help them!");
	}
}
