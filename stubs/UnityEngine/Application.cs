// Stand-in for Unity's UnityEngine.Application.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
	}
}
