/*
 * Every LateUpdate, including in edit mode, this shows or hides the target depending on whether
 * the named Spine slot has an attachment. It looks the slot up once and caches it, retrying each
 * frame until it is found.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

[ExecuteInEditMode]
public class BoneGameObjectEnabler : MonoBehaviour
{
	public SkeletonRenderer skeletonRenderer;
	public string slotName;
	public GameObject target;

	private Slot slot;

	public void LateUpdate()
	{
		if (slot == null) {
			if (string.IsNullOrEmpty(slotName)) {
				return;
			}

			slot = skeletonRenderer.skeleton.FindSlot(slotName);
			if (slot == null) {
				return;
			}
		}

		if (target == null) {
			return;
		}

		target.SetActive(slot.attachment != null);
    }
}
