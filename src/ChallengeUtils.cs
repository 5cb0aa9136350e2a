/// <summary>
/// What the friends' challenge needs from the game's views.
/// </summary>
public static class ChallengeUtils
{
	public interface IChallengeMapViewProvider
	{
		object ShowPlayWithFriendsView();
		object ShowSubmitLevelCompletedView();
		void SwitchToMapView();
	}
}
