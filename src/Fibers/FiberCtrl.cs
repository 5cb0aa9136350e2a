namespace Fibers {

	public static class FiberCtrl {

		private static readonly FiberRunner pool = new FiberRunner(FiberBucket.Update);

		/// <summary>
		/// Shared runner for coroutines that belong to no particular owner; stepped every frame.
		/// </summary>
		public static FiberRunner Pool {
			get { return pool; }
		}
	}
}
