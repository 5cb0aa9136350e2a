// Stand-in for the Fyber Unity plug-in's FyberPlugin.NetworkBannerSize: a banner size asked of one
// mediated network.
namespace FyberPlugin
{
	public class NetworkBannerSize
	{
		public NetworkBannerSize(string network, BannerSize size)
		{
			Network = network;
			Size = size;
		}

		public string Network { get; private set; }

		public BannerSize Size { get; private set; }
	}
}
