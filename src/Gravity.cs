using UnityEngine;
using System.Collections;

public class Gravity : Destructible
{
    /// <summary>
    /// Only the first contact adds a rigidbody, with its mass from the inherited mass field; later
    /// contacts just return this object.
    /// </summary>
    public override ArrayList ResolveContact(Vector3 contactPoint, Vector3 force)
    {
        ArrayList gameObjects = new ArrayList();
        gameObjects.Add(this.gameObject);		
		
		// Add a rigidbody, so objects trigger collision events through gravity shooters
		if(rigidbody==null)
		{
			gameObject.AddComponent("Rigidbody");
			rigidbody.mass = mass;
		}
		
        return gameObjects;
    }
}
