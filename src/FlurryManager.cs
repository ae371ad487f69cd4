/*
 * Starts a Flurry analytics session on Android with the configured key on Awake, and ends it when
 * the application quits.
 */
using UnityEngine;

public class FlurryManager : MonoBehaviour
{

    public string APIkey;
	
	void Awake ()
    {
        FlurryAndroid.onStartSession(APIkey, false, false, false);
        Debug.Log("Flurry ENABLED");
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnApplicationQuit()
    {
        FlurryAndroid.onEndSession();
    }

    void OnApplicationPause(bool pause)
    {
    }
}
