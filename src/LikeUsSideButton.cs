/*
 * Right-side map button that opens LikeUsView when tapped and is shown while a social free gift
 * remains unclaimed.
 */
using UnityEngine;
using NinjaUI;

public class LikeUsSideButton : SideMapButton
{
	public override SideMapButton.AreaSide Side => SideMapButton.AreaSide.Right;

	public override bool VisibilityChecker (object data)
	{
		var likeUsState = Synetro.UserSettingsManager.Get<LikeUsManager.PersistableState>();
		// Hidden without saved state or social config, or before the required level: with
		// RequiredLevel 15 and farthest human level 14 it stays hidden, and at 15 it shows if any
		// of the four gifts is unconsumed.
		if(likeUsState == null ||  Synetro.ConfigurationManager.Get<SocialConfig>() == null || Synetro.ConfigurationManager.Get<SocialConfig>().RequiredLevel > SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelHumanNumber())
		{
			return false;
		}
		
		return !likeUsState.FacebookFreeGiftConsumed || !likeUsState.InstagramFreeGiftConsumed || !likeUsState.TwitterFreeGiftConsumed || !likeUsState.YouTubeFreeGiftConsumed;
	}

	public override Vector2 Size => Vector2.zero;

	public override object Data => null;

	private void LikeUsClicked (UIEvent e)
	{
		UIViewManager.Instance.ShowView<LikeUsView>();
	}
}
