/*
 * Serializable data giving position, rotation and scale offsets at three strengths (weak, medium
 * and strong) for each body slot, so armor placement can be set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Offset
{
	public Vector3 offsetPosition;
	public Vector3 offsetRotation;
	public Vector3 offsetScale;
	
	public Offset()
	{}

}

[System.Serializable]
public class Offsets
{
	public Offset weak;
	public Offset medium;
	public Offset strong;

	public Offsets()
	{}
}

[System.Serializable]
public class ArmorOffsets
{
	public Offsets headOffset;
	public Offsets chestOffset;
	
	public Offsets pubisOffset;
	
	public Offsets leftArmOffset;
	public Offsets rightArmOffset;
	public Offsets leftLegOffset;
	public Offsets rightLegOffset;
	
	public ArmorOffsets()
	{}
}
