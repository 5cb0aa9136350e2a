/*
 * Checks that an int, a bool and a string written through SynetroPlayerPrefs before
 * EngineHost.Reset restarts the engine over the same dataFolder read back unchanged afterwards,
 * and that GetBool gives its default for a key that was never written.
 */
using UnityEngine;
using Xunit;

public class PlayerPrefsTests : EngineTest
{
	[Fact]
	public void PrefsWrittenInOneRunAreReadInTheNext()
	{
		SynetroPlayerPrefs.SetInt("fails", 3);
		SynetroPlayerPrefs.SetBool("shown", true);
		SynetroPlayerPrefs.SetString("when", "2020-01-02 03:04:05");

		EngineHost.Reset(dataFolder, 1);

		Assert.Equal(3, SynetroPlayerPrefs.GetInt("fails", 0));
		Assert.True(SynetroPlayerPrefs.GetBool("shown", false));
		Assert.Equal("2020-01-02 03:04:05", SynetroPlayerPrefs.GetString("when", ""));
		Assert.False(SynetroPlayerPrefs.GetBool("never set", false));
	}
}
