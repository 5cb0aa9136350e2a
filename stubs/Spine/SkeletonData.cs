// Stand-in for the Spine runtime's Spine.SkeletonData: the animations of a skeleton (none unless added).
using System.Collections.Generic;

namespace Spine {

	public class SkeletonData {
		readonly List<Animation> animations = new List<Animation>();

		public List<Animation> Animations {
			get { return this.animations; }
		}

		public Animation FindAnimation(string animationName) {
			foreach (Animation animation in this.animations) {
				if (animation.Name == animationName) {
					return animation;
				}
			}
			return null;
		}
	}
}
