using UnityEngine;

/// <summary>
/// A button at a side of the map. The map's buttons view shows it while VisibilityChecker, given
/// the button's Data, says so, and places it by its Side and Size.
/// </summary>
public abstract class SideMapButton : MonoBehaviour
{
	public enum AreaSide
	{
		Left,
		Right
	}

	public abstract AreaSide Side { get; }

	public abstract bool VisibilityChecker(object data);

	public abstract Vector2 Size { get; }

	public abstract object Data { get; }
}
