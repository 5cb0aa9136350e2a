/*
 * Connects the tournament manager to the game: it looks up tournament levels by index and period
 * and schedules the joinable notification. It also plays the unlock sequence, which shows three
 * bronze tickets as a reward, waits for the view's Completed callback and then fades to the
 * tournament map. Static helpers turn a rank into its configured display name and build localized
 * ticket-received messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Synetro;
using UnityEngine;

public class TournamentUI : DialogViewProvider, TournamentManager.ITournamentUIProvider
{
    LevelProxy TournamentManager.ITournamentUIProvider.GetTournamentLevel(int index, int period)
    {
        return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<TournamentLevelDatabase>().GetTournamentLevel(index, period);
    }

    void TournamentManager.ITournamentUIProvider.ScheduleNotificationWhenTournamentIsJoinable(DateTime utcEndTime)
    {
        NotificationManager.Instance.ScheduleNotification(NotificationManager.NotificationType.TournamentJoinable, utcEndTime);
    }

    IEnumerator TournamentManager.ITournamentUIProvider.ShowUnlockedMessage()
    {
        // Set only by the view's Completed callback; the loop below polls it each frame, so the
        // fade waits until that callback runs.
        bool isComplete = false;
        // This count is only shown in the unlock view; this coroutine adds nothing to the
        // inventory itself.
        int amount = 3;
        InventoryItemMetaData ticketMetaData = InventoryManager.Instance.GetMetaData(InventoryItem.TicketBronze);
        UIViewManager.Instance.ShowView<TournamentUnlockedView>(new object[]
        {
            new TournamentUnlockedView.TournamentUnlockedViewParameters
            {
                itemUnlocked = ticketMetaData.Id,
                rewards = new List<ItemAmount>
                {
                    new ItemAmount
                    {
                        ItemId = ticketMetaData.Id,
                        Amount = amount
                    }
                },
                Completed = delegate
                {
                    isComplete = true;
                }
            }
        });
        while (!isComplete)
        {
            yield return null;
        }
        UIViewManager.Instance.FadeAndSwitchView<TournamentMapView>(new object[0]);
        yield break;
    }

    public static string GetRankAsString(TournamentRank rank)
    {
        return SingletonAsset<TournamentSetup>.Instance.GetRankSetup(rank).displayName;
    }

    /// <summary>
    /// Exactly one ticket selects the singular text. Any other count, including zero, uses the
    /// plural text with the number filled in: 3 with Silver gives "You just received 3 Silver
    /// Tickets". A rank other than Bronze, Silver or Gold yields the localized error text.
    /// </summary>
    public static string GetTicketReceivementText(TournamentRank rank, int count)
    {

        if (count == 1)
        {
            switch (rank)
            {
                case TournamentRank.Bronze:
                    {
                        return L.Get("You just received 1 Bronze Ticket");
                    }
                case TournamentRank.Silver:
                    {
                        return L.Get("You just received 1 Silver Ticket");
                    }
                case TournamentRank.Gold:
                    {
                        return L.Get("You just received 1 Gold Ticket");
                    }
                default:
                    {
                        return L.Get("Unexpected Error");
                    }
            }
        }
        switch (rank)
        {
            case TournamentRank.Bronze:
                {
                    // The template is localized first and the count inserted afterwards, so
                    // translations must keep the {0} placeholder.
                    return string.Format(L.Get("You just received {0} Bronze Tickets"), count.ToString());
                }
            case TournamentRank.Silver:
                {
                    return string.Format(L.Get("You just received {0} Silver Tickets"), count.ToString());
                }
            case TournamentRank.Gold:
                {
                    return string.Format(L.Get("You just received {0} Gold Tickets"), count.ToString());
                }
            default:
                {
                    return L.Get("Unexpected Error");
                }
        }
    }

    public static string GetTicketReceivementText(InventoryItem rewardType, int count)
    {
        return string.Empty;
    }
}
