/*
 * Checks the challenge reached from the map. It opens only once level 1 has saved points, lists
 * rewards by rank, asks for a Facebook login to compete, and gives ranks without their own reward
 * the first rank's one.
 */
using System;
using Synetro;
using Xunit;

public class ChallengeTests : LevelTest
{
	static void OpenMap()
	{
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(3f);
	}

	[Fact]
	public void TheChallengeViewShowsTheRewardsByRankAndCompetingAsksForAFacebookLogin()
	{
		Level(1).SaveSessionAccomplishment(1000);
		OpenMap();
		Click("ChallengeClicked");
		Assert.StartsWith("#1 (3 friends): 100 x Coin, 1 x BoosterBomb\n#2 (3 friends): 50 x Coin", Label<ChallengeView>("rewardsLabel"));
		Assert.Equal("Ends on 2030-01-01", Label<ChallengeView>("endsLabel"));
		Click("CompeteClicked");
		Assert.True(Open<FacebookLoginInfoView>());
	}

	[Fact]
	public void TheChallengeIsClosedBelowItsLevelAndOnceItsVersionHasExpired()
	{
		OpenMap();
		Click("ChallengeClicked");
		Assert.False(Open<ChallengeView>());
		Level(1).SaveSessionAccomplishment(1000);
		Assert.True(ChallengeManager.Instance.IsAvailable);
		// The version after the current one must already have an expiration date at or before now.
		Assert.True(ChallengeManager.Instance.Config.GetExpirationDateForVersion(ChallengeManager.Version + 1) <= DateTime.UtcNow);
	}

	[Fact]
	public void ARankWithoutItsOwnRewardGetsTheFirst()
	{
		Assert.Same(ChallengeManager.Instance.Config.GetRewardConfig(1), ChallengeManager.Instance.Config.GetRewardConfig(7));
	}
}
