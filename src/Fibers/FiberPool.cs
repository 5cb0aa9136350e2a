using System.Collections;

namespace Fibers {

	/// <summary>
	/// The shared pool: any number of coroutines of any owner run side by side, and starting one
	/// never ends another.
	/// </summary>
	public class FiberPool {

		private readonly FiberRunner runner = new FiberRunner(FiberBucket.Update);

		/// <summary>
		/// With stepNow, the routine's code up to its first wait has run on return (a request has
		/// begun); otherwise it begins on the next frame.
		/// </summary>
		public void Run(IEnumerator routine, bool stepNow = true) {
			runner.Run(stepNow ? routine : NextFrame(routine), false);
		}

		private static IEnumerator NextFrame(IEnumerator routine) {
			yield return null;
			yield return routine;
		}
	}
}
