// Stand-in for the Adjust SDK's com.adjust.sdk.Adjust: no attribution server is reached, so every
// install is organic.
namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static AdjustAttribution getAttribution()
		{
			return new AdjustAttribution { network = "Organic" };
		}
	}
}
