using UnityEngine;

/// <summary>
/// Marks where the player is on the map: the farthest unlocked level.
/// </summary>
public class PlayerAvatarMapLocation : MonoBehaviour
{
	[SerializeField] private Transform playerAvatar;

	MapAvatarController.IDataRetriever dataRetriever;

	public Transform PlayerAvatar
	{
		get { return playerAvatar; }
	}

	public void Initialize(MapAvatarController.IDataRetriever dataRetriever)
	{
		this.dataRetriever = dataRetriever;
		playerAvatar.SetParent(dataRetriever.GetAvatarRoot, false);
		UpdatePlayerAvatar();
	}

	public void UpdatePlayerAvatar()
	{
		playerAvatar.localPosition = dataRetriever.GetDotPosition(dataRetriever.GetFarthestUnlockedLevel);
	}
}
