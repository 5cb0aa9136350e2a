/*
 * Gives the notification-prompt manager its configuration from the configuration manager, and
 * fetches the OneSignal manager from the director on each access.
 */
using Synetro;

public class AskForNotificationProvider : AskForNotificationManager.IAskForNotificationManagerProvider
{
    AskForNotificationManager.AskForNotificationConfig AskForNotificationManager.IAskForNotificationManagerProvider.Config
    {
        get
        {
            return ConfigurationManager.Get<AskForNotificationManager.AskForNotificationConfig>();
        }
    }

    public OneSignalManager OneSignalManager
    {
        get
        {
            return Director.Get<OneSignalManager>();
        }
    }
}
