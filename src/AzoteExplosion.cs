using UnityEngine;
using System.Collections;

public class AzoteExplosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// fade out
		Hashtable ht = new Hashtable();
		// Grows from one tenth scale with a bounce in 0.4 s while fading out over 0.6 s.
		ht["scale"] = new Vector3(.1f,.1f,.1f);
		ht["time"] = .4f;
		ht["easetype"] = iTween.EaseType.easeOutBounce;
		iTween.ScaleFrom(
			this.gameObject, 
			ht);
		
		
		iTween.FadeTo(this.gameObject, 0f, .6f);

	}
	
	// Update is called once per frame
	void Update () {
	}
}
