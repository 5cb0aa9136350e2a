using System.Linq;
using Spine.Unity;
using Synetro;
using UnityEngine;
using Xunit;

// The program's start (boot, story, intro), the main map with its dots, crate and doodad,
// and the gates.
public class MapTests : MapTest
{
	// Starts the program as the Player does: the boot scene's BootNormal makes the managers anew.
	static void Boot()
	{
		typeof(LevelRushManagerBase).GetProperty("Instance").SetValue(null, null);
		new GameObject("Boot").AddComponent<BootNormal>();
		Wait(1f);
	}

	static bool WaitFor(System.Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds && !condition(); t += 0.5f)
			Wait(0.5f);
		return condition();
	}

	static T Dot<T>(int index) where T : Component
	{
		return GameObject.Find("Dot" + index).GetComponent<T>();
	}

	// The crate's spine, shown while the crate is.
	static GameObject Crate
	{
		get { return GameObject.Find("Crate").GetComponentInChildren<SkeletonAnimation>(true).gameObject; }
	}

	[Fact]
	public void ANewPlayerSeesTheIntroPlaysLevel0AndTheOutroEndsOnTheMap()
	{
		LevelData(0).collectGoals[0].amount = 5;
		Boot();
		Assert.True(Open<StoryIntroView>());
		Wait(14f);
		Assert.False(Open<StoryIntroView>());
		Tap(40);
		Wait(3f);
		Click("BackgroundClicked");
		Wait(2f);
		TapGroupOf(MatchFlag.Red);
		Assert.True(WaitFor(Open<StoryOutroView>, 30f));
		Assert.True(Level(0).IsCompleted);
		Assert.True(Open<MainMapView>());
		Wait(20f);
		Assert.False(Open<StoryOutroView>());
		Assert.True(Open<MainMapView>());
		Assert.True(GameObject.Find("Dot1").activeInHierarchy);
	}

	[Fact]
	public void AReturningPlayerGetsTheIntroViewWhoseButtonLeadsToTheMap()
	{
		Level(0).SaveSessionAccomplishment(500);
		Boot();
		Assert.True(Open<IntroView>());
		Assert.False(Open<StoryIntroView>());
		Click("PlayClicked");
		Wait(3f);
		Assert.False(Open<IntroView>());
		Assert.True(Open<MainMapView>());
	}

	[Fact]
	public void TheMapShowsStarsLocksAndTheCurrentLevelAndOpensOnlyUnlockedDots()
	{
		MainMapView map = OpenMap(1);
		Assert.Equal(1, Dot<LevelDot>(0).stars.stars.Count(s => s.activeSelf));
		Assert.True(Dot<LevelDot>(1).enabledRoot.activeSelf);
		Assert.True(Dot<LevelDot>(2).disabledRoot.activeSelf);
		Assert.Equal(Dot<LevelDot>(1).transform.localPosition, map.GetComponent<PlayerAvatarMapLocation>().PlayerAvatar.localPosition);

		Commands.Tap("Dot2");
		Wait(2f);
		Assert.False(Open<LevelStartView>());
		Commands.Tap("Dot1");
		Wait(2f);
		Assert.Equal("Level 2", Label<LevelStartView>("levelLabel"));
		// The start view takes a tap on a dot under it: nothing opens over it.
		Commands.Tap("Dot0");
		Wait(2f);
		Assert.IsType<LevelStartView>(UIViewManager.Instance.TopLayer.View);
	}

	[Fact]
	public void WithNoLivesLeftADotOpensTheOutOfLivesView()
	{
		OpenMap(1);
		InventoryManager.Instance.SetAmount(InventoryItem.Life, 0, "test");
		Commands.Tap("Dot1");
		Wait(2f);
		Assert.True(Open<NoMoreLivesView>());
		Assert.False(Open<LevelStartView>());
	}

	[Fact]
	public void BackFromALevelTheMapMovesTheAvatarAndOpensTheNextStartViewAndTheCrate()
	{
		OpenMap(1);
		Assert.True(Crate.activeSelf);
		CompleteLevel(1);
		Click("NextButtonClicked");
		Wait(15f);
		SkipBoosterUnlocks();
		MainMapView map = UIViewManager.Instance.FindView<MainMapView>();
		Assert.Equal(Dot<LevelDot>(2).transform.localPosition, map.mapAvatarController.playerAvatar.localPosition);
		Assert.Equal("Level 3", Label<LevelStartView>("levelLabel"));
		// The crate of the level reached opens and stays open.
		Assert.False(Crate.activeSelf);

		// Once the level is reached, the crate no longer shows.
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(3f);
		Assert.False(Crate.activeSelf);
	}

	static MapPowerUpDoodad Doodad
	{
		get { return GameObject.Find("Doodad").GetComponent<NinjaUI.UIButton>().receiver.GetComponent<MapPowerUpDoodad>(); }
	}

	[Fact]
	public void TheDoodadTellsItsFeaturesLevelWhileLockedAndPlaysOnceUnlocked()
	{
		OpenMap(1);
		// The daily quests unlock at LevelRequiredForDailyQuests: the doodad asks to complete the level before it.
		int dailyQuests = Synetro.ConfigurationManager.Get<DailyQuestConfig>().LevelRequiredForDailyQuests;
		Assert.Equal((dailyQuests - 1).ToString(), Doodad.levelRequirementLabel.text);
		// Locked, a tap shows the hint.
		Assert.True(Doodad.questionMarkSlab.gameObject.activeSelf);
		Commands.Tap("Doodad");
		Wait(1f);
		Assert.True(Doodad.speechBubble.gameObject.activeSelf);

		// Its feature's level reached, the map shows it open and a tap plays it.
		OpenMap(dailyQuests - 1);
		Assert.False(Doodad.questionMarkSlab.gameObject.activeSelf);
		Commands.Tap("Doodad");
		Wait(1f);
		Assert.False(Doodad.speechBubble.gameObject.activeSelf);
	}

	[Fact]
	public void TheGateLevelGivesAKeyAndTheCompletedGateOpensOntoTheLevelBeyondIt()
	{
		// Tournaments unlocked on the way there.
		UserSettingsManager.Get<TournamentManager.PersistableState>().Unlocked = true;
		OpenMap(Gate);
		Level gateLevel = (Level)GateManager.Instance.CurrentGateLevel.LevelAsset;
		gateLevel.collectGoals.RemoveRange(1, gateLevel.collectGoals.Count - 1);
		gateLevel.collectGoals[0].amount = 2;
		Commands.Tap("Dot" + Gate);
		Wait(2f);
		Click("ContinueClicked");
		Wait(3f);
		Assert.Equal("Gate level", Label<LevelStartView>("levelLabel"));
		Click("StartLevel");
		Wait(3f);
		if (Open<LevelObjectiveView>())
			Click("CloseClicked");
		Wait(2f);
		TapGroupOf(gateLevel.collectGoals[0].pieceId.MatchFlag);
		Wait(40f);
		Click("NextButtonClicked");
		Wait(5f);

		Assert.True(Open<GateView>());
		Assert.Equal(1, GateManager.Instance.Keys);
		Assert.True(GateManager.Instance.CurrentGateComplete);
		Click("ContinueClicked");
		Wait(3f);
		Assert.True(Open<GateUnlockedView>());
		Assert.True(Level(Gate).IsCompleted);
		Assert.False(GateManager.Instance.GetCurrentGate().IsValid);

		// Past the review prompt, the map walks the avatar to the level beyond the gate and opens it.
		Click("Dismiss");
		Wait(3f);
		Click("LaterClicked");
		Wait(3f);
		SkipMapPopups();
		MainMapView map = UIViewManager.Instance.FindView<MainMapView>();
		Assert.Equal(Dot<LevelDot>(Gate + 1).transform.localPosition, map.mapAvatarController.playerAvatar.localPosition);
		Assert.Equal("Level " + (Gate + 2), Label<LevelStartView>("levelLabel"));
		Click("StartLevel");
		Wait(3f);
		Assert.Equal(Level(Gate + 1), Session.Level);
	}

	[Fact]
	public void AGateWithAllItsKeysOpensFromTheMap()
	{
		OpenMap(Gate);
		GateManager.Instance.AddKey(string.Empty);
		Commands.Tap("Dot" + Gate);
		Wait(2f);
		Click("ContinueClicked");
		Wait(3f);
		Assert.True(Open<GateUnlockedView>());
		Assert.True(Level(Gate).IsCompleted);
		Assert.True(Dot<LevelDot>(Gate + 1).enabledRoot.activeSelf);
		Click("Dismiss");
		Commands.Tap("Dot" + (Gate + 1));
		Wait(2f);
		Assert.Equal("Level " + (Gate + 2), Label<LevelStartView>("levelLabel"));
	}

	[Fact]
	public void AGateThatIsNotTheCurrentOneIsRefused()
	{
		OpenMap(Gate + 1);
		Commands.Tap("Dot" + Gate);
		Wait(2f);
		Assert.False(Open<GateView>());
	}
}
