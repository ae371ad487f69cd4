/*
 * Plain holder of one armor GameObject per body slot, matching the slots in ArmorOffsets.
 */
using UnityEngine;

public class CharacterArmor
{
	public GameObject headArmor;
	public GameObject chestArmor;

	public GameObject pubisArmor;

	public GameObject leftArmArmor;
	public GameObject rightArmArmor;
	public GameObject leftLegArmor;
	public GameObject rightLegArmor;

	public CharacterArmor()
	{}
}
