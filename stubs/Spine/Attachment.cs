// Stand-in for the Spine runtime's Spine.Attachment: a named image a slot can show.
namespace Spine {

	public class Attachment {

		public Attachment(string name) {
			this.Name = name;
		}

		public string Name { get; private set; }
	}
}
