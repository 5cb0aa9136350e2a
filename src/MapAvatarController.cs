using System.Collections;
using UnityEngine;

/// <summary>
/// Stands the player's avatar on a level dot of the map and walks it from dot to dot.
/// </summary>
public class MapAvatarController : MonoBehaviour
{
	/// <summary>
	/// What the avatars need to know of the map.
	/// </summary>
	public interface IDataRetriever
	{
		// In the space of GetAvatarRoot.
		Vector3 GetDotPosition(int dotIndex);
		int GetFarthestUnlockedLevel { get; }
		AnimationCurve GetMovementCurve { get; }
		Transform GetAvatarRoot { get; }
	}

	public Transform playerAvatar;

	IDataRetriever dataRetriever;
	// -1 stands for the farthest unlocked level.
	int playerDotIndex = -1;

	public void Initialize(IDataRetriever dataRetriever)
	{
		this.dataRetriever = dataRetriever;
		playerAvatar.SetParent(dataRetriever.GetAvatarRoot, false);
	}

	/// <summary>
	/// Puts the player's avatar on the dot, or on the farthest unlocked level for -1.
	/// </summary>
	public void UpdatePlayerAvatar(int dotIndex)
	{
		playerDotIndex = dotIndex;
		playerAvatar.localPosition = dataRetriever.GetDotPosition(PlayerDot);
	}

	/// <summary>
	/// Places the other players' (friends') avatars around the player's dot. The map has no data
	/// of other players, so there are none to place.
	/// </summary>
	public void UpdateOtherAvatars(int playerDotIndex)
	{
	}

	public void UpdateAllAvatars()
	{
		UpdatePlayerAvatar(playerDotIndex);
		UpdateOtherAvatars(playerDotIndex);
	}

	/// <summary>
	/// Walks the player's avatar from where it stands to the dot along the movement curve.
	/// </summary>
	public IEnumerator MovePlayerAvatar(int dotIndex)
	{
		Vector3 from = playerAvatar.localPosition;
		playerDotIndex = dotIndex;
		yield return FiberAnimation.MoveLocalTransform(playerAvatar, from, dataRetriever.GetDotPosition(dotIndex), dataRetriever.GetMovementCurve);
	}

	int PlayerDot
	{
		get { return playerDotIndex < 0 ? dataRetriever.GetFarthestUnlockedLevel : playerDotIndex; }
	}
}
