namespace Synetro {

	/// <summary>
	/// The framework's handle on the game's analytics, handed to framework code that logs.
	/// </summary>
	public abstract class AnalyticsBase {
	}
}
