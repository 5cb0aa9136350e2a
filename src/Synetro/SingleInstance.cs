namespace Synetro {

	/// <summary>
	/// Base of a service of which the game makes one object, found through the Director.
	/// </summary>
	public abstract class SingleInstance<T> {
	}
}
