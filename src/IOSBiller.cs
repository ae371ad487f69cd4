/*
 * iOS counterpart that makes no store calls: RequestPrices does nothing, while Purchase logs and,
 * like RestoreTransactions, only sets the static once-only registration flag.
 */
using UnityEngine;

public class IOSBiller : TorlevikBiller {

	private static bool parserDelegatesRegistered;

	private static bool delegatesRegistered = false;

	public override void RequestPrices() {
	}
	
	private void RegisterDelegates() {
		if(delegatesRegistered) {return;}
		delegatesRegistered = true;
	}
	
	public override void Purchase (string productId)
	{
		Debug.Log("IOS BILLER PURCHASE");
		
		RegisterDelegates();
	}
	
	public override void RestoreTransactions ()
	{
		RegisterDelegates();
	}

}
