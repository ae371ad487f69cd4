using UnityEngine;

public static class UnityUtil
{
	/// <summary>
	/// The first active object named name in the hierarchy of go (go included), depth first; null
	/// when there is none.
	/// </summary>
	public static GameObject FindInChildren(GameObject go, string name)
	{
		foreach (Transform child in go.GetComponentsInChildren<Transform>())
		{
			if (child.name == name)
				return child.gameObject;
		}
		return null;
	}
}
