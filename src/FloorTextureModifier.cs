/*
 * Applies a floor or wall skin to this object's mesh through the skin manager, once on Awake and
 * again whenever Change is called.
 */
using System;
using System.Linq;
using UnityEngine;

public class FloorTextureModifier : ElementModifier
{
	public int materialIndex;
	public Texture2D[] textures;

	void Awake()
	{
		// Without a game manager there is no skin manager to reach, so the skin is left as it is.
		if( Managers.Game == null )
			return;
		
		this.Change();
	}
	
	override public void Change()
	{
		MeshRenderer _meshRenderer = base.GetComponent<MeshRenderer>();
		Level _level = NGUITools.FindInParents<Level>(this.gameObject);
			
		// Objects whose name contains "sol" get the floor skin; all others get the wall skin.
		if (this.gameObject.name.Contains("sol"))
			Managers.Game.skinManager.ChangeSkinFloor(_meshRenderer, _level, materialIndex);
		else
			Managers.Game.skinManager.ChangeSkinWall(_meshRenderer, _level, materialIndex);
	}
}
