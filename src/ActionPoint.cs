/*
 * A path point that can also carry an action, a speed change and a cover object; it counts as
 * usable cover only while that object exists and has life points left.
 */
using System;
using UnityEngine;
using SeltaVio;

[Serializable]
public class ActionPoint : PathPoint {	
	public Destructible hideObject;
	public ActionType actionType;
	public float deltaSpeed;
	
	// Editor code
    public override void OnDrawGizmos () {
        Gizmos.color = Color.yellow;
        Gizmos.DrawCube (transform.position, new Vector3 (0.5f, 0.5f, 0.5f));
		
		if (nextPathPoint) {
	        Gizmos.color = Color.blue;
	        Gizmos.DrawLine (transform.position, nextPathPoint.transform.position);
		}
    }
	
	public bool CanHide () {
        if (hideObject == null) {
			return false;
        }
		
		if(hideObject.lifePoints <= 0) {
			return false;
		}
		
		return true;
	}	
}
