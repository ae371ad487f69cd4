/*
 * Submits a typed promo code and reacts to the verdict. OnSubmit shows an error popup when no
 * promo codes are available; otherwise it subscribes PromoCheckFinished to the parser's event and
 * asks Managers.TAM to check the code. A reply with valid codes opens the unlock screen for each
 * Batteries or Candies reward, and an empty reply shows the error popup. In either case the
 * callback raises mustClearInput, and the next Update empties the sibling UIInput.
 */
using UnityEngine;
using System.Collections.Generic;
public class PromoCodeButton : MonoBehaviour
{
	private bool mustClearInput = false;

	void Start ()
	{
		Debug.Log ("Registering delegate");

	}
	public void OnSubmit (string code)
	{

		Debug.Log ("Submitting : " + code);
		if (!Managers.TAM.PromoCodesAvailable ()) {
			Debug.Log ("No promo code available");
			Managers.CreatePopupPanel ().Show (PopupPanel.PopupPanelType.POPUP_ERROR, null, null, "WRONG_CODE");
			return;
		}
		// The handler unsubscribes itself once the check finishes; it is removed first, so
		// submitting again before the reply arrives still leaves one subscription.
		TorlevikResponseParser.promoCodeCheckFinished -= PromoCheckFinished;
		TorlevikResponseParser.promoCodeCheckFinished += PromoCheckFinished;
		Managers.TAM.CheckPromoCode (code);
	}

	/// <summary>
	/// validCodes must be non-null, since Count is read before anything else.
	/// </summary>
	private void PromoCheckFinished (List<string> validCodes)
	{
		TorlevikResponseParser.promoCodeCheckFinished -= PromoCheckFinished;
		Debug.Log ("Check finished " + validCodes.Count + " codes");
		mustClearInput = true;
		if (validCodes.Count == 0) {
			Debug.Log ("No code found");
			Managers.CreatePopupPanel ().Show (PopupPanel.PopupPanelType.POPUP_ERROR, null, null, "WRONG_CODE");
			Debug.Log ("Popup shown");
		}
		// Each code activates the unlock screen and calls Show again, so with several codes the
		// label ends with the last matched count; any other reward string shows nothing for that
		// code.
		foreach (string code in validCodes) {
			Debug.Log ("Code : " + code);
			Managers.GOpromoCodeUnlockScreen.SetActive (true);
			if (Managers.TAM.GetRewardForPromo (code) == "Batteries") {
				Managers.PromoCodeUnlockScreen.Show (PromoCodeUnlockScreen.BonusKind.Battery, Managers.TAM.GetCountForPromo (code));
			} else if (Managers.TAM.GetRewardForPromo (code) == "Candies") {
				Managers.PromoCodeUnlockScreen.Show (PromoCodeUnlockScreen.BonusKind.Candy, Managers.TAM.GetCountForPromo (code));
			}
		}
		
	}
	void Update ()
	{
		if (mustClearInput) {
			mustClearInput = false;

			
			Debug.Log ("Getting input");
			UIInput input = GetComponent<UIInput> ();
			Debug.Log ("Getting label");
			UILabel label = input.label;
			Debug.Log ("Setting empty text to label");
			// The UIInput value is cleared, and its label with it.
			input.text = string.Empty;
			Debug.Log ("Showing popup");

			
		}
	}
}
