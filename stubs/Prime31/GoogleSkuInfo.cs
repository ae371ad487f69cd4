// Stand-in for Prime31's GoogleSkuInfo (Google Play billing plug-in): a product id and its price text.
public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string price { get; private set; }

	internal GoogleSkuInfo(string productId, string price) { this.productId = productId; this.price = price; }
}
