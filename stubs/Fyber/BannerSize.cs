// Stand-in for the Fyber Unity plug-in's FyberPlugin.BannerSize: a banner's width and height.
namespace FyberPlugin
{
	public class BannerSize
	{
		public BannerSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }

		public int Height { get; private set; }
	}
}
