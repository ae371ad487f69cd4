/*
 * Decodes server replies whose top-level object has one key naming the request, holding a list of
 * entries that each wrap their fields in "post". Parse flattens those entries to string
 * dictionaries, then branches on the key. A getuser reply saves the user id to GameWatches,
 * storepurchase reports each product as registered or failed, and checkmultiplepromocodes reports
 * the products whose codes were correct. An empty reply fires requestFailed, and a key that is not
 * recognised is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TorlevikResponseParser {

	public delegate void TransactionRegisteredOnServer(string pId);
	public static TransactionRegisteredOnServer transactionRegisteredOnServer;
	
	public delegate void TransactionRegistrationFailed(string pId);
	public static TransactionRegistrationFailed transactionRegistrationFailed;
	
	public delegate void PromoCodesCheckFinished(List<string> unlockedProducts);
	public static PromoCodesCheckFinished promoCodeCheckFinished;
	
	public delegate void RequestFailed();
	public static RequestFailed requestFailed;
	
	/// <summary>
	/// Returns the first key found in the dictionary, or null when it has none.
	/// </summary>
	public static string GetResponseKey(object JsonObject) {
		Dictionary<string,object> dict = (Dictionary<string,object>)JsonObject;
		foreach(string key in dict.Keys) {
			return key;
		}
		return null;
	}

	/// <summary>
	/// Each entry must hold a "post" dictionary. Its values are turned to text with String.Format,
	/// so a number such as 42 becomes "42".
	/// </summary>
	public static Dictionary<string,string>[] GetDatas(object JsonObject, string responseKey) {

		List<object> responseObjects = (List<object>)((Dictionary<string,object>)JsonObject)[responseKey];
		Dictionary<string,string>[] datas = new Dictionary<string, string>[responseObjects.Count];
		int cnt = 0;

		foreach(Dictionary<string,object> responseObject in responseObjects) {
			Dictionary<string,object> dict = (Dictionary<string,object>)responseObject["post"];
			Dictionary<string,string> newDict = new Dictionary<string, string>();
			foreach(string key in dict.Keys) {
				newDict.Add(key,String.Format("{0}",dict[key]));
			}
			datas[cnt++] = newDict;
		}
		return datas;
	}
	
	
	public static void Parse(TorlevikRequest request) {
		Debug.Log("Got response");
		string tResponse = request.response.text;
		if(tResponse.Length >0) {
			object JsonObject = SeltaVio.Json.Deserialize(tResponse);
			
			string responseKey = GetResponseKey(JsonObject);
			// Runs for every key, so even getuser replies must follow the list-of-post layout.
			Dictionary<string,string>[] data = GetDatas(JsonObject,responseKey);
			
			if(responseKey.Equals("getuser")) {
				string user = data[0]["idUser"];
				// Only a positive id is saved: "42" stores 42 and marks the user as retrieved,
				// while "0" leaves the watches untouched.
				float user_id = float.Parse(user);
				if(user_id > 0) { 
					Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SHOP_USER_ID,user_id); 
					Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SHOP_USER_RETRIEVED,1);
					Managers.GameWatches.SaveWatches();
				}
				Debug.Log("User ID Found : "+user);
			}
			
			else if(responseKey.Equals("storepurchase")) {
				
				foreach(Dictionary<string,string> dict in data) {
					if(BoolParser.GetValue(dict["registered"])) {  if(transactionRegisteredOnServer!=null) {transactionRegisteredOnServer(dict["productId"]);} }
					else { if(transactionRegistrationFailed!=null) {transactionRegistrationFailed(dict["productId"]);} }
				}
				
				
			}
			
			else if(responseKey.Equals("checkmultiplepromocodes")) {
				Debug.Log("Got response : checkmultiplepromocodes");
				List<string> unlockedProducts = new List<string>();
				
				foreach(Dictionary<string,string> dict in data) {
					
					Debug.Log("Dict : ");
					foreach(string key in dict.Keys) { Debug.Log("Key is : "+key); }
					foreach(string value in dict.Values) { Debug.Log("Value is : "+value); }
					
					
					if(BoolParser.GetValue(dict["correctCode"])) { unlockedProducts.Add(dict["idProd"]); }
				}
				
				// Fires even when no code was correct, and then passes an empty list.
				if(promoCodeCheckFinished!=null) promoCodeCheckFinished(unlockedProducts);
				
			}
		} else {
			Debug.Log("Empty response");
			Debug.Log(request);
			if(requestFailed!=null) { requestFailed(); }
		}
		
	}
}
