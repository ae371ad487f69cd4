using UnityEngine;

public class MainMenuShopBehavior : MainMenuBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Clicks the shop button as a non-pad click.
	/// </summary>
	public override void OnHitByRaycast() {
		ShopButton button = GameObject.Find("ShopButton").GetComponent<ShopButton>();
		button.ClickButton(false);
	}
}
