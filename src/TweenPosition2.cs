using UnityEngine;

/// <summary>
/// A second local-position tween on the same object as a TweenPosition, so each keeps its own
/// from, to and callback (MissionScreen2 slides a mission out with one and in with the other).
/// </summary>
public class TweenPosition2 : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
