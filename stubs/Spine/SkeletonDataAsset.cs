// Stand-in for Spine-Unity's Spine.Unity.SkeletonDataAsset: the skeleton asset's settings, and in
// place of its skeleton file the animations' lengths and the events keyed in them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity {

	public class SkeletonDataAsset : ScriptableObject {
		public float defaultMix;
		public List<AnimationInfo> animations;

		[Serializable]
		public class AnimationInfo {
			public string name;
			public float duration;
			public List<EventInfo> events;
		}

		[Serializable]
		public class EventInfo {
			public string name;
			public float time;
		}

		public SkeletonData GetSkeletonData(bool quiet) {
			var data = new SkeletonData();
			foreach (AnimationInfo info in this.animations) {
				var animation = new Animation(info.name, info.duration);
				foreach (EventInfo e in info.events) {
					animation.Events.Add(new Event(e.time, new EventData(e.name)));
				}
				data.Animations.Add(animation);
			}
			return data;
		}
	}
}
