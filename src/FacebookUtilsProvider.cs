/*
 * Gives the Facebook utilities the cloud client, a fixed product name and the Facebook client, and
 * syncs user settings after a successful login.
 */
using System.Collections;
using Synetro;

public class FacebookUtilsProvider : DialogViewProvider, FacebookUtils.IFacebookUtilsProvider
{
    public FacebookUtilsProvider()
    {
    }

    CloudClientBase FacebookUtils.IFacebookUtilsProvider.CloudClient
    {
        get
        {
            return CloudClient.Instance;
        }
    }

    string FacebookUtils.IFacebookUtilsProvider.ProductName
    {
        get
        {
            return "Bee Brilliant Blast";
        }
    }

    /// <summary>
    /// Yielding the sync coroutine makes the login flow wait until the user settings have finished
    /// syncing.
    /// </summary>
    IEnumerator FacebookUtils.IFacebookUtilsProvider.PostSuccessfulLogin()
    {
        yield return UserSettingsManager.Instance.SyncUserSettingsCr();
    }

    /// <summary>
    /// Looked up from the director on every access rather than cached.
    /// </summary>
    public FacebookClient FacebookClient
    {
        get
        {
            return Director.Get<FacebookClient>();
        }
    }
}
