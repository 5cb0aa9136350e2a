/*
 * Brings the player into a running tournament: it refreshes status, ends a finished joined
 * tournament and gives its reward, refreshes again, and joins a new one if none is joined. Screens
 * are left to the IFlowProvider. The outcome is reported once through didSucceed, false after any
 * failed refresh or failed join.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Synetro.Integration;

public class TournamentLogic
{
    /// <summary>
    /// Screens the tournament logic shows; each is a coroutine the logic waits on.
    /// </summary>
    public interface IFlowProvider
    {
        IEnumerator ShowTournamentEnded();
        IEnumerator JoinNewTournament();
        IEnumerator ShowReward(TournamentPrizeConfig reward);
    }

    public static IEnumerator Logic(IFlowProvider flowProvider, System.Action<bool> didSucceed)
    {
        bool didRefresh = false;
        yield return TournamentManager.Instance.UpdateStatusOrShowDialog((success) => { didRefresh = success; });
        // A failed refresh stops the logic before any tournament state is read.
        if (!didRefresh)
        {
            didSucceed(false);
            yield break;
        }

        if (TournamentManager.Instance.Cloud.TournamentJoined && TournamentManager.Instance.Cloud.TournamentEnded)
        {
            yield return EndTournamentAndGiveReward(flowProvider);
            // Status is refreshed after the tournament ends, so the join check below sees the
            // state after the reward.
            yield return TournamentManager.Instance.UpdateStatusOrShowDialog((success) => { didRefresh = success; });
            if (!didRefresh)
            {
                didSucceed(false);
                yield break;
            }
        }

        if (!TournamentManager.Instance.Cloud.TournamentJoined)
        {
            yield return flowProvider.JoinNewTournament();
            // Joining is checked again through the cloud state, since JoinNewTournament returns no
            // result of its own.
            if (!TournamentManager.Instance.Cloud.TournamentJoined)
            {
                didSucceed(false);
                yield break;
            }
        }

        didSucceed(true);
    }

    public static IEnumerator EndTournamentAndGiveReward(IFlowProvider flowProvider)
    {
        yield return flowProvider.ShowTournamentEnded();

        // Without a ready result the ended screen is still shown, but no reward is claimed.
        if (TournamentManager.Instance.Cloud.IsTournamentResultReady)
        {
            TournamentPrizeConfig prizeGiven;
            bool claimed = TournamentManager.Instance.TryClaimRewardAndAddToInventory(out prizeGiven);
            // A failed claim is taken to mean the reward was already claimed on another device,
            // and the player is told so.
            if (claimed)
            {
                yield return flowProvider.ShowReward(prizeGiven);
            }
            else
            {
                UIViewManager.UIViewState msgBox = UIViewManager.Instance.ShowView<MessageBoxView>(L.Get("Sorry"), L.Get("You have already claimed the reward on another device."), L.Get("OK"), null);
                yield return msgBox.WaitForClose();
            }
        }
    }
}
