using UnityEngine;

public class ShopTablePanel : MonoBehaviour {
	// Use this for initialization
	void Start () {
		UIPanel parentPanel = this.gameObject.GetComponent<UIPanel>();
		// NGUI reads the clip range as center x, center y, width, height.
		parentPanel.clipRange = new Vector4(890f, 1.93f, 2048f, 275.9f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
