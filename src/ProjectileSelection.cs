using UnityEngine;

public class ProjectileSelection : MonoBehaviour {
	
	public GameObject firstProjectile;
	public GameObject secondProjectile;
	
	// true if first projectile is in front of the second one
	bool firstIsInFront = true;
	
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	public void switchProjectiles(float switchDuration)
	{
		// Directions from each projectile towards the selector centre, used to build the swap
		// rotation.
		Vector3 vfirst = (gameObject.transform.localPosition - firstProjectile.transform.localPosition).normalized;
		Vector3 vsecond = (gameObject.transform.localPosition - secondProjectile.transform.localPosition).normalized;
		
		// compute the quaternion needed to go from current state to the switch state
		Quaternion q = firstIsInFront ?
						Quaternion.FromToRotation(-vsecond, -vfirst) :
						Quaternion.Euler(Vector3.zero);
		
		TweenRotation.Begin(gameObject, switchDuration, q);
		
		// The projectile moving to the front grows to 1.1 and the one moving back shrinks to 0.8.
		float firstScale = firstIsInFront ? 0.8f : 1.1f;
		float secondScale = firstIsInFront ? 1.1f : 0.8f;
		TweenScale.Begin(firstProjectile, switchDuration, new Vector3(firstScale, firstScale, firstScale));
		TweenScale.Begin(secondProjectile, switchDuration, new Vector3(secondScale, secondScale, secondScale));
		
		// Both projectiles turn by the same rotation as the parent.
		TweenRotation.Begin(firstProjectile, switchDuration, q);
		TweenRotation.Begin(secondProjectile, switchDuration, q);

		firstIsInFront = !firstIsInFront;
	}
}
