/*
 * Wraps a single untyped value in a reference-type holder.
 */
using UnityEngine;

class ValueObject
{
	public object val;

	public ValueObject ()
	{
	}

	public ValueObject (object aVal)
	{
		val = aVal;
	}
}
