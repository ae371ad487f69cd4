// Stand-in for Prime31's GoogleIABManager (Google Play billing plug-in): raises the billing events, a frame after each call.
using System.Collections.Generic;
using UnityEngine;

// GoogleIAB queues its answers here; a manager object made on first use raises them on its next Update.
public class GoogleIABManager : MonoBehaviour
{
	public static event System.Action billingSupportedEvent;
	public static event System.Action<string> billingNotSupportedEvent;
	public static event System.Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event System.Action<string> queryInventoryFailedEvent;
	public static event System.Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event System.Action<GooglePurchase> purchaseSucceededEvent;
	public static event System.Action<string> purchaseFailedEvent;
	public static event System.Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event System.Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	static readonly List<System.Action> pending = new List<System.Action>();

	internal static void Later(System.Action answer)
	{
		if (instance == null) {
			// A new scene (or a reset engine): answers queued for the old one are dropped.
			pending.Clear();
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		pending.Add(answer);
	}

	void Update()
	{
		System.Action[] answers = pending.ToArray();
		pending.Clear();
		foreach (System.Action answer in answers)
			answer();
	}

	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
	internal static void PurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
	internal static void PurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
	internal static void ConsumeSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
	internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}
