using System.Collections.Generic;

namespace Synetro.Sound {

	/// <summary>
	/// The songs the larvae can sing.
	/// </summary>
	[SingletonAssetPath("Assets/[Database]/Resources/MultiTrackDatabase.asset")]
	public class MultiTrackDatabase : SingletonAsset<MultiTrackDatabase> {

		public List<MultiTrack> victorySongs = new List<MultiTrack>();

		public MultiTrack GetRandomVictorySong() {
			return victorySongs.GetRandom();
		}
	}
}
