/*
 * Answers the challenge map's view requests: the compete login view for playing with friends, a
 * no-internet error view for level submission, and a fade to the main map.
 */
using Synetro;
using UnityEngine;

public class ChallengeManagerProvider : DialogViewProvider, ChallengeUtils.IChallengeMapViewProvider
{
    public object ShowPlayWithFriendsView()
    {
        return UIViewManager.Instance.ShowView<FacebookLoginInfoView>(LoginContext.Compete);
    }

    public object ShowSubmitLevelCompletedView()
    {
        return UIViewManager.Instance.ShowView<NoInternetErrorView>();
    }

    public void SwitchToMapView()
    {
        UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
    }
}
