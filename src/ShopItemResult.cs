/// <summary>
/// How a purchase ended.
/// </summary>
public enum ShopItemResult {
	Bought,
	Cancelled
}
