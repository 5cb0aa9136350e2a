using System;

namespace Synetro.Sound {

	/// <summary>
	/// A song split into parts for the singing larvae; only passed around by the game.
	/// </summary>
	[Serializable]
	public class MultiTrack {
	}
}
