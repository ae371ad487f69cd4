/*
 * On click, saves the polaroid render texture as a PNG file, then posts that file to Facebook with
 * an empty completion callback.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {
	public RedecorationScreen screen;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick() {
		UITexture tex = screen.polaroidAfter;
		RenderTexture rt = tex.mainTexture as RenderTexture;
		// ReadPixels copies from the active render texture, so it must be set first.
		RenderTexture.active = rt;
		Texture2D screenshot = new Texture2D (rt.width, rt.height);
		screenshot.ReadPixels (new Rect (0, 0, rt.width, rt.height), 0, 0);
		Debug.Log(screenshot);
		byte[] bytes = screenshot.EncodeToPNG();
		Destroy(screenshot);
		Utils.WritePersistantFile("redecorate.png", bytes);
		
		Managers.SocialSharing.FacebookPostImage("redecorate.png",Posted);

	}

	void Posted() {
	}
}
