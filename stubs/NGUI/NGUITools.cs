// Stand-in for NGUI 2.x NGUITools and NGUIMath: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates the prefab under the parent, at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>The first T on the object or on one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Gives the widget's object a box collider, so that taps can reach it.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		return box != null ? box : go.AddComponent<BoxCollider>();
	}
}

public static class NGUIMath
{
	/// <summary>Bounds of the child in the root's local space; widgets have no size here, so the
	/// bounds are the child's position.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		Vector3 p = Vector3.zero;
		for (Transform t = child; t != null && t != root; t = t.parent)
		{
			Vector3 s = t.localScale;
			p = t.localPosition + t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}
		Bounds b = new Bounds();
		b.center = p;
		return b;
	}
}
