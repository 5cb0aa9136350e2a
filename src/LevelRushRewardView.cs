/*
 * Reward dialog for a claimed level rush present. ViewLoad takes the Reward as its first
 * parameter, sets the present skin and fills the grid. Once the dialog is shown, the matching
 * present is removed from the map. Claim adds every item to the inventory, then animates the grid
 * and closes.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using NinjaUI;
using Spine.Unity;
using Synetro;
using Synetro.Sound;
using UnityEngine;

public class LevelRushRewardView : UIView
{
    [Header("Level Rush Reward View")]

    private List<ItemAmount> rewardItems;
    private LevelRushConfig.Reward reward;

    [SerializeField] private UIInstantiator ClaimButton;
    [SerializeField] private UIInstantiator ClaimButtonDisabled;
    [SerializeField] private RewardGrid rewardGrid;
    [SerializeField] private SkeletonAnimation presentSpine;

    private readonly Fiber animationFiber = new Fiber();
    
    public LevelRushRewardView()
    {
    }

    protected override void ViewLoad(object[] parameters)
    {
        reward = (LevelRushConfig.Reward)parameters[0];
        rewardItems = reward.Package.Items;

        ClaimButtonDisabled.gameObject.SetActive(false);
        ClaimButton.gameObject.SetActive(true);

        presentSpine.skeleton.SetSkin(LevelRushManager.GetSkinNameForReward(reward));
        
        rewardGrid.Initialize(rewardItems, true);
    }

    protected override void ViewDidAppear()
    {
        var mapView = UIViewManager.Instance.FindView<MainMapView>();
        // Searches the map scroll root rather than the manager's list, and removes every present
        // whose rewardIndex matches this reward.
        var components = mapView.ScrollPanel.ScrollRoot.GetComponentsInChildren<LevelRushPresent>();
        
        // Destroy the object with the reward index
        var rewardIndex = LevelRushManager.Instance.GetRewardIndex(reward);
        foreach (var item in components)
        {
            if (item.rewardIndex == rewardIndex)
            {
                Destroy(item.gameObject);
            }
        }
    }

    protected override void ViewWillDisappear()
    {
        animationFiber.Terminate();
    }

    private void Claim(UIEvent e)
    {
        // The enabled button is hidden before granting so it cannot be pressed again while the
        // grid animates.
        ClaimButton.gameObject.SetActive(false);
        ClaimButtonDisabled.gameObject.SetActive(true);

        for (int i = 0; i < reward.Package.Items.Count; i++)
        {
            InventoryManager.Instance.Add((InventoryItem)reward.Package.Items[i].ItemId, reward.Package.Items[i].Amount, "LevelRush reward");
        }
        
        // Runs on the shared fiber pool; the view closes itself when the grid animation ends.
        FiberCtrl.Pool.Run(AnimateReward());
    }

    private IEnumerator AnimateReward()
    {
        yield return rewardGrid.Animate(true, true);
        Close(0);
    }

    private void Dismiss(UIEvent e)
    {
        Close(0);
    }
}
