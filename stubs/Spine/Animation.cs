// Stand-in for the Spine runtime's Spine.Animation: a named animation, its length and the events keyed in it.
using System.Collections.Generic;

namespace Spine {

	public class Animation {

		public Animation(string name, float duration) {
			this.Name = name;
			this.Duration = duration;
		}

		public string Name { get; private set; }

		public float Duration { get; set; }

		public List<Event> Events { get; } = new List<Event>();
	}
}
