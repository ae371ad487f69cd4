using UnityEngine;

/// <summary>
/// The slingshot's power visor; Controls scales it with the power and gives it the share of power
/// still to charge, shown by its gauge.
/// </summary>
public class ChargingVisor : MonoBehaviour
{
	/// <summary>
	/// Scaled on x from 1 (nothing charged) to 0 (full power).
	/// </summary>
	public Transform gauge;

	public void SetProgress(float progress)
	{
		gauge.localScale = new Vector3(Mathf.Clamp(progress, 0f, 1f), gauge.localScale.y, gauge.localScale.z);
	}
}
