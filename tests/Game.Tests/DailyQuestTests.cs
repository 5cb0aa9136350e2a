/*
 * Plays the daily quest from the map and checks its lock level, its completion and retry flows,
 * the missed-days message, the unlock announcement and the daily turn of quest levels. The quest's
 * level is unloaded before its asset is read and edited, so the quest played afterwards has the
 * edited goals or moves.
 */
using System;
using System.Linq;
using Fibers;
using Synetro;
using Xunit;

public class DailyQuestTests : MapTest
{
	// The day's quest level with one easy goal, as LevelData does for the map's levels.
	static Level QuestData()
	{
		LevelProxy quest = DailyQuestManager.Instance.CurrentDailyQuestLevel;
		quest.UnLoad();
		Level data = (Level)quest.LevelAsset;
		// Keeps only the first goal and lowers it to 2, so one tap on a group of that colour can
		// finish the quest.
		data.collectGoals.RemoveRange(1, data.collectGoals.Count - 1);
		data.collectGoals[0].amount = 2;
		return data;
	}

	// Opens the quest from the map's button and plays it past its start view.
	static void PlayQuest()
	{
		OpenMap(3);
		Click("DailyQuestClicked");
		Click("PlayClicked");
		Wait(2f);
		Assert.Equal("Daily Quest", Label<LevelStartView>("levelLabel"));
		Click("StartLevel");
		Wait(3f);
		// The objective view may not open, so it is closed only when shown.
		if (Open<LevelObjectiveView>())
			Click("CloseClicked");
		Wait(2f);
	}

	static int Today
	{
		// The cast truncates, so part of a day counts as the previous whole day.
		get { return (int)(DateTime.UtcNow - DateHelper.DefaultTime).TotalDays; }
	}

	[Fact]
	public void BelowTheirLevelTheLockedViewNamesIt()
	{
		OpenMap(2);
		Click("DailyQuestClicked");
		Assert.Equal("Daily Quests are locked until level 4", Label<DailyQuestLockedView>("description"));
		Assert.False(Open<DailyQuestView>());
	}

	[Fact]
	public void AWonQuestIsSubmittedAndShowsTheCompletedView()
	{
		Level data = QuestData();
		PlayQuest();
		TapGroupOf(data.collectGoals[0].pieceId.MatchFlag);
		Wait(40f);
		Assert.True(Open<DailyQuestCompletedView>());
		Assert.True(DailyQuestManager.Instance.IsCurrentDailyQuestCompleted);
		Assert.True(DailyQuestManager.Instance.CurrentDailyQuestLevel.Points > 0);
		Click("CloseClicked");
		Assert.Equal("Quest completed! Come back tomorrow.", Label<DailyQuestView>("statusLabel"));
		Click("PlayClicked");
		Wait(2f);
		Assert.False(Open<LevelStartView>());
	}

	[Fact]
	public void ARetryAfterAFailRestartsTheQuestFlow()
	{
		// The quest's own goal, which no single group of the start board reaches.
		LevelProxy quest = DailyQuestManager.Instance.CurrentDailyQuestLevel;
		quest.UnLoad();
		((Level)quest.LevelAsset).moves = 1;
		// With one move the single tap fails the quest, and giving up then retrying must start a
		// new DailyQuestFlow on the quest's start view.
		PlayQuest();
		TapGroupOf(GroupCell().piece.MatchFlag);
		Wait(2f);
		Click("GiveUpClicked");
		Wait(3f);
		Click("RetryButtonClicked");
		Wait(5f);
		Assert.IsType<DailyQuestFlow>(Flow.Current);
		Assert.Equal("Daily Quest", Label<LevelStartView>("levelLabel"));
		Assert.False(DailyQuestManager.Instance.IsCurrentDailyQuestCompleted);
	}

	[Fact]
	public void MissedDaysAreToldOnce()
	{
		// A completion three days ago leaves the two days between as missed; after two dismissals
		// the message must not come back.
		UserSettingsManager.Get<DailyQuestManager.PersistableState>().LastCompletedDay = Today - 3;
		OpenMap(3);
		Click("DailyQuestClicked");
		Assert.Equal("You missed 2 daily quests!", Label<DailyQuestInfoDaysView>("message"));
		Click("DismissClicked");
		Click("DismissClicked");
		Click("DailyQuestClicked");
		Assert.True(Open<DailyQuestView>());
		Assert.False(Open<DailyQuestInfoDaysView>());
	}

	[Fact]
	public void ReachingTheirLevelTellsTheyAreUnlockedAndTheQuestViewOpensTheOneStartView()
	{
		OpenMap(2);
		CompleteLevel(2);
		Click("NextButtonClicked");
		Wait(15f);
		SkipBoosterUnlocks();
		Click("Dismiss");
		Wait(2f);
		Assert.True(Open<DailyQuestView>());
		Assert.False(Open<LevelStartView>());
		Click("DismissClicked");
		Wait(3f);
		// Exactly one LevelStartView layer may be on the stack once the quest view is dismissed.
		Assert.Equal(1, UIViewManager.Instance.LayersTopFirst.Count(l => l.View is LevelStartView));
		Assert.Equal("Level 4", Label<LevelStartView>("levelLabel"));
	}

	[Fact]
	public void TheQuestChangesEachDayInTurn()
	{
		// The quest index is the day count modulo 3, so day 10 gives index 1.
		Assert.Equal(Today % 3, DailyQuestManager.Instance.CurrentDailyQuestLevel.Index);
		Assert.IsType<DailyQuestLevelDatabase>(DailyQuestManager.Instance.CurrentDailyQuestLevel.LevelCollection);
	}
}
