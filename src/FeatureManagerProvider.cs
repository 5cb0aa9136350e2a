/*
 * Supplies feature-manager targeting data: null for extra parameters, and the attribution held by
 * the analytics singleton.
 */
using System.Collections;
using com.adjust.sdk;

public class FeatureManagerProvider : FeatureManager.IFeatureManagerProvider
{
    public Hashtable AdditionalTargetingParameters
    {
        get { return null; }
    }

    public AdjustAttribution GetAdjustAttribution
    {
        get { return Analytics.Instance.AdjustAttribution; }
    }
}
