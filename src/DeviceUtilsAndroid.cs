/// <summary>
/// Reads the Android system settings.
/// </summary>
public static class DeviceUtilsAndroid
{
	public static int getAccelerometerRotation()
	{
		return AndroidActivity.AccelerometerRotation;
	}

	// defaultValue is given when the setting can't be read.
	public static int getUserRotation(int defaultValue)
	{
		return AndroidActivity.UserRotation;
	}
}
