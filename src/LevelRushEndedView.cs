/*
 * Level rush ended dialog; its Dismiss handler closes the view.
 */
using UnityEngine;
using NinjaUI;

public class LevelRushEndedView : UIView
{
    public LevelRushEndedView()
    {
    }

    private void Dismiss(UIEvent e)
    {
        Close(0);
    }
}
