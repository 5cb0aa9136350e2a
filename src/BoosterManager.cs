/*
 * Acts as a map popup source. When a newly unlocked level unlocks a booster, it queues a coroutine
 * on the popup flow that grants the configured amount and shows the unlocked view. The popup flow
 * waits on that coroutine until the view reports completion.
 */
using Synetro;
using System.Collections;

public class BoosterManager : BoosterManagerBase<BoosterManager>, MapPopupManager.IMapPopup
{
    /// <summary>
    /// Each instance registers itself in its constructor, so constructing one is enough to join the
    /// map popup flow.
    /// </summary>
    public BoosterManager()
    {
        MapPopupManager.Instance.RegisterPopupObject(this);
    }

    void MapPopupManager.IMapPopup.TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
    {
        // Null means no booster unlocks at this level, and nothing is added to the flow.
        BoosterMetaData boosterMeta = GetBoosterUnlockingAt(unlockedLevelIndex);
        if (boosterMeta != null)
        {
            popupFlow.AddPopup(ShowPopup(boosterMeta.Id));
        }
    }

    private IEnumerator ShowPopup(InventoryItem boosterId)
    {
        BBBoosterMetaData boosterMetaData = InventoryManager.Instance.GetMetaData<BBBoosterMetaData>(boosterId);
        int unlockAmount = Director.Get<ConfigurationManager>().GetConfig<BoosterConfig>().GetUnlockAmount((string)boosterMetaData.Id);
        // An amount of 0 from the config skips the attention mark, the view and the grant
        // altogether.
        if (unlockAmount > 0)
        {
            MarkBoosterToGetAttention(boosterMetaData.Id, true);

            bool isComplete = false;
            UIViewManager.Instance.ShowView<BoosterUnlockedView>(
                new BoosterUnlockedView.BoosterUnlockedViewParameters()
                {
                    itemUnlocked = boosterMetaData.Id,
                    rewards = new System.Collections.Generic.List<ItemAmount>()
                {
                    new ItemAmount(){ ItemId = (string)boosterMetaData.Id, Amount = unlockAmount }
                },
                    Completed = delegate() { isComplete = true; }
                });

            // The items are added just after the view is shown, before the player dismisses it.
            InventoryManager.Instance.Add(boosterMetaData.Id, unlockAmount, "booster unlocked");

            // Polls once per frame until the view's Completed callback sets the flag, which holds
            // the popup flow on this popup.
            while (!isComplete)
            {
                yield return null;
            }
        }
    }
}
