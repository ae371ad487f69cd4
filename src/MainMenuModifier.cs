/// <summary>
/// Swaps the texture at materialIndex on this object's MeshRenderer to the classic or Halloween
/// texture for the current skin, at Awake when Managers.Game exists and again on each Change call.
/// </summary>
public class MainMenuModifier : ElementModifier
{
	public int materialIndex;
	public UnityEngine.Texture2D classicSkinTexture;
	public UnityEngine.Texture2D halloweenSkinTexture;

	private void Awake()
	{
		if (Managers.Game == null)
		{
			return;
		}
		this.Change();
	}

	public override void Change()
	{
		UnityEngine.MeshRenderer meshRenderer = base.GetComponent<UnityEngine.MeshRenderer>();
		if (Managers.Game.skinManager.currentSkin == SGSkin.CLASSIC)
		{
			Managers.Game.skinManager.ChangeSkinElement(meshRenderer, this.materialIndex, this.classicSkinTexture);
		}
		else
		{
			Managers.Game.skinManager.ChangeSkinElement(meshRenderer, this.materialIndex, this.halloweenSkinTexture);
		}
	}
}
