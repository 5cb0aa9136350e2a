/*
 * Gives the game session manager its configuration and reports that the player is on a map
 * whenever a MapView can be found.
 */
using Synetro;

class GameSessionManagerProvider : GameSessionManager.IGameSessionManagerProvider
{
    GameSessionConfig GameSessionManager.IGameSessionManagerProvider.Configuration
    {
        get
        {
            return Synetro.ConfigurationManager.Get<GameSessionConfig>();
        }
    }

    bool GameSessionManager.IGameSessionManagerProvider.IsOnAMap
    {
        get
        {
            return UIViewManager.Instance.FindView<MapView>() != null;
        }
    }
}
