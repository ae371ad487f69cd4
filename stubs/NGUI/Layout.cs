// Stand-in for NGUI 2.x UIAnchor, UIStretch, UIGrid and UIDraggablePanel: layout state and the moves the game asks for.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public UIWidget widgetContainer;
	public Vector2 relativeOffset;
}

public class UIStretch : MonoBehaviour
{
	public UIWidget widgetContainer;
}

/// <summary>Lays out its children in rows (or columns) of cells.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

/// <summary>A panel whose content scrolls along `scale`.</summary>
public class UIDraggablePanel : IgnoreTimeScale
{
	public Vector3 scale = new Vector3(0f, 1f, 0f);

	Vector3 mStart;
	bool mHasStart;

	void KeepStart()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStart = transform.localPosition;
	}

	/// <summary>Scrolls by delta (a wheel step is about 1): the content moves 100 units per unit.</summary>
	public void Scroll(float delta)
	{
		KeepStart();
		transform.localPosition = transform.localPosition + scale * (delta * 100f);
	}

	/// <summary>Moves the content back to where it started.</summary>
	public void ResetPosition()
	{
		KeepStart();
		transform.localPosition = mStart;
	}
}
