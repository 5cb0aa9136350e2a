/*
 * A plain longitude and latitude pair with no checks on its range.
 */
namespace FyberPlugin
{
	public class Location
	{
		public double Long { get; set; }
		public double Lat { get; set; }
	}
}
