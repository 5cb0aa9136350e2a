/// <summary>
/// The game's push notifications through OneSignal.
/// </summary>
public class OneSignalManager
{
	// Opens the system's permission prompt.
	public void RegisterForPushNotifications()
	{
		OneSignal.RegisterForPushNotifications();
	}
}
