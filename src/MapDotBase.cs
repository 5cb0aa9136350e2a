using UnityEngine;

/// <summary>
/// A dot on a map that stands for one level; MapStreamer places it and reports taps on it.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public abstract class MapDotBase : MonoBehaviour
{
	public abstract int LevelId { get; set; }

	public abstract bool IsCompleted { get; }

	public abstract bool IsUnlocked { get; }

	/// <summary>
	/// Called once the dot is placed on its map.
	/// </summary>
	public abstract void Initialize();

	public abstract void UpdateUI();
}
