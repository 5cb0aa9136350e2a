// Stand-in for the Spine runtime's Spine.Event: an event keyed in an animation at its time.
namespace Spine {

	public class Event {

		public Event(float time, EventData data) {
			this.Time = time;
			this.Data = data;
		}

		public float Time { get; private set; }

		public EventData Data { get; private set; }
	}
}
