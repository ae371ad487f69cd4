/*
 * Shows a set of child objects when pad control is active and hides it otherwise, or the reverse
 * when activatedOnWithPad is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class PadActivateObject : MonoBehaviour {

	public bool activatedOnWithPad = true;

	List<Component> children = new List<Component>();

	void Awake()
	{
		foreach (Component c in gameObject.GetComponentsInChildren<Component>())
		{
			children.Add( c );
		}
		
		// Components on this object itself are removed so that only descendants get toggled.
		foreach (Component c in gameObject.GetComponents<Component>())
		{
			children.Remove( c );
		}
		
		foreach (Component c in children)
		{
			c.gameObject.SetActive(false);
		}

	}

	void Update()
	{
		// The first child stands for the whole group, so SetActive is called only when the state
		// has to change.
		if (Managers.Controls.padControlStatus && children[0] != null && children[0].gameObject.activeInHierarchy != activatedOnWithPad)
		{
			foreach (Component c in children)
			{
				c.gameObject.SetActive(activatedOnWithPad);
			}	
		}
		else if (!Managers.Controls.padControlStatus && children[0] != null && children[0].gameObject.activeInHierarchy != !activatedOnWithPad)
		{
			foreach (Component c in children)
			{
				c.gameObject.SetActive(!activatedOnWithPad);
			}	
		}
	}
}
