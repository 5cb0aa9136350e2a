using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers {

	/// <summary>
	/// Runs any number of coroutines, each on its own fiber in the runner's bucket.
	/// </summary>
	public class FiberRunner {

		private readonly FiberBucket bucket;
		private readonly List<Fiber> fibers = new List<Fiber>();

		public FiberRunner() : this(FiberBucket.Update) {
		}

		public FiberRunner(FiberBucket bucket) {
			this.bucket = bucket;
		}

		/// <summary>
		/// Starts routine and steps it at once, so its code up to the first wait has run on return.
		/// With terminateRunning the runner's other fibers are terminated first.
		/// </summary>
		public void Run(IEnumerator routine, bool terminateRunning = true) {
			if (terminateRunning) {
				Terminate();
			}
			Fiber fiber = new Fiber(routine, bucket);
			fibers.Add(fiber);
			fiber.Step();
		}

		public bool IsDone() {
			fibers.RemoveAll(f => f.IsTerminated);
			return fibers.Count == 0;
		}

		public void Terminate() {
			Fiber[] running = fibers.ToArray();
			fibers.Clear();
			foreach (Fiber fiber in running) {
				fiber.Terminate();
			}
		}

		/// <summary>
		/// Steps every fiber once; for a Manual runner, called by its owner each frame.
		/// </summary>
		public void Step() {
			int frame = Time.frameCount;
			foreach (Fiber fiber in fibers.ToArray()) {
				// A fiber that Run stepped this frame waits for the next.
				if (fiber.steppedFrame != frame) {
					fiber.Step();
				}
			}
			fibers.RemoveAll(f => f.IsTerminated);
		}
	}
}
