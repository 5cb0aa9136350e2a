using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the level dots sit on one map.
/// </summary>
[Serializable]
public class MapViewSetup {
	public MapIdentifier mapIdentifier;
	public List<Vector2> dotPositions;
}
