/*
 * Scrolls this object's main texture leftward at velocity texture widths per second while its
 * renderer is enabled, showing a window windowWidth wide.
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour {

	private Vector2 windowOffset;
	
	public float windowWidth = 1.0f;
	
	public float velocity = 1.0f;

	// Use this for initialization
	void Start () 
	{
		windowOffset = new Vector2(0,0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scrolling pauses while hidden, and the offset resumes from where it stopped.
		if(renderer.enabled)
		{
			windowOffset = new Vector2(windowOffset.x - Time.deltaTime * velocity, 0);
			renderer.material.SetTextureOffset("_MainTex", windowOffset);
			renderer.material.SetTextureScale("_MainTex", new Vector2(windowWidth, 1));
		}
	}
}
