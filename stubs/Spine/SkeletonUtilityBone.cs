// Stand-in for Spine-Unity's Spine.Unity.SkeletonUtilityBone: a transform tied to a bone (Follow) or driving it (Override); holds the mode only.
using UnityEngine;

namespace Spine.Unity {

	public class SkeletonUtilityBone : MonoBehaviour {
		public enum Mode {
			Follow,
			Override
		}

		public Mode mode;

		public void DoUpdate() {
		}
	}
}
