using Synetro;
using UnityEngine;

/// <summary>
/// A player's avatar on a map.
/// </summary>
public class MapAvatar : MonoBehaviour
{
	/// <summary>
	/// Where an avatar finds its player's picture.
	/// </summary>
	public interface IDataRetriever
	{
		FacebookClient FacebookClient { get; }
	}
}
