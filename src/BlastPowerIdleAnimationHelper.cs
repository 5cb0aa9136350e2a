/*
 * Chooses idle animation names for bomb, wizard and rocket pieces, granting a special idle at most
 * once per 10 real seconds. All three getters share one timer, so a special idle given to one type
 * uses up the slot for all three. Each returns Key true with a special name, or Key false with
 * "Idle".
 */
using System.Collections.Generic;
using UnityEngine;

public class BlastPowerIdleAnimationHelper
{

    /// <summary>
    /// Special idles not yet played in this cycle; the list is refilled when empty, so each of the
    /// three plays once before any repeats.
    /// </summary>
    readonly List<string> idleActionsForBomb = new List<string> ();
	readonly List<string> idleActionsForWizard = new List<string> ();
    readonly List<string> idleActionsForRocket = new List<string> ();

	/// <summary>
	/// Negative means the timer is not armed.
	/// </summary>
	float nextTimeBlastPowerIdleAction = -1f;

    bool ShouldShowBlastPowerIdleAction()
    {
        // The first call only arms the timer, so nothing special shows in the first 10 seconds.
        if (nextTimeBlastPowerIdleAction < 0f)
        {
            nextTimeBlastPowerIdleAction = Time.realtimeSinceStartup + 10f;
            return false;
        }

        // Real time ignores Time.timeScale. Example: armed at 5, a call at 15.2 returns true and
        // rearms the timer for 25.2.
        if (Time.realtimeSinceStartup > nextTimeBlastPowerIdleAction)
        {
            nextTimeBlastPowerIdleAction = Time.realtimeSinceStartup + 10f;
            return true;
        }
        return false;
    }

    public KeyValuePair<bool, string> GetNextIdleAnimationForBomb()
	{
        string action = "Idle";
        bool showIdle = false;
        if (ShouldShowBlastPowerIdleAction())
        {
            if (idleActionsForBomb.Count == 0)
            {
                idleActionsForBomb.Add("Idle_bored");
                idleActionsForBomb.Add("Idle_scared");
                idleActionsForBomb.Add("Idle_swallow");
            }
            action = idleActionsForBomb.GetRandom();
            idleActionsForBomb.Remove(action);
            showIdle = true;
        }
	    return new KeyValuePair<bool, string>(showIdle, action);
	}

    public KeyValuePair<bool, string> GetNextIdleAnimationForWizard()
	{
		string action = "Idle";
		bool showIdle = false;
		if (ShouldShowBlastPowerIdleAction())
		{
			if (idleActionsForWizard.Count == 0)
			{
                idleActionsForWizard.Add("Idle_crosseyes");
                idleActionsForWizard.Add("Idle_laugh");
                idleActionsForWizard.Add("Idle_magic");
            }
			action = idleActionsForWizard.GetRandom();
			idleActionsForWizard.Remove(action);
			showIdle = true;
        }
		return new KeyValuePair<bool, string>(showIdle, action);
	}

    public KeyValuePair<bool, string> GetNextIdleAnimationForRocket()
	{
		string action = "Idle";
		bool showIdle = false;
		if (ShouldShowBlastPowerIdleAction())
		{
			if (idleActionsForRocket.Count == 0)
			{
                idleActionsForRocket.Add("Idle_hop");
                idleActionsForRocket.Add("Idle_pop");
                idleActionsForRocket.Add("Idle_lit");
            }
			action = idleActionsForRocket.GetRandom();
			idleActionsForRocket.Remove(action);
			showIdle = true;
        }
		return new KeyValuePair<bool, string>(showIdle, action);
	}
}
