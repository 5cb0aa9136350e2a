using System;
using UnityEngine;

/// <summary>
/// Picks the rank of the tournament to join, and joins it with a ticket of that rank. Closes when
/// joined, or when the player leaves without joining.
/// </summary>
public class TournamentSelectView : UIView
{
	public Action<TournamentRank> RankChanged;

	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel ticketsLabel;

	private TournamentRank rank;

	protected override void ViewLoad(object[] parameters)
	{
		ShowRank();
	}

	private void BronzeClicked(UIEvent e)
	{
		Select(TournamentRank.Bronze);
	}

	private void SilverClicked(UIEvent e)
	{
		Select(TournamentRank.Silver);
	}

	private void GoldClicked(UIEvent e)
	{
		Select(TournamentRank.Gold);
	}

	private void Select(TournamentRank rank)
	{
		this.rank = rank;
		ShowRank();
		if (RankChanged != null)
		{
			RankChanged(rank);
		}
	}

	private void ShowRank()
	{
		rankLabel.text = TournamentUI.GetRankAsString(rank);
		ticketsLabel.text = string.Format(L.Get("Tickets: {0}"), InventoryManager.Instance.GetAmount(TournamentManager.GetTicket(rank)));
	}

	private void JoinClicked(UIEvent e)
	{
		if (TournamentManager.Instance.JoinTournament(rank))
		{
			Close(0);
		}
	}

	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}
