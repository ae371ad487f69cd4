// Stand-in for Prime31's GoogleIAB (Google Play in-app billing plug-in): a billing stand-in that answers unpaid.
using System.Collections.Generic;
using UnityEngine;

// init reports billing supported, queryInventory the asked sku infos with placeholder prices and no purchase
// owned, purchaseProduct fails, consumeProduct fails for what is not owned; answers come on the next frame.
public class GoogleIAB
{
	// For tests only: while true, purchaseProduct succeeds and the product is owned until consumed.
	// Off by default; nothing in the game, the player or the settings sets it.
	public static bool testApprovePurchases;

	static readonly HashSet<string> owned = new HashSet<string>();

	// The public key stays the game's placeholder: nothing is verified, so nothing is paid.
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init (billing stand-in: purchases answer unpaid)");
		GoogleIABManager.Later(GoogleIABManager.BillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory " + string.Join(",", skus));
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
			infos.Add(new GoogleSkuInfo(sku, "--"));
		GoogleIABManager.Later(() => GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), infos));
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct " + sku);
		if (testApprovePurchases) {
			owned.Add(sku);
			GoogleIABManager.Later(() => GoogleIABManager.PurchaseSucceeded(new GooglePurchase(sku)));
		} else {
			GoogleIABManager.Later(() => GoogleIABManager.PurchaseFailed("Purchase of " + sku + " not paid (billing stand-in)"));
		}
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct " + sku);
		if (owned.Remove(sku))
			GoogleIABManager.Later(() => GoogleIABManager.ConsumeSucceeded(new GooglePurchase(sku)));
		else
			GoogleIABManager.Later(() => GoogleIABManager.ConsumeFailed(sku + " is not owned"));
	}

	// Null entries (the game passes an array sized for every purchase) are skipped.
	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
			if (sku != null)
				consumeProduct(sku);
	}
}
