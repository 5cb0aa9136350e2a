using System.Collections;
using System.Collections.Generic;

namespace Fibers {

	/// <summary>
	/// A piece of top-level game logic (boot, a level, a story). One flow runs at a time, on a
	/// fiber stepped every frame; when its Logic ends, the next queued flow starts.
	/// </summary>
	public abstract class Flow {

		private static readonly Fiber fiber = new Fiber(FiberBucket.Update);
		private static readonly Queue<Flow> queue = new Queue<Flow>();
		private static Flow current;

		/// <summary>
		/// The running flow, or null when none runs.
		/// </summary>
		public static Flow Current {
			get { return current; }
		}

		protected abstract IEnumerator Logic();

		/// <summary>
		/// Terminates the running flow, which runs its OnExit handlers, and starts flow in its place.
		/// Queued flows stay queued.
		/// </summary>
		public static void Start(Flow flow) {
			fiber.Terminate();
			current = flow;
			fiber.Start(RunFlows());
		}

		/// <summary>
		/// Queues flow to start when the running flow ends, or starts it now if none runs.
		/// </summary>
		public static void Enqueue(Flow flow) {
			if (current == null) {
				Start(flow);
			}
			else {
				queue.Enqueue(flow);
			}
		}

		private static IEnumerator RunFlows() {
			yield return new Fiber.OnExit(() => current = null);
			while (current != null) {
				yield return current.Logic();
				current = queue.Count > 0 ? queue.Dequeue() : null;
			}
		}
	}
}
