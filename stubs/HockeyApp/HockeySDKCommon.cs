// Stand-in for the HockeyApp SDK's HockeySDKCommon: log lines kept with crash reports. No report is
// sent from here, so log lines go nowhere and errors go to the console.
public static class HockeySDKCommon
{
	public static void Log(string message)
	{
	}

	public static void LogError(string message)
	{
		UnityEngine.Debug.LogError(message);
	}
}
