/*
 * Keeps one enemy projectile on a pivot and fires it at the controls camera. Start finds the pivot
 * and loads a projectile. A shot clears reloaded, and Update loads a new projectile on the pivot
 * once reloadDuration has passed.
 */
using System.Xml.Serialization;
using UnityEngine;


public class Weapon : MonoBehaviour
{
    #region Weapon Reload

    private Transform pivotVentouse;

    private GameObject ventouse;

    private bool reloaded;

    private float reloadDuration = 1.0f;

    private float reloadTime;

    #endregion Weapon Reload

    #region Initialization

    private void Start()
    {
        // If several children have this name, the last one wins; Reload parents each new
        // projectile to it.
        foreach (Transform child in this.gameObject.GetComponentsInChildren<Transform>())
        {
            if (child.name == "PivotVentouse")
            {
                this.pivotVentouse = child;
            }
        }

        this.Reload();
    }

    #endregion

    private void Update()
    {
        if (!this.reloaded)
        {
            this.reloadTime += Time.deltaTime;

            if (this.reloadTime >= this.reloadDuration)
            {
                // Reload sets reloaded again and resets the timer, so one new projectile is made
                // per shot.
                this.Reload();
            }
        }
    }

    public void Reload()
    {
        this.reloaded = true;
        this.reloadTime = 0.0f;

        // The new projectile sits at the pivot with zero local offset and rotation; the previous
        // one stays wherever Shoot sent it.
        this.ventouse = ResourcesLoader.InstantiateWeaponProjectile();
        this.ventouse.transform.parent = this.pivotVentouse;
        this.ventouse.transform.localPosition = Vector3.zero;
        this.ventouse.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.ennemyProjectileSpeed = this.ventouse.GetComponent<EnnemyProjectile>().speed;
    }
	
	/// <summary>
	/// The loaded projectile's own speed, copied on each Reload; ShootWithSpeed does not change
	/// this field.
	/// </summary>
	public float ennemyProjectileSpeed;

    public void Shoot()
    {
        this.reloaded = false;

        // Aims 0.2 units further along z than the camera position and passes the projectile to
        // AttachToLevel before firing.
        this.ventouse.GetComponent<EnnemyProjectile>().SetTarget(Managers.Game.ControlsCameraPosition() + new Vector3(0, 0, 0.2f), true);
        Managers.Game.currentLevelComponent.AttachToLevel(this.ventouse);
        this.ventouse.GetComponent<EnnemyProjectile>().Shoot();
    }
	
	public void ShootWithSpeed(float speed)
    {
        this.reloaded = false;

		EnnemyProjectile enemyProj = this.ventouse.GetComponent<EnnemyProjectile>();
		// Overrides the projectile's speed, and the target is the camera position itself, with no
		// z offset.
		enemyProj.speed = speed;
        enemyProj.SetTarget(Managers.Game.ControlsCameraPosition(), false);
        Managers.Game.currentLevelComponent.AttachToLevel(this.ventouse);
        enemyProj.Shoot();
    }
}
