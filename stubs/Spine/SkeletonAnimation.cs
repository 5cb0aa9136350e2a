// Stand-in for Spine-Unity's Spine.Unity.SkeletonAnimation: advances its AnimationState each frame, poses nothing.
using System;
using UnityEngine;

namespace Spine.Unity {

	public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation {
		[NonSerialized] public Spine.AnimationState state;

		[SerializeField] string _animationName;

		public event UpdateBonesDelegate UpdateComplete;

		public string AnimationName {
			get { return this._animationName; }
			// Only stores the name, unlike Spine-Unity, whose setter also plays the animation on
			// track 0 or clears that track.
			set { this._animationName = value; }
		}

		protected override void Initialize() {
			base.Initialize();
			this.state = new Spine.AnimationState(this.skeleton.data);
		}

		void Update() {
			Update(Time.deltaTime);
		}

		public void Update(float deltaTime) {
			this.state.Update(deltaTime);
			if (this.UpdateComplete != null) {
				this.UpdateComplete(this);
			}
		}
	}
}
