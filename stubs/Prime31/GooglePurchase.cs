// Stand-in for Prime31's GooglePurchase (Google Play billing plug-in): the product id of a purchase.
public class GooglePurchase
{
	public string productId { get; private set; }

	internal GooglePurchase(string productId) { this.productId = productId; }
}
