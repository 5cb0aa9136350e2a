/*
 * Holds the JSON-loaded list of booster unlock amounts and looks up how many of a booster are
 * granted when it unlocks.
 */
using System.Collections.Generic;
using Synetro;
using Synetro.Json;

[ConfigProvider("BoosterConfig")]
public class BoosterConfig
{
    public class UnlockAmount
    {
        [JsonSerializable("BoosterId", null)]
        public string BoosterId
        {
            get;
            set;
        }

        [JsonSerializable("Amount", null)]
        public int Amount
        {
            get;
            set;
        }
    }
    [JsonSerializable("UnlockAmounts", typeof(UnlockAmount))]
    public List<UnlockAmount> UnlockAmounts
    {
        get;
        set;
    }

    /// <summary>
    /// Scans the list in order and returns the first matching entry, so a duplicate id takes its
    /// earlier amount. An unknown id returns 0, which BoosterManager treats as no grant and no
    /// popup.
    /// </summary>
    public int GetUnlockAmount(string boosterId)
    {
        foreach (UnlockAmount unlockAmount in UnlockAmounts)
        {
            if (unlockAmount.BoosterId == boosterId)
            {
                return unlockAmount.Amount;
            }
        }
        return 0;
    }
}
