/*
 * Opens the shop from the debrief screen, hiding the debrief and removing its offer refresh. When
 * the shop closes, it shows the debrief again, adds the refresh back and picks a new offer.
 */
using UnityEngine;

public class ToTheShop : MonoBehaviour {
	public DebriefScreen debrief;
	void OnClick() {
		ClickButton(false);
	}

	public void ClickButton(bool isPadUsed)
	{
		// A non-pad click is ignored while any listed joystick button is held. UpdatePad passes
		// true to skip this check.
		if (!isPadUsed)
		{
			if (Input.GetKey ("joystick button 5") || Input.GetKey ("joystick button 3") ||
			    Input.GetKey ("joystick button 7") || Input.GetKey ("joystick button 4") ||
			    Input.GetKey ("joystick button 6") || Input.GetKey ("joystick button 14") ||
			    Input.GetKey ("joystick button 13"))
			    {
				return;
			}
		}

		debrief.gameObject.SetActive(false);
		Shop shop = Managers.OpenShop();
		shop.shopClosed += ShopClosed;
		debrief.UnSubscribeShop();
		shop.Show();
	}

	void ShopClosed() {
		debrief.gameObject.SetActive(true);
		debrief.SubscribeShop();
		debrief.ShowProduct();
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
