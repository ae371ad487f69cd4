/*
 * Spins the object about rotationAxis each frame at 3.0 plus 0.7 times a sine of elapsed time. The
 * rate swings between 2.3 and 3.7 per second over a period of about 2.1 seconds.
 */
using UnityEngine;

public class ShopPreview : MonoBehaviour
{
	private static float constantSpinAnglePerSecond = 3.0f;
	private static float variableSpinAnglePerSecond = 0.7f;

	private static float variableSpinPeriodMultiplier = 3.0f;

	public Vector3 rotationAxis = Vector3.up;

	private float elapsedTime = 0;

	void Start()
	{
	
	}

	void Update()
	{
		elapsedTime += Time.deltaTime;
		float angle = 
			(constantSpinAnglePerSecond 
              + Mathf.Sin(elapsedTime * variableSpinPeriodMultiplier) 
              * variableSpinAnglePerSecond) * Time.deltaTime; 

		gameObject.transform.RotateAroundLocal(rotationAxis, angle);
	}
}
