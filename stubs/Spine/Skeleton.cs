// Stand-in for the Spine runtime's Spine.Skeleton: holds the skin and slot attachments set on it, draws nothing.
using System.Collections.Generic;

namespace Spine {

	public class Skeleton {
		public SkeletonData data;
		public string skinName;
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public Skeleton(SkeletonData data) {
			this.data = data;
		}

		public SkeletonData Data {
			get { return this.data; }
		}

		/// <summary>
		/// Null for a slot that nothing has set an attachment on.
		/// </summary>
		public Slot FindSlot(string slotName) {
			Slot slot;
			this.slots.TryGetValue(slotName, out slot);
			return slot;
		}

		public void SetSkin(string skinName) {
			this.skinName = skinName;
		}

		/// <summary>
		/// A null attachment name empties the slot.
		/// </summary>
		public void SetAttachment(string slotName, string attachmentName) {
			Slot slot = FindSlot(slotName);
			if (slot == null) {
				slot = new Slot(slotName);
				this.slots[slotName] = slot;
			}
			slot.attachment = attachmentName == null ? null : new Attachment(attachmentName);
		}
	}
}
