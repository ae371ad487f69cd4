/*
 * Spawns the particle effect prefab at a collision contact whenever BeenHit is called, and removes
 * it after five seconds.
 */
using UnityEngine;

public class ParticleFX : MonoBehaviour
{
    public GameObject particleFX;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void BeenHit(ContactPoint contact)
    {
        GameObject fx = (GameObject)Instantiate(this.particleFX, contact.point, Quaternion.LookRotation(contact.normal));
        // The step is local and the effect faces along the contact normal, so it moves 0.05 off
        // the surface.
        fx.transform.Translate(0f, 0f, 0.05f);
        Destroy(fx, 5f);
    }
}
