/*
 * Announces a promo reward: Show writes the count and the localized bonus name into the label,
 * activates that bonus's model and plays the firework effect, while Hide turns off the panel, the
 * unlock object held by Managers and every model.
 */
using UnityEngine;
using System.Collections.Generic;
public class PromoCodeUnlockScreen : MonoBehaviour
{

	public enum BonusKind
	{
		Battery,
		Candy}

	;

	Dictionary<BonusKind,string> bonusLoc = null;
	Dictionary<BonusKind, GameObject> bonusModel = null;
	public GameObject battery = null;
	public GameObject candy = null;

	public UILabel winCount = null;

	public UIPanel screen = null;
	public ParticleSystem FireworkPromoFx = null;
	/// <summary>
	/// Shows this screen.
	/// </summary>
	/// <param name="bonusKind">Bonus kind.</param>
	/// <param name="count">Count.</param>
	public void Show (BonusKind bonusKind, int count)
	{
		screen.gameObject.SetActive (true);
		winCount.text = count.ToString () + " " + Localization.Localize (bonusLoc [bonusKind]);
		bonusModel [bonusKind].SetActive (true);
		FireworkPromoFx.Play ();
	}

	public void Hide ()
	{
		screen.gameObject.SetActive (false);
		Managers.GOpromoCodeUnlockScreen.SetActive (false);
		foreach (GameObject model in bonusModel.Values) {
			model.SetActive (false);
		}
	}
	/// <summary>
	/// Show and Hide both index these dictionaries, so Awake must run before either; e.g.
	/// Show(Candy, 5) writes "5 " followed by the text localized from SHOP_CAT_5.
	/// </summary>
	void Awake ()
	{
		bonusLoc = new Dictionary<BonusKind,string> ();
		bonusLoc [BonusKind.Battery] = "BATTERY";
		bonusLoc [BonusKind.Candy] = "SHOP_CAT_5";

		bonusModel = new Dictionary<BonusKind, GameObject> ();
		bonusModel [BonusKind.Battery] = battery;
		bonusModel [BonusKind.Candy] = candy;
	}
	void Update ()
	{
	
	}
}
