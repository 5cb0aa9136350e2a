using System.Collections;
using Synetro;

/// <summary>
/// Logging the player in to Facebook: the session, then the Facebook user registered on the game's
/// cloud server, then what the game does after a login.
/// </summary>
public static class FacebookUtils
{
	public interface IFacebookUtilsProvider
	{
		CloudClientBase CloudClient { get; }
		string ProductName { get; }
		IEnumerator PostSuccessfulLogin();
		FacebookClient FacebookClient { get; }
	}

	static IFacebookUtilsProvider provider;

	public static void Initialize(IFacebookUtilsProvider facebookUtilsProvider)
	{
		provider = facebookUtilsProvider;
	}

	public static bool IsLoggedInAndUserRegistered
	{
		get { return provider.FacebookClient.IsSessionValid && provider.CloudClient.RegisteredFacebookId == provider.FacebookClient.UserId; }
	}

	public static IEnumerator Login()
	{
		yield return provider.FacebookClient.Login();
		if (!provider.FacebookClient.IsSessionValid)
		{
			var vs = DialogViews.ShowMessageBox(L.Get("Facebook"), string.Format(L.Get("{0} could not log in to Facebook."), provider.ProductName), L.Get("OK"), null);
			yield return DialogViews.WaitForClosingView(vs);
			yield break;
		}
		yield return provider.CloudClient.RegisterFacebookUser(provider.FacebookClient.UserId);
		yield return provider.PostSuccessfulLogin();
	}
}
