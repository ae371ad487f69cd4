using UnityEngine;

/// <summary>
/// Empty marker component; it has no fields or behaviour of its own.
/// </summary>
public class DontAccelerateTween : MonoBehaviour {
	public DontAccelerateTween()
	{
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
