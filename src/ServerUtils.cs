/*
 * Runs HTTP calls to a backend one at a time through a static FIFO queue. Send builds each URL
 * from a base address, a build target and a page name. It wraps the call in a new GameObject
 * carrying a TorlevikRequest, hooks the completion and failure callbacks, enqueues it, and starts
 * it only if nothing else is queued. Completion parses the response, dequeues the request and
 * starts the next one, calling Managers.EnableInteractions once the queue is empty. The public
 * methods fill parameter dictionaries for specific pages.
 */
using System;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ServerUtils
{
	private static string baseUrl = "http://game-backend.example/core/";
	private static string infosUrl = "http://game-backend.example/core/push/";
	private static string shopUrl = "http://game-backend.example/core/torlevikstore/";

	public static string PriceFilename = "pricesv2.plist";

	public static string ShopPricesUrl {get{ return "http://game-backend.example/core/virtualshop/" + target + "/seltavio/" + PriceFilename;}}
	/// <summary>
	/// "dev" in debug builds and "prod" otherwise; it goes into every request URL and into
	/// ShopPricesUrl.
	/// </summary>
	private static string target {get {return (Debug.isDebugBuild) ? "dev" : "prod" ;}}
    
	/// <summary>
	/// The head is the request being sent, and it leaves the queue only through the completion or
	/// non-retry failure callback.
	/// </summary>
	private static Queue<TorlevikRequest> requestsQueue = new Queue<TorlevikRequest>();


	private static void NextRequest()
	{
		if(requestsQueue.Count>0) requestsQueue.Peek().Send();
		else
		{
			Managers.EnableInteractions();
		}
	}

	private static void RequestComplete(TorlevikRequest request)
	{
        Debug.Log("Request complete");
		// The response is parsed before Dequeue, so the request is still the head while the parser
		// runs.
		TorlevikResponseParser.Parse(request);		

		requestsQueue.Dequeue();
		
		NextRequest();
		
	}

	private static void RequestFailed(TorlevikRequest request)
	{
		// A request with shouldRetry stays at the head, so NextRequest peeks and sends it again.
		if(!request.shouldRetry)
		{
			requestsQueue.Dequeue();

			// The error popup shows only when the dropped request was the last queued one;
			// otherwise the next request starts.
			if(requestsQueue.Count == 0)
			{
				PopupPanel droppanel = Managers.CreatePopupPanel();
				droppanel.Show(PopupPanel.PopupPanelType.POPUP_ERROR, null,null,"INTERNET_ERROR");
			}
		}

		NextRequest();
	}

	private static void Send(string url,string page,Dictionary<string, string> parameters,bool retry)
	{
        Debug.Log("Sending");
		// For example, GetUser.php in a debug build becomes shopUrl + "dev/GetUser.php".
		string requestUrl = url+target + "/" + page;
		
		GameObject requestObject = new GameObject("Request(" + requestUrl + ")");
		TorlevikRequest request = requestObject.AddComponent<TorlevikRequest>();
		
		request.Configure(requestUrl, parameters);
		request.shouldRetry = retry;
		request.requestComplete += RequestComplete;
		request.requestFailed += RequestFailed;

		requestsQueue.Enqueue(request);

		// A count of 1 means the queue was empty before this enqueue; otherwise the request waits
		// until NextRequest reaches it.
		if(requestsQueue.Count<=1) request.Send();
	}
	
	private static void SendRequest(string pagename, Dictionary<string,string> parameters, bool retry)
	{
		Send(baseUrl,pagename,parameters,retry);
	}

	private static void SendShopRequest(string pagename, Dictionary<string,string> parameters, bool retry)
	{
        // GetUser is enqueued first, so it runs ahead of this shop request.
        if (!Managers.TAM.UserAuthenticated)
        {
            GetUser();
        }

		Send(shopUrl,pagename,parameters,retry);
	}

	private static void SendInfosRequest(string pagename, Dictionary<string,string> parameters, bool retry)
	{
		Send(infosUrl,pagename,parameters,retry);
	}

    public static void SendUserInfos()
	{
        string platform = "unknown";
        
        platform = "android";
			
		string deviceId = SystemInfo.deviceUniqueIdentifier;
		string appVersion = "1.0.0";
		string bundleId = "com.torlevik.seltavio";
		string language = "fr";		

		string pagename = "SetUserInfos.php";

		Dictionary<string,string> param = new Dictionary<string, string>();
		param.Add("DeviceId",deviceId);
		param.Add("ApplicationVersion",appVersion);
		param.Add("BundleId",bundleId);
		param.Add("Language",language);
		param.Add("DeviceType",platform);
		
		SendInfosRequest(pagename,param,false);
	}

	public static void GetUser()
	{
		string deviceId = SystemInfo.deviceUniqueIdentifier;		

		string pagename = "GetUser.php";

		Dictionary<string,string> param = new Dictionary<string, string>();
		param.Add("deviceId",deviceId);

		Send(shopUrl,pagename,param,true);
	}

	public static bool RegisterPurchase(string receipt)
	{

		return false;
	}

	public static void SetUserMail(string mail)
	{
		
	}

	public static void SetPromoCode(string code, List<string> productList)
	{
		string productString = String.Empty;
		
		// Joins the ids with commas: ["a","b"] gives "a,b," and the trim below makes "a,b". An
		// empty list leaves an empty string.
		foreach (string s in productList)
		{
			productString+=s+",";
		}
		
		if (productString.Length > 0)
			productString = productString.Substring(0,productString.Length-1);
		
		string pagename = "CheckMultiplePromoCodes.php";

		Dictionary<string,string> param = new Dictionary<string, string>();
		param.Add("code",code);
		param.Add("idProds",productString);		
		
		SendShopRequest(pagename,param,false);
	}
}
