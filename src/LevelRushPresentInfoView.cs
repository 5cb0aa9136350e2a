/*
 * Info dialog for one level rush present: ViewLoad takes a reward index, looks up that reward in
 * the config, shows the matching present skin and fills the grid with its items.
 */
using Fibers;
using NinjaUI;
using Spine.Unity;
using Synetro;
using Synetro.Sound;
using UnityEngine;

public class LevelRushPresentInfoView : UIView
{
    [SerializeField] private RewardGrid grid;
    [SerializeField] private SkeletonAnimation skeletonAnimation;
    
    public LevelRushPresentInfoView()
    {
    }

    protected override void ViewLoad(object[] parameters)
    {
        int rewardIndex = (int)parameters[0];
        LevelRushConfig.Reward reward = LevelRushManager.Instance.LevelRushConfig.LevelRushRewards[rewardIndex];
        skeletonAnimation.skeleton.SetSkin(LevelRushManager.GetSkinNameForReward(reward));
        
        grid.Initialize(reward.Package.Items, true);
    }

    private void Dismiss(UIEvent e)
    {
        Close(0);
    }
}
