using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fibers;

namespace Synetro.Integration {

	/// <summary>
	/// The tournament server as the client last saw it. A tournament stays joined until its end is
	/// settled on this device; TournamentEndedEvent is raised when the joined one ends.
	/// </summary>
	public class TournamentCloud {

		public event Action TournamentEndedEvent;

		readonly Fiber endFiber = new Fiber();

		public TournamentServer.Tournament Status { get; private set; }

		public bool TournamentJoined {
			get { return Status != null && Status.Period != UserSettingsManager.Get<TournamentManager.PersistableState>().SettledPeriod; }
		}

		public bool TournamentEnded {
			get { return Status != null && DateTime.UtcNow >= Status.End; }
		}

		public bool TournamentActive {
			get { return TournamentJoined && !TournamentEnded; }
		}

		// The server ranks the entrants as soon as the tournament has ended.
		public bool IsTournamentResultReady {
			get { return TournamentEnded; }
		}

		// The entrants and their total scores, best first.
		public List<KeyValuePair<string, int>> GetStandings() {
			return TournamentServer.GetStandings();
		}

		// 1 is first; entrants with the same total share a place.
		public int Position {
			get {
				List<KeyValuePair<string, int>> standings = GetStandings();
				int mine = standings.First(e => e.Key == TournamentServer.Player).Value;
				return standings.Count(e => e.Value > mine) + 1;
			}
		}

		public void UpdateStatus(TournamentServer.Tournament status) {
			Status = status;
			endFiber.Start(WaitForEnd());
		}

		IEnumerator WaitForEnd() {
			if (!TournamentActive) {
				yield break;
			}
			while (!TournamentEnded) {
				yield return null;
			}
			if (TournamentEndedEvent != null) {
				TournamentEndedEvent();
			}
		}
	}
}
