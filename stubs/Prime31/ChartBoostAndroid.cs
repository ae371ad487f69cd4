// Stand-in for Prime31's ChartBoostAndroid (Chartboost ads plug-in): logs what it is asked, shows nothing.
using UnityEngine;

public class ChartBoostAndroid
{
	public static void init(string appId, string appSignature, bool flag)
	{
		Debug.Log("ChartBoost: init " + appId);
	}

	public static void onStart()
	{
		Debug.Log("ChartBoost: onStart");
	}

	public static void showMoreApps()
	{
		Debug.Log("ChartBoost: showMoreApps (nothing shown)");
	}
}
