// Stand-in for the Spine runtime's Spine.EventData: the name of an animation event.
namespace Spine {

	public class EventData {

		public EventData(string name) {
			this.Name = name;
		}

		public string Name { get; private set; }
	}
}
