namespace Fibers {

	/// <summary>
	/// Who steps a fiber: Update fibers are stepped once a frame by the framework, Manual fibers
	/// only by their owner's Step().
	/// </summary>
	public enum FiberBucket {
		Update,
		Manual
	}
}
