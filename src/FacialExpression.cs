/// <summary>
/// Faces a character can make (Facial.ChangeExpression).
/// </summary>
public enum FacialExpression
{
	ANGRY,
	VICIOUS,
	HEAD_SHOT,
	PUBIS_HIT,
	HIT
}
