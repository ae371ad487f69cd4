/*
 * Cycles the game's selected projectile through a fixed bonus list each time the button is
 * clicked, and hands the choice to Managers.Game.
 */
using UnityEngine;

public class ChangeProjectileButton : MonoBehaviour
{
    private int projectileIndex;

    private ProjectileType projectile;

    private ProjectileType[] bonusProjectiles = new ProjectileType[]
    {
        ProjectileType.prefabChewingBullet,
        ProjectileType.pigeon,
        ProjectileType.azote,
        ProjectileType.bomba,
        ProjectileType.acide
    };

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        // The index is raised before it is used, so the first click picks pigeon (1 % 5) and
        // prefabChewingBullet only comes up on the fifth click (5 % 5 = 0).
        this.projectileIndex++;
        this.projectile = this.bonusProjectiles[this.projectileIndex % this.bonusProjectiles.Length];

        Debug.Log("Projectile selected : " + this.projectile.ToString().ToLower());

        Managers.Game.SetProjectile(this.projectile);
    }
}
