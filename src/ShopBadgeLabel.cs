using UnityEngine;

public class ShopBadgeLabel : MonoBehaviour {
	private UILabel badgeLabel;
	
	// Use this for initialization
	void Start () {	
		badgeLabel = gameObject.GetComponent<UILabel>();	
	}
	
	// Update is called once per frame
	void Update () {
		if(badgeLabel != null) {
			// Refreshed every frame, so the badge follows the count without events.
			badgeLabel.text = string.Empty+Managers.TAM.buyableProductNumber;
		}
	}
}
