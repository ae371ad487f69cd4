using UnityEngine;

/// <summary>
/// Holds no logic; only its presence on an object matters.
/// </summary>
public class GameCenter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
