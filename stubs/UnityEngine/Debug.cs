// Stand-in for Unity's UnityEngine.Debug: writes to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Log("Exception: " + exception);
		}
	}
}
