/*
 * Base component for an upsell popup tied to one product. Subclasses override Check with a
 * game-state condition, and CanBeDisplayed adds a test that the product can still be upgraded.
 * displayCount records how often the popup was shown and is stored in PlayerPrefs under "Display"
 * plus the object name, so Load must run before the count is used, and every change is saved at
 * once.
 */
using System;
using UnityEngine;

[Serializable]
public class ContextualPopup : MonoBehaviour {
	
	public enum Operator
	{
	    EQUALS,
	    LESS,
	    LESS_OR_EQUAL,
	    GREATER,
	    GREATER_OR_EQUAL,
	}
	
	public enum PopupProduct
	{
		base_projectile,
		secondary_projectile_1,
		secondary_projectile_2,
		secondary_projectile_4,
		secondary_projectile_5,
		toyzer,
		slingshot,
		battery,
		gadget_trajectory
	}
	
	public PopupProduct popupProduct;
	[HideInInspector]
	public int displayCount = 0;
	
	public virtual bool Check()
	{
		return false;
	}
	
	public bool CanBeDisplayed()
	{
		// && short-circuits, so Check runs only when the product is upgradable. The base Check
		// returns false, so a popup with no override is never shown.
		return Managers.TAM.ProductIsUpgradable(this.popupProduct.ToString()) && Check();
	}
	
	public void IncrementDisplay()
	{
	    displayCount++;
		Save();
	}
	
	public void Reset()
	{
		displayCount = 0;
		Save();
	}
	
	public void Load()
	{
		displayCount = PlayerPrefs.GetInt("Display" + name);
	}
	
	public void Save()
	{
		PlayerPrefs.SetInt("Display" + name, displayCount);
		PlayerPrefs.Save();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
