/*
 * Has the skin manager reapply UVs for the enclosing Level, at Awake when Managers.Game exists and
 * on each Change.
 */
using UnityEngine;

public class WallUVModifier : ElementModifier
{
	public int atlasIndex;

	private float xOffset = 0.25f;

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
		Level level = NGUITools.FindInParents<Level>(base.gameObject);
		// Caps the tier index at 1 in a Bathroom and at 2 elsewhere, so tier 3 gives 1 in a
		// Bathroom and 2 in any other room.
		this.atlasIndex = Mathf.Clamp(Managers.Game.tierIdx, 0, (level.levelEnvironment != LevelEnvironment.Bathroom) ? 2 : 1);
		Mesh mesh = base.GetComponent<MeshFilter>().mesh;
		MeshRenderer renderer = base.GetComponent<MeshRenderer>();
		Managers.Game.skinManager.ChangeSkinUV(renderer, level);
	}
}
