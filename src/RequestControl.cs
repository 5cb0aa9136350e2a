/// <summary>
/// Gates for ad requests. Blocks are counted: `isRequestsBlocked += true` takes one, `+= false`
/// releases one, and requests stay blocked while any is held.
/// </summary>
public static class RequestControl {

	public struct BlockCounter {
		int count;

		public static BlockCounter operator +(BlockCounter counter, bool block) {
			counter.count += block ? 1 : -1;
			return counter;
		}

		public static explicit operator bool(BlockCounter counter) {
			return counter.count > 0;
		}
	}

	public static BlockCounter isRequestsBlocked;

	public static bool isInterstitialEnabled;
}
