namespace Fibers {

	public static class FiberCtrl {

		private static readonly FiberPool pool = new FiberPool();

		/// <summary>
		/// Shared runner for coroutines that belong to no particular owner; stepped every frame.
		/// </summary>
		public static FiberPool Pool {
			get { return pool; }
		}
	}
}
