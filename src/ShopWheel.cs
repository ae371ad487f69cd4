using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's category wheel: categories sit evenly around it in list order. A drag turns it,
/// and on release it settles on the nearest category; a change sets categoryChanged and category,
/// which the shop reads and clears.
/// </summary>
public class ShopWheel : MonoBehaviour
{
	public List<string> categories;
	/// <summary>
	/// One badge per category, shown while the category has a promotion or an announcement.
	/// </summary>
	public List<GameObject> promoBadges;
	public float degreesPerPixel = 0.5f;

	public bool categoryChanged;
	public string category;

	private float angle;

	private float Step
	{
		get { return 360f / Mathf.Max(categories.Count, 1); }
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed || categories.Count == 0)
		{
			return;
		}
		int index = Mathf.RoundToInt(angle / Step) % categories.Count;
		if (index < 0)
		{
			index += categories.Count;
		}
		Turn(index);
	}

	public void OnDrag(Vector2 delta)
	{
		angle += delta.y * degreesPerPixel;
		transform.localEulerAngles = new Vector3(0, 0, angle);
	}

	public void ScrollToCategory(string categoryName)
	{
		int index = categories.IndexOf(categoryName);
		if (index >= 0)
		{
			Turn(index);
		}
	}

	public void RefreshPromos()
	{
		for (int i = 0; i < promoBadges.Count && i < categories.Count; i++)
		{
			promoBadges[i].SetActive(Managers.TAM.PromosInCategory(categories[i]) > 0);
		}
	}

	private void Turn(int index)
	{
		angle = index * Step;
		transform.localEulerAngles = new Vector3(0, 0, angle);
		if (category != categories[index])
		{
			category = categories[index];
			categoryChanged = true;
		}
	}
}
