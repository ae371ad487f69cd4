using UnityEngine;

public class MainMenuMissionsBehavior : MainMenuBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Clicks the missions button as a non-pad click.
	/// </summary>
	public override void OnHitByRaycast() {
		MissionsButton button = GameObject.Find("MissionsButton").GetComponent<MissionsButton>();
		button.ClickButton(false);
	}
	
}
