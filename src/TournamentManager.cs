using System;
using System.Collections;
using PuzzleGame;
using Synetro;
using Synetro.Integration;

/// <summary>
/// The tournaments. They unlock at TournamentConfig's level with three free bronze tickets. A ticket
/// of a rank joins that rank's tournament on the server with the config's tournament lives; a won
/// level's score is sent on the next status refresh, and once the tournament has ended the player's
/// place gives the rank's prize.
/// </summary>
public class TournamentManager : MapPopupManager.IMapPopup
{
	public interface ITournamentUIProvider
	{
		LevelProxy GetTournamentLevel(int index, int period);
		void ScheduleNotificationWhenTournamentIsJoinable(DateTime utcEndTime);
		IEnumerator ShowUnlockedMessage();
	}

	public interface IFlowProvider
	{
		IEnumerator ShowTournamentEnded();
		IEnumerator JoinNewTournament();
		IEnumerator ShowReward(TournamentPrizeConfig reward);
	}

	[SettingsProvider("tm")]
	public class PersistableState
	{
		[JsonSerializable("u")]
		public bool Unlocked { get; set; }

		[JsonSerializable("l")]
		public int Lives { get; set; }

		// The period of the last tournament whose end was settled on this device.
		[JsonSerializable("sp")]
		public int SettledPeriod { get; set; }

		[JsonSerializable("us")]
		public LocalScore UnsubmittedScore { get; set; }
	}

	// TournamentLogic runs the flows through its own copy of IFlowProvider.
	class FlowProvider : TournamentLogic.IFlowProvider
	{
		readonly IFlowProvider provider;

		public FlowProvider(IFlowProvider provider)
		{
			this.provider = provider;
		}

		public IEnumerator ShowTournamentEnded() { return provider.ShowTournamentEnded(); }

		public IEnumerator JoinNewTournament() { return provider.JoinNewTournament(); }

		public IEnumerator ShowReward(TournamentPrizeConfig reward) { return provider.ShowReward(reward); }
	}

	const int FreeTickets = 3;

	readonly ITournamentUIProvider uiProvider;

	public static TournamentManager Instance { get; private set; }

	public TournamentCloud Cloud { get; private set; }

	public TournamentManager(ITournamentUIProvider uiProvider)
	{
		Instance = this;
		this.uiProvider = uiProvider;
		Cloud = new TournamentCloud();
		MapPopupManager.Instance.RegisterPopupObject(this);
	}

	static PersistableState State
	{
		get { return UserSettingsManager.Get<PersistableState>(); }
	}

	static TournamentConfig Config
	{
		get { return ConfigurationManager.Get<TournamentConfig>(); }
	}

	public bool IsUnlocked
	{
		get { return State.Unlocked; }
	}

	public int Lives
	{
		get { return State.Lives; }
	}

	public void UseLife()
	{
		State.Lives--;
		UserSettingsManager.Instance.SaveLocalSettings();
	}

	public LocalScore PersistedUnsubmittedScore
	{
		get { return State.UnsubmittedScore; }
		set
		{
			State.UnsubmittedScore = value;
			UserSettingsManager.Instance.SaveLocalSettings();
		}
	}

	/// <summary>
	/// Unlocks tournaments once the player unlocks their level: the free tickets, then the message.
	/// </summary>
	public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
	{
		if (State.Unlocked || unlockedLevelIndex < 0 || unlockedLevelIndex + 1 < Config.LevelNrRequiredForTournament)
		{
			return;
		}
		State.Unlocked = true;
		InventoryManager.Instance.Add(InventoryItem.TicketBronze, FreeTickets, "TournamentUnlocked");
		popupFlow.AddPopup(uiProvider.ShowUnlockedMessage());
	}

	/// <summary>
	/// Sends the unsubmitted score, then reads the tournament's status.
	/// </summary>
	public IEnumerator UpdateStatusOrShowDialog(Action<bool> didSucceed)
	{
		Cloud.UpdateStatus(TournamentServer.GetStatus());
		LocalScore score = PersistedUnsubmittedScore;
		if (score != null)
		{
			// A score from a tournament that has ended since is not counted.
			if (Cloud.TournamentActive)
			{
				TournamentServer.SubmitScore(score.Leaderboard, score.Score);
				Cloud.UpdateStatus(TournamentServer.GetStatus());
			}
			PersistedUnsubmittedScore = null;
		}
		didSucceed(true);
		yield break;
	}

	public IEnumerator StartFlow(IFlowProvider flowProvider, Action<bool> didSucceed)
	{
		return TournamentLogic.Logic(new FlowProvider(flowProvider), didSucceed);
	}

	public IEnumerator EndFlow(IFlowProvider flowProvider)
	{
		return TournamentLogic.EndTournamentAndGiveReward(new FlowProvider(flowProvider));
	}

	/// <summary>
	/// Spends a ticket of the rank on joining its tournament. False without one.
	/// </summary>
	public bool JoinTournament(TournamentRank rank)
	{
		InventoryItem ticket = GetTicket(rank);
		if (InventoryManager.Instance.GetAmount(ticket) <= 0)
		{
			return false;
		}
		InventoryManager.Instance.Consume(ticket, 1, "TournamentJoined");
		State.Lives = Config.Lives;
		UserSettingsManager.Instance.SaveLocalSettings();
		Cloud.UpdateStatus(TournamentServer.Join(rank.ToString()));
		uiProvider.ScheduleNotificationWhenTournamentIsJoinable(Cloud.Status.End);
		return true;
	}

	public static InventoryItem GetTicket(TournamentRank rank)
	{
		return "Ticket" + rank;
	}

	/// <summary>
	/// Settles the ended tournament on this device and adds the prize for the player's place. False
	/// when the prize was already claimed; the prize is null when the place wins none.
	/// </summary>
	public bool TryClaimRewardAndAddToInventory(out TournamentPrizeConfig prize)
	{
		State.SettledPeriod = Cloud.Status.Period;
		UserSettingsManager.Instance.SaveLocalSettings();
		prize = null;
		if (!TournamentServer.ClaimPrize())
		{
			return false;
		}
		int position = Cloud.Position;
		prize = GetRewardsForTournamentRank(GetCurrentRank()).Prizes.Find(p => position <= p.MaxPosition);
		if (prize != null)
		{
			foreach (ItemAmount item in prize.Rewards)
			{
				InventoryManager.Instance.Add(item.ItemId, item.Amount, "TournamentPrize");
			}
		}
		return true;
	}

	// Bronze until a tournament has been joined.
	public TournamentRank GetCurrentRank()
	{
		return Cloud.Status != null ? (TournamentRank)Enum.Parse(typeof(TournamentRank), Cloud.Status.Rank) : TournamentRank.Bronze;
	}

	public TournamentRankConfig GetRewardsForTournamentRank(TournamentRank rank)
	{
		return Config.Ranks.Find(r => r.Rank == rank);
	}

	/// <summary>
	/// The levels open one after another: the highest unlocked is the first without a score.
	/// </summary>
	public int GetHighestUnlockedLevel()
	{
		int level = 0;
		while (GetScore(level) > 0)
		{
			level++;
		}
		return level;
	}

	// The player's best score sent for the level in the tournament joined, 0 without one.
	public int GetScore(int level)
	{
		int score = 0;
		if (Cloud.TournamentJoined)
		{
			Cloud.Status.Scores[TournamentServer.Player].TryGetValue(level.ToString(), out score);
		}
		return score;
	}

	public LevelProxy GetLevelFromDotId(int dotId)
	{
		return uiProvider.GetTournamentLevel(dotId, Cloud.Status.Period);
	}
}
