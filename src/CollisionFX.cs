/*
 * Holds a collision effect prefab and a destruction effect prefab, both set in the inspector.
 */
using UnityEngine;

public class CollisionFX : MonoBehaviour
{
    public GameObject collisionFX;
    public GameObject destructionFX;
}
