using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset behind a LevelProxy: what every kind of level has, whatever its game rules.
/// </summary>
public abstract class LevelAssetBase : ScriptableObject {
	// Points needed for one, two and three stars, ascending.
	public List<int> starThresholds;
}
