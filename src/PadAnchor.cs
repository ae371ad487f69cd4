using UnityEngine;

/// <summary>
/// Empty marker whose transform gives the point the pad cursor snaps to on a button.
/// </summary>
public class PadAnchor : MonoBehaviour {
	public PadAnchor()
	{
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
