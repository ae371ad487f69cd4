using UnityEngine;

public class HighScoreStamp : MonoBehaviour {

	public AudioClip stampSound;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Hidden by alpha, not by disabling, so the tweens can fade it back in.
	/// </summary>
	public void Hide() {
		GetComponent<UIPanel>().alpha = 0;
	}

	public void Show() {
		GetComponent<TweenScale>().Reset ();
		GetComponent<TweenScale>().enabled = true;
		// Sets the handler, so showing twice still plays the sound once per finish.
		GetComponent<TweenScale>().onFinished = StampShown;
		GetComponent<TweenAlpha>().Reset ();
		GetComponent<TweenAlpha>().enabled = true;

	}

	void StampShown(UITweener tween) {
		Managers.Sound.PlaySound(stampSound);
	}
}
