using UnityEngine;

public abstract class MainMenuBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Called when a raycast hits this menu element.
	/// </summary>
	public abstract void OnHitByRaycast();
}
