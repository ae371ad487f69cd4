/*
 * Tints an object's renderers toward glowColor along glowCurveTime, then restores their colors,
 * removes itself and fires animationFinished. It stays disabled from Awake until Init gathers the
 * renderers and enables it, so Update never runs before the lists exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class Glow : MonoBehaviour
{
	public delegate void AnimationFinishedDelegate();

	public AnimationCurve glowCurveTime;
	public Color glowColor;
	public AnimationFinishedDelegate animationFinished;
	public bool recursive = false;

	private List<Color> originalColors;
	private List<Renderer> renderers;
	private float curveDuration;
	private float curveTime;

	public void Awake()
	{
		this.enabled = false;
	}
	
	private void Start()
	{
	}

	private void Stop()
	{
		for(int i = 0; i < renderers.Count; i++)
		{
			if (renderers[i] != null)
				renderers[i].material.color = originalColors[i];
		}
		// Destroy is deferred to the end of the frame, so the callback below still runs.
		Destroy(this);

		if (animationFinished != null)
			animationFinished();
	}

	protected void RegisterRenderer(Renderer renderer)
	{
		if (renderer == null)
			return;

		// Materials without a _Color property are skipped, keeping renderers and originalColors
		// index-aligned.
		if (!renderer.material.HasProperty("_Color"))
			return;
		
		renderers.Add(renderer);
		originalColors.Add(renderer.material.color);
	}

	public void Init()
	{
		originalColors = new List<Color>();
		renderers = new List<Renderer>();

		RegisterRenderer(gameObject.renderer);

		if (recursive)
		{
			foreach(Renderer childRenderer in gameObject.GetComponentsInChildren<Renderer>())
				RegisterRenderer(childRenderer);
		}
		
		// The duration is the time of the curve's last key, so the curve needs at least one key.
		curveDuration = glowCurveTime[glowCurveTime.keys.Length - 1].time;
		curveTime = 0;
		this.enabled = true;
	}

	// Update is called once per frame
	private void Update ()
	{
		curveTime += Time.deltaTime;
		for(int i = 0; i < renderers.Count; i++)
		{
			if (renderers[i] != null)
				renderers[i].material.color = Color.Lerp(originalColors[i], glowColor, glowCurveTime.Evaluate(curveTime));
		}
		if (curveTime >= curveDuration)
			Stop();
	}
}
