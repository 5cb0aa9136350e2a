using UnityEngine;

/// <summary>
/// The bonus drop button of the map: its label counts the drops towards the prize.
/// </summary>
public class BonusDropMapButton : MonoBehaviour {
	public UILabel label;
}
