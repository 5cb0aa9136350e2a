using System;
using PuzzleGame;
using Synetro;

/// <summary>
/// The friends' challenge: open from ChallengeConfig's level while the config has it on and this
/// client's version of it has not expired; the places win the config's rewards by rank.
/// </summary>
public class ChallengeManager
{
	// The version of the challenge this client plays; the config says until when each runs.
	public const int Version = 1;

	readonly ChallengeUtils.IChallengeMapViewProvider provider;

	public static ChallengeManager Instance { get; private set; }

	public ChallengeManager(ChallengeUtils.IChallengeMapViewProvider provider)
	{
		Instance = this;
		this.provider = provider;
	}

	public ChallengeConfig Config
	{
		get { return ConfigurationManager.Get<ChallengeConfig>(); }
	}

	public DateTime ExpirationDate
	{
		get { return Config.GetExpirationDateForVersion(Version); }
	}

	public bool IsAvailable
	{
		get { return Config.IsAvailable && PlayerState.FarthestUnlockedLevelIndex + 1 >= Config.LevelNrRequiredForChallenge && DateTime.UtcNow < ExpirationDate; }
	}

	public void OpenChallenge()
	{
		if (IsAvailable)
		{
			UIViewManager.Instance.ShowView<ChallengeView>();
		}
	}

	// Competing takes the player's friends, so it starts at the Facebook login.
	public void Compete()
	{
		provider.ShowPlayWithFriendsView();
	}
}
