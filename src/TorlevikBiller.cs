/*
 * Base class each platform biller implements for prices, purchases and restoration.
 */
using UnityEngine;

public abstract class TorlevikBiller {

	public string currency;
	
	public abstract void Purchase(string productId);
	public abstract void RestoreTransactions();
	public abstract void RequestPrices();
}
