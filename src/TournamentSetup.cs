using System;
using System.Collections.Generic;

/// <summary>
/// The tournaments' texts: each rank's name, the tutorial shown on joining, and the debriefing
/// message for each prize tier (best first).
/// </summary>
public class TournamentSetup : SingletonAsset<TournamentSetup>
{
	[Serializable]
	public class RankSetup
	{
		public TournamentRank rank;
		public string displayName;
	}

	[Serializable]
	public class TutorialStep
	{
		public string title;
		public string text;
	}

	public List<RankSetup> rankSetups;
	public List<TutorialStep> tutorialSteps;
	public List<TutorialStep> debriefingMessages;

	public RankSetup GetRankSetup(TournamentRank rank)
	{
		return rankSetups.Find(r => r.rank == rank);
	}

	// Null for a tier without a message, or no prize (-1).
	public TutorialStep GetDebriefingMessage(int prizeTier)
	{
		return prizeTier >= 0 && prizeTier < debriefingMessages.Count ? debriefingMessages[prizeTier] : null;
	}
}
