using System;
using System.IO;
using Synetro;
using Xunit;

public class TimedFeatureTests : LevelTest
{
	[Fact]
	public void AScheduledRunStartsOnlyForTheInstallsTargeting()
	{
		string run = "[{\"Name\":\"level-rush\",\"Start\":\"" + DateTime.UtcNow.AddHours(-1).ToString("o") + "\",\"End\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\",\"Targeting\":{\"network\":\"";
		File.WriteAllText(Path.Combine(dataFolder, "FeatureSchedule.json"), run + "Facebook\"}}]");
		Assert.False(FeatureManager.Instance.ShouldStart("level-rush"));
		File.WriteAllText(Path.Combine(dataFolder, "FeatureSchedule.json"), run + "Organic\"}}]");
		Assert.True(FeatureManager.Instance.ShouldStart("level-rush"));
	}
}
