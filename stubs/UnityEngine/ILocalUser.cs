// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: the game imports it and uses none of
// its types, so it holds only the local user's interface.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
	}
}
