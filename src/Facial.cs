using UnityEngine;

/// <summary>
/// A character's face: a texture of the face renderer per expression. Between expressions it
/// rests on the normal face, or the hurt one once life has fallen below hurtBelow.
/// </summary>
public class Facial : MonoBehaviour
{
	public Renderer face;
	public Texture normalFace;
	public Texture hurtFace;
	public Texture angryFace;
	public Texture viciousFace;
	public Texture headShotFace;
	public Texture pubisHitFace;
	public Texture hitFace;

	/// <summary>
	/// Share of the maximum life below which the resting face is the hurt one.
	/// </summary>
	public float hurtBelow = 0.5f;

	private bool hurt = false;

	public void ChangeExpression(FacialExpression expression)
	{
		switch (expression)
		{
		case FacialExpression.ANGRY:		Show(angryFace); break;
		case FacialExpression.VICIOUS:		Show(viciousFace); break;
		case FacialExpression.HEAD_SHOT:	Show(headShotFace); break;
		case FacialExpression.PUBIS_HIT:	Show(pubisHitFace); break;
		case FacialExpression.HIT:			Show(hitFace); break;
		}
	}

	public void ResetExpression()
	{
		Show(hurt ? hurtFace : normalFace);
	}

	public void NotifyLifePercentage(float percentage)
	{
		hurt = percentage < hurtBelow;
	}

	private void Show(Texture texture)
	{
		// Behavior requires a Facial, so one may be added without a face to show.
		if (face)
			face.material.mainTexture = texture;
	}
}
