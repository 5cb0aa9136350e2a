// Stand-in for Unity's UnityEngine.Application.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		// No browser or store here: the address is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("Opened URL " + url);
		}
	}
}
