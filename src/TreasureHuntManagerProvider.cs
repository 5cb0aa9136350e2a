/*
 * Supplies the treasure hunt manager with its saved state, configuration, level database and
 * views. State lives in user settings and is written to local storage by the save and reset calls.
 * Claiming a reward grants each configured item before showing the reward view, and each event
 * view waits until closed.
 */
using System;
using System.Collections;
using UnityEngine;

public class TreasureHuntManagerProvider : TreasureHuntManager.ITreasureHuntProvider
{
    public TreasureHuntManagerProvider()
    {
        // Outside play mode no popups are created; in play mode three popup instances are
        // constructed and their references discarded.
        if (Application.isPlaying == false)
        {
            return;
        }
        new TreasureHuntPopups.TreasureHuntStartPopup();
        new TreasureHuntPopups.TreasureHuntEndPopup();
        new TreasureHuntPopups.TreasureHuntSessionStartPopup();
    }

    public TreasureHuntManager.PersistableState PersistableState
    {
        get
        {
            return Synetro.UserSettingsManager.Instance.GetSettings<TreasureHuntManager.PersistableState>();
        }
    }

    public void SavePersistableState()
    {
        Synetro.UserSettingsManager.Instance.SaveLocalSettings();
    }

    /// <summary>
    /// Resets the stored state and then saves, so the reset also reaches local storage.
    /// </summary>
    public void ResetPersistableState()
    {
        Synetro.UserSettingsManager.Instance.ResetSettings<TreasureHuntManager.PersistableState>();
        Synetro.UserSettingsManager.Instance.SaveLocalSettings();
    }

    public TreasureHuntManager.TreasureHuntConfig Config
    {
        get
        {
            return Director.Get<Synetro.ConfigurationManager>().GetConfig<TreasureHuntConfigPop>();
        }
    }

    public TreasureHuntLevelDatabase TreasureHuntLevelDatabase
    {
        get { return Synetro.SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<TreasureHuntLevelDatabase>(); }
    }
    public UIViewManager UiViewManager
    {
        get { return Synetro.UIViewManager.Instance; }
    }

    public IEnumerator ClaimReward()
    {
        // Config is cast to the concrete config type to reach its reward list, and each item is
        // added with the treasure hunt analytics action.
        var config = Config as TreasureHuntConfigPop;
        foreach (var item in config.Rewards)
        {
            InventoryManager.Instance.Add(item.ItemId, item.Amount, Analytics.Action.TreasureHunt);
        }

        var vs = UiViewManager.ShowView<TreasureHuntRewardView>();
        yield return vs.WaitForClose();
    }

    public IEnumerator ShowEventStartView()
    {
        var vs = Synetro.UIViewManager.Instance.ShowView<TreasureHuntRewardInfoView>();
        yield return vs.WaitForClose();
    }

    public IEnumerator ShowEventEndedView()
    {
        var vs = Synetro.UIViewManager.Instance.ShowView<TreasureHuntEndedView>();
        yield return vs.WaitForClose();
    }

    public void RegisterConfigurationUpdated(Action<bool> configurationUpdated)
    {
        // Each call adds another handler, which ignores the event's own arguments and always
        // forwards true.
        Director.Get<Synetro.ConfigurationManager>().ConfigurationUpdated += delegate
        {
            configurationUpdated(true);
        };
    }
}
