/*
 * Shows the survey reward view and waits for it to close, skipping it when the reward is null or
 * its package holds no items. Analytics go to the shared analytics instance.
 */
using System.Collections;
using UnityEngine;

public class SurveyManagerProvider : SurveyManager.ISurveyProvider
{
    public IEnumerator ShowRewards(SurveyRewardData reward)
    {
        if (reward == null || reward.Package.Items.Count <= 0)
        {
            yield break;
        }

        UIViewManager.UIViewState vs = Synetro.UIViewManager.Instance.ShowView<SurveyRewardView>(reward);
        yield return vs.WaitForClose();

        yield break;
    }

    public AnalyticsBase AnalyticsReference
    {
        get { return Analytics.Instance; }
    }
}
