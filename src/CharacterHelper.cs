using UnityEngine;

public static class CharacterHelper
{
	/// <summary>
	/// The bone named "Head" of a character.
	/// </summary>
	public static Transform GetHeadTransform(GameObject character)
	{
		return UnityUtil.FindInChildren(character, "Head").transform;
	}
}
