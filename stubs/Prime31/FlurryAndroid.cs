// Stand-in for Prime31's FlurryAndroid (Flurry analytics plug-in): logs each call with Debug.Log, sends nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool flag1, bool flag2, bool flag3)
	{
		Debug.Log("Flurry: session started");
	}

	public static void onEndSession()
	{
		Debug.Log("Flurry: session ended");
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: event " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry: event " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
