using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// The entrants of the tournament by their total score, best first.
/// </summary>
public class TournamentLeaderboardView : UIView
{
	public UILabel title;
	[SerializeField] private UILabel standingsLabel;

	protected override void ViewLoad(object[] parameters)
	{
		title.text = L.Get("Leaderboard");
		standingsLabel.text = string.Join("\n", TournamentManager.Instance.Cloud.GetStandings().Select((e, i) => (i + 1) + ". " + e.Key + " " + e.Value));
	}

	// The list has no scrolling here: the player's line is in view as soon as it opens.
	public IEnumerator AnimateFocusOfPlayer(int milliseconds)
	{
		yield return FiberHelper.Wait(milliseconds / 1000f);
	}
}
