/*
 * Shifts every UV of this object's mesh right by atlasIndex times 0.165 once at Start, for example
 * by 0.33 for index 2, then removes itself; index 0 leaves the mesh unchanged.
 */
using System;
using UnityEngine;

public class uvModifier : MonoBehaviour
{
	public int atlasIndex;

	private float xOffset = 0.165f;

	private void Start()
	{
		Mesh mesh = base.GetComponent<MeshFilter>().mesh;
		if (this.atlasIndex != 0 && mesh)
		{
			Vector2[] uvs = mesh.uv;
			for (int i = 0; i < uvs.Length; i++)
			{
				uvs[i] = new Vector2(uvs[i].x + this.atlasIndex * this.xOffset, uvs[i].y);
			}
			mesh.uv = uvs;
		}
		UnityEngine.Object.Destroy(this);
	}

	private void Update()
	{
	}
}
