// Stand-in for the Spine runtime's Spine.Event: an event keyed in an animation (never fired here).
namespace Spine {

	public class Event {

		public Event(EventData data) {
			this.Data = data;
		}

		public EventData Data { get; private set; }
	}
}
