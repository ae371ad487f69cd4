/*
 * Base component with an empty Change hook that subclasses override.
 */
using UnityEngine;

public class ElementModifier : MonoBehaviour
{
	virtual public void Change()
	{
	}
}
