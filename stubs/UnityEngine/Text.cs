// Stand-in for Unity's UnityEngine.UI namespace: the game imports it and uses none of its types,
// so it holds only an empty Text.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
	}
}
