/*
 * Shakes its GameObject's position and rotation around the pose captured at Start, with the shake
 * fading linearly to zero over duration. It then restores the pose, fires animationFinished and
 * removes this component.
 */
using UnityEngine;

using GameWatches;

public class Shake : MonoBehaviour 
{
	public delegate void AnimationFinishedDelegate ();
	public AnimationFinishedDelegate animationFinished;

	public float shakeIntensity = 0.1f;
	public float duration = 1;

	float dt;

	protected Vector3 originPosition;
	protected Quaternion originRotation;

	private void Start ()
	{
		dt = 0;

		originPosition = gameObject.transform.position;
		originRotation = gameObject.transform.rotation;
	}

	private void Stop () 
	{
		gameObject.transform.position = originPosition;
		gameObject.transform.rotation = originRotation;

		Object.Destroy(this);
	}

	private void Update () 
	{
		dt += Time.deltaTime;
		// Clamping dt makes the final frame reach exactly zero intensity.
		dt = Mathf.Min(dt, duration);

		// The intensity falls linearly: with shakeIntensity 0.1 and duration 1, at dt 0.5 the
		// offset radius is 0.05.
		float shake = shakeIntensity * (1 - dt/duration);
		
		Vector3 shakePos = originPosition + Random.insideUnitSphere * shake;
		Quaternion shakeRot = new Quaternion(originRotation.x + Random.Range(-shake,shake)*.2f, originRotation.y + Random.Range(-shake,shake)*.2f, originRotation.z + Random.Range(-shake,shake)*.2f, originRotation.w + Random.Range(-shake,shake)*.2f);
		
		gameObject.transform.position = shakePos;
		gameObject.transform.rotation = shakeRot;

		if (dt >= duration)
		{
			if (animationFinished != null) animationFinished();
	
			Stop();
		}
	}
}
