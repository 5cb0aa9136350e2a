namespace Synetro {

	/// <summary>
	/// Joins the star tournament that the tournament server runs. No such server is part of this
	/// build, so there is none to join.
	/// </summary>
	public class StarTournamentManagerBase {

		public static StarTournamentManagerBase Instance { get; private set; }

		public StarTournamentManagerBase() {
			Instance = this;
		}

		public void TryToJoin() {
		}
	}
}
