/*
 * Connects the store to Google Play billing: product ids get a "gp_" prefix when sent and lose it
 * when reported back, and one set of static event handlers feeds prices and purchase results into
 * TorlevikStore. RequestPrices registers the handlers and queries inventory. The inventory result
 * consumes owned consumable packs, fills the price table and reports the two non-consumables,
 * pack_stop_ad and candies_doubler, again. Purchase relies on handlers registered earlier, and the
 * success and failure handlers re-enable the interactions that Purchase disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GooglePlayBiller : TorlevikBiller {

	/// <summary>
	/// Ids are kept without the store prefix; the first two are never consumed, the rest are.
	/// </summary>
	private static List<string> availableProducts = new List<string>{"pack_stop_ad","candies_doubler","pack_candies_1","pack_candies_2","pack_candies_3","pack_candies_4","pack_candies_5","pack_battery_1","pack_battery_2","pack_battery_3","pack_battery_4" };

	// you get it from the Google Play Developer Console in the "Services & APIs" menu while your app is selected
	private string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public override void RequestPrices() {
		string[] list = new string[availableProducts.Count];
		for(int i=0 ; i<availableProducts.Count; ++i) { list[i] = "gp_"+availableProducts[i];}
		// Handlers must be attached before the query so that its result is caught;
		// RegisterDelegates does this once per process.
		RegisterDelegates();
		GoogleIAB.queryInventory(list);
	}
	
	/// <summary>
	/// Static, so handlers and init run once even if several billers exist.
	/// </summary>
	private static bool delegatesRegistered = false;
	private static bool parserDelegatesRegistered = false;

	private string precedentSku;

	private void RegisterDelegates() {
		if(delegatesRegistered) {return;}
		delegatesRegistered = true;
		Debug.Log("INITIALIZE BILLING");
		GoogleIAB.init(publicKey);

		GoogleIABManager.billingSupportedEvent += () => {
			Debug.Log("Billing Supported");
		};

		GoogleIABManager.billingNotSupportedEvent += (string arg1) => {
			Debug.Log("Billing Not Supported : "+arg1);
		};

		GoogleIABManager.queryInventorySucceededEvent += (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) => {
			Debug.Log("Inventory Succeed");
			string[] consumableToConsume = new string[purchases.Count];
			int j =0;

			foreach(GooglePurchase purchase in purchases) {
				// Only prefixed consumables are consumed, so they can be bought again;
				// gp_pack_candies_1 is consumed, while gp_candies_doubler stays owned.
				if(purchase.productId.StartsWith("gp_") && purchase.productId !="gp_pack_stop_ad" && purchase.productId != "gp_candies_doubler") { 
					consumableToConsume[j] = purchase.productId;	
					j++;
				}
			}
			GoogleIAB.consumeProducts(consumableToConsume);

			foreach(GoogleSkuInfo skuInfo in skus) {
				if(skuInfo.productId.StartsWith("gp_")) {
					// Stores each price under the unprefixed id, so gp_pack_battery_1 becomes
					// pack_battery_1, the key FormattedPrice looks up.
					TorlevikStore.Instance.prices.Add(skuInfo.productId.Replace("gp_",string.Empty),skuInfo.price);
				}
			}
		
			foreach(GooglePurchase purchase in purchases) {
				// Owned non-consumables are reported as completed purchases each time inventory is
				// queried, which restores them.
				if(purchase.productId == "gp_pack_stop_ad" || purchase.productId == "gp_candies_doubler") {  { // !!! Exception for double candies
					if(TorlevikStore.Instance.onPurchaseComplete!=null) {TorlevikStore.Instance.onPurchaseComplete(purchase.productId.Replace("gp_",string.Empty));}
           		}
				}
			}

		};
		
		GoogleIABManager.queryInventoryFailedEvent += (string arg1) => {
			Debug.Log("Inventory Failed");
		};
		
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += (string arg1, string arg2) => {
		};

		GoogleIABManager.purchaseSucceededEvent += (obj) => {
			Debug.Log("Purchase Succeeded Event: "+obj);
			// Same split as in the inventory handler: consumables are consumed right after
			// purchase.
			if(obj.productId != "gp_pack_stop_ad" && obj.productId != "gp_candies_doubler") { GoogleIAB.consumeProduct(obj.productId); } // !!! Exception for Double Candies
			if(TorlevikStore.Instance.onPurchaseComplete!=null) {TorlevikStore.Instance.onPurchaseComplete(obj.productId.Replace("gp_",string.Empty));}
			Input.ResetInputAxes();
			Managers.EnableInteractions();
		};

		GoogleIABManager.purchaseFailedEvent += (string arg1) => {
			Debug.Log("Purchase Failed Event: "+arg1);
			if(TorlevikStore.Instance.onPurchaseFailed!=null) { TorlevikStore.Instance.onPurchaseFailed(precedentSku); }
			Input.ResetInputAxes();
			Managers.EnableInteractions();
		};

		GoogleIABManager.consumePurchaseSucceededEvent += (obj) => {
			Debug.Log("CONSUME SUCCESS");
		};
		
		GoogleIABManager.consumePurchaseFailedEvent += (string arg1) => {
			Debug.Log("CONSUME FAILED");
		};

	}

	public override void Purchase (string productId)
	{
		Debug.Log("IOS BILLER PURCHASE");		
		
		// Interactions stay disabled until the purchase success or failure handler turns them back
		// on.
		Managers.DisableInteractions();
		GoogleIAB.purchaseProduct("gp_"+productId);
	}
	
	public override void RestoreTransactions ()
	{
		RegisterDelegates();
	}

}
