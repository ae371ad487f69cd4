/*
 * Plays a sprite-sheet animation by pointing the material's main texture at one grid cell at a
 * time, stepping fps cells per second through totalCells cells counted from the cell at colNumber,
 * rowNumber.
 */
using UnityEngine;

public class AnimatedTileTexture : MonoBehaviour 
{
	private Vector2 offset;
	public int rowNumber;
	public int colNumber;
	public int colCount = 4;
	public int rowCount = 4;
	public int totalCells = 4;
	public int fps = 10;
	
	void Update()
	{
		SetSpriteAnimation(colCount,rowCount,rowNumber,colNumber,totalCells,fps);
	}

	void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps) 
	{
		// Seconds since start times fps gives a frame count: at 2.35 s and 10 fps the index is 23,
		// which wraps to 3 with 4 cells.
		int index = (int)(Time.time*fps);
		
		index = index % totalCells;
		
	  	float sizeX = 1.0f / colCount;
	  	float sizeY = 1.0f / rowCount;
		
		Vector2 size = new Vector2(sizeX, sizeY);
		  
		int u = index % colCount;
	  	int v = index / colCount;
		  
		float offsetX = (u+colNumber) * size.x;
		// Texture V runs upward, so rows are counted down from the top: with rowCount 4, row 0
		// gives offsetY 0.75 and row 1 gives 0.5.
		float offsetY = (1.0f -  size.y) - (v+rowNumber) * size.y;
	  	Vector2 offset =  new Vector2(offsetX, offsetY);
		
		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", size);
	}
}
