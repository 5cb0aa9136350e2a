// Stand-in for Spine-Unity's Spine.Unity.SkeletonRenderer: holds a skeleton (made in Awake), renders nothing.
using System;
using UnityEngine;

namespace Spine.Unity {

	[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
	public class SkeletonRenderer : MonoBehaviour {
		public SkeletonDataAsset skeletonDataAsset;

		[NonSerialized] public Skeleton skeleton;

		public virtual void Awake() {
			Initialize();
		}

		protected virtual void Initialize() {
			this.skeleton = new Skeleton(this.skeletonDataAsset != null ? this.skeletonDataAsset.GetSkeletonData(false) : new SkeletonData());
		}
	}
}
