// Stand-in for the Spine runtime's Spine.Slot: holds the attachment it shows.
namespace Spine {

	public class Slot {
		public Attachment attachment;

		public Slot(string name) {
			this.Name = name;
		}

		public string Name { get; private set; }
	}
}
