/*
 * Forwards named analytics events, with optional string parameters, to the Flurry Android plugin
 * through static methods, so callers need no instance.
 */
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;

using P31RestKit;


/// <summary>
/// Handles tracking and analytics
/// </summary>
public class TrackingManager : MonoBehaviour
{

	public static void SendEvent( string eventName )
	{
		// Only this overload also echoes the event name to the Unity console.
		Debug.Log("Flurry Send Event : " + eventName);
		FlurryAndroid.logEvent(eventName);
		
	}
	
	public static void SendEvent( string eventName, Dictionary<string, string> param )
	{
		FlurryAndroid.logEvent(eventName, param);

	}
	

}
