/*
 * When the component is enabled, it plays the configured Spine animation on track 0, but only if
 * skeleton data is loaded.
 */
using UnityEngine;

public class PlaySpineAnimation : MonoBehaviour {
	public SkeletonAnimation spine;
	public string animationName;
	public bool loop;
	void OnEnable () {
		if(spine.skeleton!=null && spine.skeleton.data!=null)
			spine.PlayAnimation(0, animationName, loop, false);	
	}
}
