/*
 * Checks the unlock rules of the main level database, the gate manager and the crate's show rule.
 * Each test saves accomplishments on level proxies, then reads the managers or a map view made
 * straight from its resource, with no level flow running.
 */
using Spine.Unity;
using Synetro;
using UnityEngine;
using Xunit;

// The rules the map and the gates rest on.
public class MapRuleTests : LevelTest
{
	static MainLevelDatabase Main
	{
		get { return MapsAndLevelsBundle.Instance.GetLevelDatabase<MainLevelDatabase>(); }
	}

	[Fact]
	public void TheLevelAfterTheFarthestCompletedIsUnlockedAndCurrentUpToTheLast()
	{
		Assert.Equal(0, Main.GetFarthestUnlockedLevelIndex());
		Level(1).SaveSessionAccomplishment(100);
		// The farthest unlocked is one past the farthest completed, even with level 0 left undone:
		// completing index 1 gives 2.
		Assert.Equal(2, Main.GetFarthestUnlockedLevelIndex());
		Assert.True(Level(2).IsUnlocked);
		Assert.False(Level(3).IsUnlocked);
		Assert.False(Level(2).IsCompleted);

		Level(Gate + 1).SaveSessionAccomplishment(0);
		// Gate + 1 is the last level. Completing it leaves the farthest unlocked there, since
		// nothing lies past it.
		Assert.Equal(Gate + 1, Main.GetFarthestUnlockedLevelIndex());
	}

	[Fact]
	public void ACrateShowsBelowItsLevelAndWhileItsLevelIsStillToBeOpened()
	{
		// The map view is instantiated from its resource, not shown through the view manager, so
		// the crate is updated by calling UpdateUI directly.
		MapCrate crate = Object.Instantiate(Resources.Load<MainMapView>("MainMapView")).GetComponentInChildren<MapCrate>(true);
		GameObject spine = crate.GetComponentInChildren<SkeletonAnimation>(true).gameObject;
		Level(0).SaveSessionAccomplishment(100);
		crate.UpdateUI(false);
		Assert.True(spine.activeSelf);

		// Level 3 (the crate's ShowUntilLevelNumber) unlocked.
		Level(1).SaveSessionAccomplishment(100);
		crate.UpdateUI(true);
		Assert.True(spine.activeSelf);
		crate.UpdateUI(false);
		Assert.False(spine.activeSelf);
	}

	[Fact]
	public void OnlyAnUnopenedGateAtTheFarthestLevelIsCurrentAndItsKeysOpenIt()
	{
		Assert.False(GateManager.Instance.GetCurrentGate().IsValid);
		Assert.False(GateManager.Instance.CurrentGateComplete);

		// Keys won at another gate don't count for this one.
		UserSettingsManager.Get<GateManager.PersistableState>().gate = 9;
		UserSettingsManager.Get<GateManager.PersistableState>().keys = 1;
		// Completing the level before the gate makes the gate the farthest unlocked level, and so
		// the current gate.
		Level(Gate - 1).SaveSessionAccomplishment(100);
		Assert.Equal(Level(Gate), GateManager.Instance.GetCurrentGate());
		Assert.Equal(0, GateManager.Instance.Keys);
		Assert.Equal(0, GateManager.Instance.CurrentGateLevel.Index);
		Assert.False(GateManager.Instance.CurrentGateLevel.IsCompleted);
		Assert.False(GateManager.Instance.CurrentGateComplete);

		GateManager.Instance.AddKey(string.Empty);
		Assert.Equal(1, GateManager.Instance.Keys);
		Assert.True(GateManager.Instance.CurrentGateComplete);

		// Completing the gate level itself opens the gate, after which no gate is current.
		Level(Gate).SaveSessionAccomplishment(0);
		Assert.False(GateManager.Instance.GetCurrentGate().IsValid);
	}
}
