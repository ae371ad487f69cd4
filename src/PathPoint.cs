/*
 * A node in a chain of path points, each linked to the next through nextPathPoint, with an
 * availability flag that Reserve clears and Free sets again. IsActionPoint and IsCatchPoint read
 * the action type of the ActionPoint subclass.
 */
using System;
using UnityEngine;
using SeltaVio;

[Serializable]
public class PathPoint : MonoBehaviour {
    public PathPoint nextPathPoint;
	
	private bool available = true;

    public bool IsAvailable()
	{
		return available;
	}
	
	public void Reserve()
	{
		if(available)
		{
			available = false;
		}
	}
	
	public void Free()
	{
		if(!available)
		{
			available = true;
		}
	}	
	
	// Editor code recopie plus ou moins a l'identique du code de ActionPoint (et de Path)...
    public virtual void OnDrawGizmos () {
        Gizmos.color = Color.blue;
        Gizmos.DrawCube (transform.position, new Vector3 (0.3f, 0.3f, 0.3f));

		if (nextPathPoint) {
	       	Gizmos.DrawLine (transform.position, nextPathPoint.transform.position);
		}
    }

    public virtual PathPoint ChoosePath () {
        // By default only take the default path (no choice)
        return nextPathPoint;
    }

    public bool IsActionPoint () {
        // The exact runtime type is compared, so a class derived from ActionPoint would get false
        // here.
        if (this.GetType() == typeof(ActionPoint)) {
            return ((ActionPoint)this).actionType != ActionType.NO_ACTION;
        } else {
            return false;
        }
    }

    public bool IsCatchPoint () {
        if (this.GetType() == typeof(ActionPoint)) {
            return ((ActionPoint)this).actionType == ActionType.CATCH;
        } else {
            return false;
        }
    }
}
