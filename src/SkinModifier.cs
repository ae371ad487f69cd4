/// <summary>
/// Applies the current skin to this object's MeshRenderer for materialIndex and roomtype, using the
/// Bedroom environment when isMainMenu is set and the enclosing Level otherwise; Awake applies it
/// only if Managers.Game exists.
/// </summary>
public class SkinModifier : ElementModifier
{
	public int materialIndex;

	public RoomType roomtype;

	public bool isMainMenu;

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
		Level level = NGUITools.FindInParents<Level>(base.gameObject);
		if (this.isMainMenu)
		{
			Managers.Game.skinManager.ChangeSkinElement(meshRenderer, LevelEnvironment.Bedroom, this.materialIndex, this.roomtype);
		}
		else
		{
			Managers.Game.skinManager.ChangeSkinElement(meshRenderer, level, this.materialIndex, this.roomtype);
		}
	}
}
