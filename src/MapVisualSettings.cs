/*
 * Singleton asset loaded from its asset path that stores one animation curve.
 */
using UnityEngine;

[SingletonAssetPath("Assets/[Database]/Resources/MapVisualSettings.asset")]
public class MapVisualSettings : SingletonAsset<MapVisualSettings>
{
	public AnimationCurve avatarMoveCurve;
}
