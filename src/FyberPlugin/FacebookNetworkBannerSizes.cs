/*
 * Preset banner sizes for one ad network, each built as a width-by-height BannerSize paired with
 * the network's name.
 */
namespace FyberPlugin
{
	public class FacebookNetworkBannerSizes
	{
		private const string NETWORK_NAME = "FacebookAudienceNetwork";
		/// <summary>
		/// Each field is created once and shared; sizes are 320x50, 320x90 and 300x250.
		/// </summary>
		public static readonly NetworkBannerSize BANNER_50 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(320, 50));
		public static readonly NetworkBannerSize BANNER_90 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(320, 90));
		public static readonly NetworkBannerSize RECTANGLE_HEIGHT_250 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(300, 250));
	}
}
