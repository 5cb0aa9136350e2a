/*
 * Restores the screen orientation on each window focus change, but only when the app was in
 * auto-rotation mode at startup. Initialize must run first, because it records that mode and
 * subscribes the focus handler.
 */
using UnityEngine;

public class AndroidRotationHandler  {

    protected  static bool AutoRotationEnabled {get; private set;}

    public static void Initialize()
    {
        AutoRotationEnabled = Screen.orientation == ScreenOrientation.AutoRotation;
        ActivityManager.onWindowFocusChangedEvent += HandleOnWindowFocusChanged;
    }

    /// <summary>
    /// Runs on every focus change, whether focus is gained or lost, because the flag v is not read.
    /// </summary>
    private static void HandleOnWindowFocusChanged(bool v)
    {
        if (AutoRotationEnabled)
        {
            // A reading of 1 restores auto-rotation. Otherwise the user rotation value 0 to 3
            // picks a fixed orientation, and any other value leaves the orientation unchanged.
            if (DeviceUtilsAndroid.getAccelerometerRotation() == 1)
            {
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
            else
            {
                switch (DeviceUtilsAndroid.getUserRotation(4))
                {
                    case 0:
                        Screen.orientation = ScreenOrientation.Portrait;
                        break;

                    case 1:
                        Screen.orientation = ScreenOrientation.LandscapeRight;
                        break;

                    case 2:
                        Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                        break;

                    case 3:
                        Screen.orientation = ScreenOrientation.LandscapeLeft;
                        break;

                    default:
                        break;
                }
            }
        }
    }
}
