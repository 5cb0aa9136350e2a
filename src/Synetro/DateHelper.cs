using System;

namespace Synetro {

	/// <summary>
	/// Dates as the framework stores them.
	/// </summary>
	public static class DateHelper {
		// Stands for "no date" in saved state.
		public static readonly DateTime DefaultTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}
}
