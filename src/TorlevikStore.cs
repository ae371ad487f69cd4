/*
 * Lazily created singleton that pairs a GooglePlayBiller with the callbacks its billing handlers
 * invoke and the price table they fill. Initialize must run first, since it creates prices and
 * starts the price query, and FormattedPrice and CheckPrice both read prices. Purchase checks
 * network reachability before handing off to the biller.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class  TorlevikStore {
	
	
	public delegate void OnBillerReady();
	public delegate void OnPurchaseComplete(string pId);
	public delegate void OnPurchaseCancelled(string pId);
	public delegate void OnPurchaseFailed(string pId);
	public delegate void OnTransactionRestorationComplete();
	public delegate void OnTransactionRestorationFailed();
	
    private static volatile TorlevikStore instance;
    private static object syncRoot = new Object();

    private TorlevikBiller biller;
	public Dictionary<string,string> prices;

    private TorlevikStore() {
		biller = new GooglePlayBiller();
	}

    public static TorlevikStore Instance
    {
        get 
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads from both constructing it. The field is volatile so
            // other threads see the write.
            if (instance == null) 
            {
                lock (syncRoot) 
                {
                    if (instance == null) 
                        instance = new TorlevikStore();
                }
            }

            return instance;
        }
    }

	public OnBillerReady onBillerReady;
	public OnPurchaseComplete onPurchaseComplete;
	public OnPurchaseCancelled onPurchaseCancelled;
	public OnPurchaseFailed onPurchaseFailed;
	public OnTransactionRestorationFailed onTransactionRestorationFailed;
	public OnTransactionRestorationComplete onTransactionRestorationComplete;

	public void Initialize() {
		prices = new Dictionary<string, string>();
		biller.RequestPrices();
	}
	
	public void CheckPrice() {
		// Queries again only while the table is still empty, for example after the first inventory
		// query failed.
		if(prices.Count==0) { biller.RequestPrices(); }
	}

	public bool UserAuthenticated {
		// Becomes true once the parser has stored a positive user id from a getuser reply.
		get { return Managers.GameWatches.getWatch(GameWatches.GameWatch.SHOP_USER_RETRIEVED,true) > 0; }
	}
	
	private string IdUser {
		get { return string.Format("{0}",Managers.GameWatches.getWatch(GameWatches.GameWatch.SHOP_USER_ID,true)); }
	}

	/// <summary>
	/// Keys are unprefixed ids, and an unknown id shows "--".
	/// </summary>
	public string FormattedPrice(string productId) {
		if(prices.ContainsKey(productId)) {
			return prices[productId];
    	} else {
			return "--";
		}
	}
	
	public void Purchase(string productId) {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_ERROR,(() => InternetErrorPopup()),(() => InternetErrorPopup()),Localization.instance.Get("INTERNET_ERROR"));
			return;
		}
		
		biller.Purchase(productId);
	}

	private void InternetErrorPopup() {
		// Run by both popup buttons; it resumes the save-me screen only if one is present.
		GameObject go = GameObject.Find("SaveMe(Clone)");
		if(go!=null) {
			go.GetComponentInChildren<SaveMeScreen>().UnpauseShopping();
		}
	}
	
	public void Restore() {
		biller.RestoreTransactions();
	}

}
