using System.Collections.Generic;
using UnityEngine;

// this is the same as normal except it shouldn't be able to be normal matched
// used for pieces that pour off, so they don't count as part of a normal when they're still up near the top
public class BonusDrop : Normal {
	public override bool IsShuffleable {
		get {
			return false;
		}
	}

	/// <summary>
	/// Skips Normal's handling. RefreshCluster still records CurrentClusterSize.
	/// </summary>
	protected override void ClusterRefreshed(List<Hex> cluster) {
		// don't do anything, the normal will handle the sizes!
	}

	public override PieceId CollectTypeId {
		get {
			// Collected as a Normal of the same match flag, so it counts toward Normal goals.
			return new PieceId(typeof(Normal).Name, MatchFlag);
		}
	}
}
