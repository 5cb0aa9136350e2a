/*
 * Picks one booster as a free gift and resolves it while UI input is disabled. While the config
 * flag is set, the first freebies come in fixed order from freebeeBoosters until the used count
 * reaches that list's length. After that, a weighted lottery picks from the normal or hard-mode
 * list. Both events fire before the booster runs, and the stored count goes up only after it
 * finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Synetro;

public static class FreebieLogic
{
    public static event System.Action<BoosterLogic, bool> FreebieActivated = delegate { };

    public static IEnumerator ResolveFreeGift(bool wasBought, LevelSession levelSession, GameView gameView)
    {
        UICamera.DisableInput();
        // A negative stored count is treated as 0; for example, a count of 1 with three fixed
        // entries selects index 1.
        int numFreebieUsed = Mathf.Max(UserSettingsManager.Instance.GetSettings<GameStatsManager.PersistableState>().NumFreebieUsed, 0);

        var config = ConfigurationManager.Get<ExperienceConfig>();

        BoosterLogic chosenFreebie;
        
        if (config.FixedFirstFreebies && numFreebieUsed < SingletonAsset<LevelVisuals>.Instance.freebeeBoosters.Count)
        {
            chosenFreebie = SingletonAsset<LevelVisuals>.Instance.freebeeBoosters[numFreebieUsed].logicPrefab;
        }
        else
        {
            List<LevelVisuals.FreebieEntry> freebies = (levelSession.Level.LevelDifficulty == LevelDifficulty.Hard)
                ? SingletonAsset<LevelVisuals>.Instance.hardModeFreebeeBoosters
                : SingletonAsset<LevelVisuals>.Instance.freebeeBoosters;
            Lottery<BoosterLogic> lottery = new Lottery<BoosterLogic>();
            foreach (LevelVisuals.FreebieEntry entry in freebies)
            {
                lottery.Add(entry.chance, entry.logicPrefab);
            }

            chosenFreebie = lottery.PickRandomItem();
        }


        // The last argument is 0 for a bought freebie and 1 for a free one.
        GameEventManager.Instance.Emit(GameEventType.BoosterActivated, chosenFreebie, wasBought ? 0 : 1);
        FreebieActivated(chosenFreebie, wasBought);

        yield return BoosterLogic.ResolveBooster(chosenFreebie, levelSession, gameView);

        // Written from the count read at the start, so it is only incremented once the booster
        // coroutine has completed.
        UserSettingsManager.Instance.GetSettings<GameStatsManager.PersistableState>().NumFreebieUsed = numFreebieUsed + 1;
        UICamera.EnableInput();
    }
}
