// Stand-in for the Adjust SDK's com.adjust.sdk.AdjustAttribution: where the install came from.
namespace com.adjust.sdk
{
	public class AdjustAttribution
	{
		public string network;
	}
}
