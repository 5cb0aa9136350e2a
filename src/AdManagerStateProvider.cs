/*
 * Answers the ad and Fyber managers' questions about state from the request-control flags and the
 * persisted in-app purchase state.
 */
using Synetro;

class AdManagerStateProvider : DialogViewProvider, FyberManager.IFyberUserSettings, AdManager.IAdManagerStateProvider
{
    public AdManagerStateProvider()
    {
    }

    bool AdManager.IAdManagerStateProvider.IsInterstitialsBlocked
    {
        get
        {
            return !RequestControl.isInterstitialEnabled;
        }
    }

    bool AdManager.IAdManagerStateProvider.IsRequestsBlocked
    {
        get
        {
            // The explicit cast turns isRequestsBlocked, which FlowHelper adjusts with += true and
            // += false, into a plain bool.
            return (bool)RequestControl.isRequestsBlocked;
        }
    }

    bool FyberManager.IFyberUserSettings.IsPayingUser
    {
        get
        {
            return
                UserSettingsManager.Get<InAppPurchaseManager.PersistableState>().IsPayingUser;
        }
    }
}
