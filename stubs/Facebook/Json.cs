// Stand-in for the Facebook SDK's Facebook.MiniJSON: the game imports the namespace and calls none
// of it.
namespace Facebook.MiniJSON
{
	public static class Json
	{
	}
}
