using System.Collections;
using UnityEngine;

/// <summary>
/// Effects on the game camera (the object this sits on): turn to follow a target (the coon's
/// leap), tilt down while the player is caught, shake on a hit. Focus and the catch tilt blend in
/// at their speed and, once stopped or once the target is gone, blend back to the rest pose.
/// </summary>
public class CameraEffects : MonoBehaviour
{
	public float shakeIntensity = 0.1f;
	public float shakeDuration = 0.5f;
	public Vector3 catchAngles = new Vector3(20, 0, 0);
	public float catchSpeed = 4.0f;

	private Transform target = null;
	private bool caught = false;
	private float speed;
	private float blend = 0;
	private Quaternion restRotation;
	private Quaternion effectRotation;

	public void Focus(GameObject objectToFocus, float speed)
	{
		Begin(speed);
		target = objectToFocus.transform;
	}

	/// <summary>
	/// The arguments may give the "speed"; the catch speed is used otherwise.
	/// </summary>
	public void Focus(GameObject objectToFocus, Hashtable arguments)
	{
		Focus(objectToFocus, arguments.ContainsKey("speed") ? (float)arguments["speed"] : catchSpeed);
	}

	public void Catch()
	{
		Begin(catchSpeed);
		caught = true;
		effectRotation = Quaternion.Euler(restRotation.eulerAngles + catchAngles);
	}

	public void Shake()
	{
		if (GetComponent<Shake>() == null)
		{
			Shake shake = gameObject.AddComponent<Shake>();
			shake.shakeIntensity = shakeIntensity;
			shake.duration = shakeDuration;
		}
	}

	public void StopEffect()
	{
		target = null;
		caught = false;
	}

	private void Begin(float effectSpeed)
	{
		if (blend <= 0)
			restRotation = transform.rotation;
		speed = effectSpeed;
		target = null;
		caught = false;
	}

	private void Update()
	{
		bool active = target || caught;
		if (!active && blend <= 0)
			return;

		if (target)
			effectRotation = Quaternion.LookRotation(target.position - transform.position);
		blend = Mathf.Clamp(blend + (active ? speed : -speed) * Time.deltaTime, 0f, 1f);
		transform.rotation = Quaternion.Lerp(restRotation, effectRotation, blend);
	}
}
