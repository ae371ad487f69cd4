using UnityEngine;

public class Quality : MonoBehaviour {
	
	void Awake () {
		// Set again in Start, so the cap holds whichever of the two runs.
		Application.targetFrameRate = 30;
	}

    /// <summary>
    /// Returns whether the graphic configuration is good.
    /// Always returns true.
    /// </summary>
    /// <returns></returns>
    public static bool GoodQuality()
    {
        return true;
    }
	// Use this for initialization
	void Start ()
    {
		Application.targetFrameRate = 30;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
