/*
 * Button that hides a given screen, opens the shop and shows the screen again when the shop
 * closes. When the start button is not activated, it logs a tracking event and scrolls the shop to
 * the batteries or the candies category.
 */
using UnityEngine;

public class OpenShop : MonoBehaviour {

	public UIPanel screenToHide;
	public Category category;

	bool blurWasShown = false;

	void OnClick() {
		screenToHide.gameObject.SetActive(false);
		Shop shop = Managers.OpenShop();
		shop.shopClosed += ShopClosed;
		shop.Show();
		if (category == Category.Batteries && !Managers.Game.StartButtonActivated) {
			TrackingManager.SendEvent("SHOP_OPEN_BATTERIES");
			shop.ScrollToCategory("SHOP_CAT_6");
		}
		else if (!Managers.Game.StartButtonActivated) {
			TrackingManager.SendEvent("SHOP_OPEN_CANDIES");
			shop.ScrollToCategory("SHOP_CAT_5");
		}
	}

	void ShopClosed() {
		screenToHide.gameObject.SetActive(true);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
