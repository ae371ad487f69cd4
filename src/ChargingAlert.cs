using UnityEngine;

/// <summary>
/// The icon above an enemy charging an action: its texture tells the action, its gauge the charge
/// left. SetTextureAlert is called on the shared FXManager template before each copy is made.
/// </summary>
public class ChargingAlert : MonoBehaviour
{
	public enum AlertType { ATTACK, MOTIVATE, RALLY }

	public Texture attackTexture;
	public Texture motivateTexture;
	public Texture rallyTexture;

	/// <summary>
	/// Scaled on x from 1 (charge just started) to 0 (action fires).
	/// </summary>
	public Transform gauge;

	public void SetTextureAlert(AlertType type)
	{
		Texture texture = attackTexture;
		if (type == AlertType.MOTIVATE)
			texture = motivateTexture;
		else if (type == AlertType.RALLY)
			texture = rallyTexture;
		GetComponentInChildren<Renderer>().material.mainTexture = texture;
	}

	public void SetProgress(float progress)
	{
		gauge.localScale = new Vector3(Mathf.Clamp(progress, 0f, 1f), gauge.localScale.y, gauge.localScale.z);
	}
}
