/*
 * Swings an object about the vertical axis between its starting yaw and an open yaw over openTime
 * seconds, shaped by animationCurve, and fires animationFinished when an animated move ends. Open
 * and Close only set up the move and Update performs it; Start must run first to record the closed
 * yaw. It also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Door: MonoBehaviour
{
	public delegate void AnimationFinishedDelegate();

	public float openTime = 1.0f;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0,0,1,1);
	private bool done = false;
	public bool flip;
	private bool currentFlip;
	
	private float currentYRotation;
	private float desiredYRotation;
	private float currentTime;
	private float initialRotation;

	public AnimationFinishedDelegate animationFinished;

	// Use this for initialization
	private void Start ()
	{
		done = true;
		currentFlip = flip;
		initialRotation = gameObject.transform.eulerAngles.y;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (done)
			return;

		// Example: with openTime 1, 0.25 seconds after Open, currentTime is 0.75, giving curve
		// input 0.25. LerpAngle takes the short way round, and pitch and roll are forced to 0.
		currentTime = Mathf.Max(currentTime - Time.deltaTime, 0);
		float t = animationCurve.Evaluate((openTime - currentTime)/openTime);
		float angle = Mathf.LerpAngle(currentYRotation, desiredYRotation, t);
		transform.eulerAngles = new Vector3(0, angle, 0);

		if (currentTime <= 0)
		{
			done = true;
			if (animationFinished != null)
				animationFinished();
		}
	}

	public void Open()
	{
        done = false;
        currentTime = openTime;
        currentYRotation = transform.eulerAngles.y;
        // Example: a closed yaw of 0 gives 270, or 90 with flip; a closed yaw of 200 gives 290, or
        // 470 with flip, which LerpAngle reaches as 110.
        desiredYRotation = initialRotation + ((initialRotation < 180) ? (flip? 90 : 270) : (flip ? 270 : 90));
	}

	public void CloseNotAnimated()
	{
		// Jumps straight to the closed pose, stops any animation and calls no callback.
		done = true;
		transform.eulerAngles = new Vector3(0, initialRotation, 0);
	}

	public void Close()
	{
		done = false;
		currentTime = openTime;
		// Starts from the current yaw, so a door closed in mid-swing turns back from where it is.
		currentYRotation = transform.eulerAngles.y;
		desiredYRotation = initialRotation;
	}
}
