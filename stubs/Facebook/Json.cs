// Stand-in for the Facebook SDK's Facebook.MiniJSON: the game imports the namespace and calls none
// of it, and no other part of the SDK is used.
namespace Facebook.MiniJSON
{
	public static class Json
	{
	}
}
