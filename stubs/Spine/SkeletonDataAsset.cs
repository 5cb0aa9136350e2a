// Stand-in for Spine-Unity's Spine.Unity.SkeletonDataAsset: the skeleton asset's settings.
using UnityEngine;

namespace Spine.Unity {

	public class SkeletonDataAsset : ScriptableObject {
		public float defaultMix;
	}
}
