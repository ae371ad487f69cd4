/*
 * Drives a slingshot whose held projectile sits on an elastic bone and whose aim follows a screen
 * drag. Start finds the bones, records rest poses and loads a projectile. Setup must run before
 * AdjustTrajectory, which turns drag pixels into angles. Update plays the reload popping scale,
 * counts reload time, holds the elastic pulled once BeginTension has run, and slides the main
 * camera's z. LaunchProjectile works only when reloaded: it spawns a separate clone at the
 * trajectory point, spends limited ammunition and reloads.
 */
using System.Xml.Serialization;
using UnityEngine;


public class Slingshot : MonoBehaviour
{
    #region Public variables
    /// <summary>
    /// Starts true, so the Display(false) call in Start counts as a change and takes effect.
    /// </summary>
    private bool enableSlingshot = true;

    // initial velocity of the projectile
    public float initialVelocity = 10.0f;
    // drag force applied to the projectile
    public float dragForce = 1.0f;

    // angles for slingshot
    private Vector2 angles = new Vector2(0.0f, 0.0f);
    // desired angles for slingshot
    private Vector2 desiredAngles = new Vector2(0.0f, 0.0f);

    // max angle allowed on slingshot
    public float xAngleMax = 30.0f;
    public float yAngleMax = 45.0f;

    // slingshot trajectory rotation
    private Quaternion initialTrajectoryRotation;

    // slingshot rotation speed bounds
    public float maxAngularSpeed = 200.0f;
    public float angularSpeedMinPercentage = 0.2f;

    // slingshot sensitivity
    private Vector2 pixelPerDegree;

    public AudioClip onLaunchSound;

    // projectile type
    public ProjectileType currentProjectile;
    public ProjectileType defaultProjectile;

    /// <summary>
    /// This projectile is shown on the elastic and is not the one that flies. Reload replaces it,
    /// and LaunchProjectile launches a new clone instead.
    /// </summary>
    public GameObject projectile;
    private float projectileMass;

    /// <summary>
    /// With limitedAmmunitions set, each launch takes one from ammunitions, and at zero or below
    /// the slingshot returns to defaultProjectile.
    /// </summary>
    public bool limitedAmmunitions = false;
    public int ammunitions = 0;

    // projectile reloading
    private float reloadDuration = 1.0f;
    /// <summary>
    /// Its position is the spawn point of launched clones, and AdjustTrajectory keeps it on the
    /// held projectile.
    /// </summary>
    public GameObject trajectory;
    private bool shoot;
    private bool reloaded;
    public AnimationCurve reloadingCurve;

    // tension
    private float tensionDuration = 0.3f;
    public float elasticTension = 0.5f;
    private float reloadTime;
    private bool beginTension;
    private bool tensed;
    /// <summary>
    /// Only assigned in Reset, where it equals tensionDuration, which makes TensionRatio zero.
    /// </summary>
    private float tensionTime;

    // bones
    private Transform elasticBone;
    private Transform elasticRotationBone;
    /// <summary>
    /// Rest x of the elastic bone; UpdateTension pulls the bone back from here by up to
    /// elasticTension.
    /// </summary>
    private float xElastic;
    private Vector3 elasticRotationPivotDefault;
    private Vector3 slingshotRotationDefault;
    private float slingshotInitAngle;
    public float slingshotEffectAngle = 180.0f;

    // back of weapon
    public float lowerBackingBound = -0.1f;
    /// <summary>
    /// Captured in Start after Reset; Display and HideAndShow both place the slingshot relative to
    /// it.
    /// </summary>
    private Vector3 originalPosition;
    /// <summary>
    /// Lerp parameter for the camera move. Update advances it by backingSpeed per second, and the
    /// move ends when it reaches 1.
    /// </summary>
    private float cameraBackingTime = 0.0f;
    private bool backing = false;

    // return
    private bool approaching = false;

    /// <summary>
    /// When set, Reload returns at once, keeping the current held projectile and reload state.
    /// </summary>
    public bool dontReload = false;

    // trajectory shakiness
    public float backingSpeed = 16;
    private Vector2 trajectoryShake = new Vector2(0.0f, 0.0f);
    public Vector2 trajectoryShakeBounds = new Vector2(3.0f, 3.0f);

    #endregion Public variables

    #region Helpers
    /// <summary>
    /// True for the five types SetDefaultProjectile can pick by upgrade level; none of the types
    /// counted in CountSpecialProjectileLaunches is among them.
    /// </summary>
    public static bool IsBaseProjectile(ProjectileType projType)
    {
        return (projType == ProjectileType.baseball)
            || (projType == ProjectileType.billard)
            || (projType == ProjectileType.golf)
            || (projType == ProjectileType.prefabChewingBullet)
            || (projType == ProjectileType.tennis);
    }
    #endregion


    #region Init
    private void Start()
    {
        // GetComponentsInChildren includes this object and nested children. If several carry the
        // same name the last one visited wins, and both bones must exist or the next lines throw.
        foreach (Transform child in this.gameObject.GetComponentsInChildren<Transform>())
        {
            if (child.name == "Projectile")
            {
                this.elasticBone = child;
            }
            else if (child.name == "RotatePivot")
            {
                this.elasticRotationBone = child;
            }
        }

        this.xElastic = this.elasticBone.transform.localPosition.x;
        this.elasticRotationPivotDefault = this.elasticRotationBone.transform.localEulerAngles;
        slingshotRotationDefault = this.gameObject.transform.localEulerAngles;
        this.SetSlingshotAlpha(0.85f);
        this.SetProjectileAlpha(0.75f);
        // Reset runs before originalPosition is read and before any projectile is loaded, so the
        // bones are at their rest pose first.
        this.Reset();
        this.originalPosition = this.gameObject.transform.localPosition;
        // Outside a game and without skipStart, the slingshot starts hidden, pushed back 2 units
        // on z.
        if (!Managers.Game.skipStart && !Managers.Game.isInGame())
        {
            Display(false);
        }
        // Redecoration mode uses bomba and skips both the upgrade lookup and the carried-over
        // ammunition.
        if (Managers.Game.currentLevelComponent.RedecorationMode)
        {
            this.defaultProjectile = ProjectileType.bomba;
            this.currentProjectile = this.defaultProjectile;
            Reload();
        }
        else
        {
            // The carried-over projectile is applied after the default, so it replaces the
            // just-loaded one. defaultProjectile stays the upgraded type, which is used again when
            // the ammunition runs out.
            this.SetDefaultProjectile();
            //special case : restore the special projectile and its remaining ammunitions carried over from the previous slingshot
            if (Managers.Controls.previousSlingshot_limitedAmmunitions)
            {
                this.SwitchProjectile(Managers.Controls.previousSlingshot_projType, Managers.Controls.previousSlingshot_currentAmmos);
            }
        }
    }

    public void SetDefaultProjectile()
    {
        // Maps the stored upgrade level 0 to 4 onto one base projectile each, and each choice
        // reloads.
        int upgradeLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PROJECTILE_UPGRADE_LEVEL, true);
        switch (upgradeLevel)
        {
            case 0:
                {
                    ChangeDefaultProjectile(ProjectileType.prefabChewingBullet);
                    break;
                }
            case 1:
                {
                    ChangeDefaultProjectile(ProjectileType.golf);
                    break;
                }
            case 2:
                {
                    ChangeDefaultProjectile(ProjectileType.tennis);
                    break;
                }
            case 3:
                {
                    ChangeDefaultProjectile(ProjectileType.billard);
                    break;
                }
            case 4:
                {
                    ChangeDefaultProjectile(ProjectileType.baseball);
                    break;
                }
            // Any other level leaves defaultProjectile and the held projectile as they were, and
            // nothing is reloaded.
            default:
                // do nothing
                break;
        }
    }

    public void DestroyProjectile()
    {
        // The field is cleared before Destroy, which Unity carries out only at the end of the
        // frame, so later checks in this frame don't find the old object.
        GameObject temp = this.projectile;
        this.projectile = null;
        GameObject.Destroy(temp);
    }

    private void Reset()
    {
        this.reloaded = false;
        this.tensed = false;
        this.beginTension = false;
        // tensionTime equal to tensionDuration gives TensionRatio 0, so the UpdateTension call
        // below returns the elastic bone to its rest x.
        this.tensionTime = tensionDuration;
        this.UpdateTension(false);
        this.shoot = true;
        this.desiredAngles = new Vector2(0, 0);
        this.angles = new Vector2(0, 0);
        this.gameObject.transform.localEulerAngles = slingshotRotationDefault;

        // The rotation pivot goes 10 degrees below its recorded rest pitch, not to it;
        // AdjustTrajectory then adds its pitch deltas from there.
        if (this.elasticRotationBone != null)
            this.elasticRotationBone.transform.localEulerAngles =
                new Vector3(elasticRotationPivotDefault.x - 10.0f,
                    elasticRotationPivotDefault.y,
                    elasticRotationPivotDefault.z);
    }

    public void SetSlingshotAlpha(float alphaVal)
    {
        // Takes the first SkinnedMeshRenderer below the slingshot and changes only the alpha of
        // its material colour.
        GameObject meshObject = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
        Color renderColor = meshObject.renderer.material.color;
        meshObject.renderer.material.color = new Color(renderColor.r, renderColor.g, renderColor.b, alphaVal);
    }

    void SetProjectileAlpha(float alpha)
    {
        if (!this.projectile)
            return;
        alpha = 0.1f;
        // A renderer on the projectile root takes precedence; child renderers are visited only
        // when the root has none.
        if (this.projectile.renderer)
        {
            if (this.projectile.renderer.material.HasProperty("_Color"))
            {
                Color renderColor = this.projectile.renderer.material.color;
                this.projectile.renderer.material.color = new Color(renderColor.r, renderColor.g, renderColor.b, alpha);
            }
        }
        else
        {
            foreach (Renderer renderer in this.projectile.GetComponentsInChildren<Renderer>())
            {
                // Particle renderers are skipped. Only materials with a _Color property are
                // touched, since Material.color reads and writes that property.
                if (renderer.GetType() != typeof(ParticleSystemRenderer) && renderer.material.HasProperty("_Color"))
                {
                    Color renderColor = renderer.material.color;
                    renderer.material.color = new Color(renderColor.r, renderColor.g, renderColor.b, alpha);
                }
            }
        }
    }

    /// <summary>
    /// Two tweens run back to back: 0.5 s from the current position down to one unit below the
    /// resting position, then after a 0.5 s delay from there back up.
    /// </summary>
    public void HideAndShow()
    {
        TweenPosition hideTween = (TweenPosition)this.gameObject.AddComponent("TweenPosition");
        hideTween.eventReceiver = this.gameObject;
        hideTween.enabled = true;
        hideTween.duration = 0.5f;
        hideTween.delay = 0.0f;
        hideTween.from = this.gameObject.transform.localPosition;
        hideTween.to = this.originalPosition + new Vector3(0.0f, -1.0f, 0.0f);

        TweenPosition showTween = (TweenPosition)this.gameObject.AddComponent("TweenPosition");
        showTween.eventReceiver = this.gameObject;
        showTween.enabled = true;
        showTween.duration = 0.5f;
        showTween.delay = 0.5f;
        showTween.from = hideTween.to;
        showTween.to = this.originalPosition;
    }

    public void Display(bool display)
    {
        // Acts only on a change of state, so repeated calls with the same value do nothing.
        if (this.enableSlingshot != display)
        {
            // Running position tweens, including those HideAndShow adds to this object, are
            // removed so they can't move the slingshot off the position set below.
            foreach (TweenPosition tween in this.gameObject.GetComponentsInChildren<TweenPosition>())
            {
                tween.enabled = false;
                GameObject.Destroy(tween);
            }

            // When shown, the slingshot sits at originalPosition; when hidden, it is the same
            // point moved 2 units back on z.
            this.gameObject.transform.localPosition = this.originalPosition + (display ? Vector3.zero : new Vector3(0.0f, 0.0f, -2.0f));

            this.enableSlingshot = display;

            Managers.Game.controls.HideTrajectory();
            SetProjectileAlpha(display ? 0.75f : 0.0f);
        }
    }

    public void Setup(Camera controlCamera, Vector2 dragRatio)
    {
        // Pixels of drag per degree of aim: screen size times dragRatio spans the full range from
        // -max to +max. For a 1000 px wide screen, dragRatio.x 0.6 and xAngleMax 30, that is 600 /
        // 60 = 10 px per degree.
        this.pixelPerDegree = new Vector2((controlCamera.camera.GetScreenWidth() * dragRatio.x) / (this.xAngleMax * 2),
            (controlCamera.camera.GetScreenHeight() * dragRatio.y) / (this.yAngleMax * 2));
    }

    public void Reload()
    {
        if (this.dontReload)
            return;

        this.Reset();
        this.reloadTime = 0.0f;
        this.reloaded = false;
        // The reload lasts 1 s in redecoration mode and 0.1 s otherwise; Update counts it.
        this.reloadDuration = Managers.Game.redecorationMode ? 1f : 0.1f;

        this.DestroyProjectile();
        this.projectile = ResourcesLoader.GetProjectile(this.currentProjectile);
        // Gravity and collider are off, so the held projectile stays on the elastic and hits
        // nothing until it is replaced.
        this.projectile.rigidbody.useGravity = false;
        this.projectile.GetComponent<Collider>().enabled = false;
        baseProjectile baseProj = projectile.GetComponent<baseProjectile>();
        // Power starts at 0 until SetProjectileHaloPower changes it.
        baseProj.SetPercentPower(0f);
        // Mass and launch velocity come from the loaded projectile type, so GetProjectileMass and
        // GetProjectileVelocity report per-type values.
        this.projectileMass = baseProj.mass;
        this.initialVelocity = baseProj.initialVelocity;

        SetProjectileAlpha(0.75f);

        // Applies the start of the popping curve and places the projectile on the elastic bone at
        // once, rather than on the next Update.
        this.UpdateReloading();
    }

    private void UpdateReloading()
    {
        if (this.projectile == null)
            return;

        // The reload ratio is stretched over the curve's full time span: with ratio 0.5 and a last
        // key at time 2, the curve is read at 1. Once the ratio reaches 1, the last key's value
        // stays applied.
        float scale = Managers.Controls.projectilePoppingCurve.Evaluate(
            this.ReloadRatio() * Managers.Controls.projectilePoppingCurve[Managers.Controls.projectilePoppingCurve.length -1].time);

        this.projectile.transform.localScale = new Vector3(scale, scale, scale);

        this.MoveProjectile();
    }

    private void changeProjectile(ProjectileType newType)
    {
        this.currentProjectile = newType;
        this.Reload();
    }

    /// <summary>
    /// Sets the type used after limited ammunition runs out and makes it the current projectile,
    /// without an ammunition limit.
    /// </summary>
    public void ChangeDefaultProjectile(ProjectileType newType)
    {
        this.defaultProjectile = newType;
        this.limitedAmmunitions = false;
        changeProjectile(newType);
    }

    public void SwitchProjectile(ProjectileType newType)
    {
        this.limitedAmmunitions = false;
        changeProjectile(newType);
    }

    /// <summary>
    /// Starts a limited stock; LaunchProjectile counts it down and reverts to defaultProjectile at
    /// zero.
    /// </summary>
    public void SwitchProjectile(ProjectileType newType, int ammos)
    {
        this.limitedAmmunitions = true;
        this.ammunitions = ammos;
        changeProjectile(newType);
    }

    public void AdjustTrajectory(Vector2 dragMagnitude)
    {
        // Desired angles are absolute, measured from the whole drag, and only the change since the
        // previous call is applied to the transforms. At 10 px per degree, a 30 px drag gives 3
        // degrees, and if angles.x was 1 the slingshot yaws 2 degrees more.
        this.desiredAngles.x = dragMagnitude.x / this.pixelPerDegree.x;
        this.desiredAngles.y = dragMagnitude.y / this.pixelPerDegree.y;

        float deltaAngleX = this.desiredAngles.x - this.angles.x;
        float deltaAngleY = this.desiredAngles.y - this.angles.y;

        // After these additions angles equals desiredAngles; GetAngles and LaunchProjectile read
        // it.
        this.angles.x += deltaAngleX;
        this.angles.y += deltaAngleY;

        // Horizontal drag turns the slingshot around y, and vertical drag tilts the pivot around
        // x. A negative delta such as -2 becomes 358, the same turn written in the 0 to 360 range.
        float yAngle = deltaAngleX;

        if (yAngle < 0)
            yAngle = 360 + yAngle;

        float xAngle = deltaAngleY;

        if (xAngle < 0)
            xAngle = 360 + xAngle;

        if (this.gameObject)
        {
            this.gameObject.transform.eulerAngles = new Vector3(this.gameObject.transform.eulerAngles.x,
                this.gameObject.transform.eulerAngles.y + yAngle, this.gameObject.transform.eulerAngles.z);

            this.elasticRotationBone.transform.localEulerAngles = 
                new Vector3(this.elasticRotationBone.transform.localEulerAngles.x + xAngle, 
                    this.elasticRotationBone.transform.localEulerAngles.y,
                    this.elasticRotationBone.transform.localEulerAngles.z);
        }

        // Keeps the trajectory object at the held projectile, so launches start where the
        // projectile is shown.
        if (this.trajectory && this.projectile)
        {
            this.trajectory.transform.position = this.projectile.transform.position;
        }
    }

    public void MoveProjectile()
    {
        if (this.projectile && this.elasticBone)
        {
            // The projectile sits ahead of the elastic bone on world z by its sphere collider
            // radius (2 * r / 2 = r), so that collider must exist.
            this.projectile.transform.position = elasticBone.position + new Vector3(0f, 0f, 2 * this.projectile.GetComponent<SphereCollider>().radius / 2);
        }
    }

    private void UpdateTension(bool finished)
    {
        this.tensed = true;
        if (this.elasticBone == null)
        {
            return;
        }

        float tensionRatio;

        // With finished set the elastic is pulled fully back; otherwise the pull follows
        // TensionRatio.
        tensionRatio = finished ? 1f : this.TensionRatio();

        // Only local x changes: with elasticTension 0.5 and ratio 1, the bone sits 0.5 below
        // xElastic.
        this.elasticBone.transform.localPosition = new Vector3(this.xElastic - this.elasticTension * tensionRatio,
            this.elasticBone.transform.localPosition.y, this.elasticBone.transform.localPosition.z);
    }

    #endregion

    #region Update methods
    private void Update()
    {
        // backing moves the camera z from 0 to lowerBackingBound, and approaching moves it back;
        // both share cameraBackingTime.
        if (this.backing || this.approaching)
        {
            // Mathf.Lerp clamps its parameter to 1, so with backingSpeed 16 the move lasts about
            // 1/16 s and then holds the end value.
            this.cameraBackingTime += Time.deltaTime * this.backingSpeed;

            Vector3 camPos = Camera.mainCamera.transform.position;
            float newZ;
            if (backing)
                newZ = Mathf.Lerp(0, this.lowerBackingBound, this.cameraBackingTime);
            else
                newZ = Mathf.Lerp(this.lowerBackingBound, 0, this.cameraBackingTime);

            Camera.mainCamera.transform.position =
                new Vector3(camPos.x, camPos.y, newZ);

            // Once the clamped Lerp returns the end value, both flags clear and the camera is no
            // longer moved.
            if ((this.backing && newZ == this.lowerBackingBound) || (this.approaching && newZ == 0))
            {
                this.approaching = false;
                this.backing = false;
            }
        }

        // Runs every frame so the popping scale follows ReloadRatio and the projectile stays on
        // the elastic bone as it moves.
        this.UpdateReloading();

        if (!this.reloaded)
        {
            this.reloadTime += Time.deltaTime;

            // The reload effect plays once, on the frame the time passes reloadDuration.
            if (this.reloadTime >= this.reloadDuration)
            {
                this.reloaded = true;

                baseProjectile baseProj = (this.projectile != null) ? this.projectile.GetComponent<baseProjectile>() : null;
                if(baseProj != null)
                    baseProj.ReloadFX();
            }
        }

        // Once BeginTension has set the flag, the elastic is held fully pulled each frame until
        // Reset clears it.
        if (this.beginTension)
        {
            this.UpdateTension(true);
        }
    }

    #endregion

    #region Getters and Setters
    public void BeginTension()
    {
        // Also starts the camera backing move that Update carries out.
        this.beginTension = true;

        Managers.Sound.PlaySound(Managers.Sound.onBeginTension);

        this.takeawayCamera();
    }

    public bool Reloaded()
    {
        return this.reloaded;
    }

    public float ReloadRatio()
    {
        // Clamped at 1, so the popping curve stays at its end once reloading is over.
        return Mathf.Min((this.reloadTime / this.reloadDuration), 1.0f);
    }

    public float TensionRatio()
    {
        // Runs from 0 when tensionTime equals tensionDuration to 1 when tensionTime is 0.
        return (this.tensionDuration - this.tensionTime) / this.tensionDuration;
    }

    public float GetProjectileMass()
    {
        return this.projectileMass;
    }

    public float GetProjectileVelocity()
    {
        return this.initialVelocity;
    }

    public Vector2 GetAngles()
    {
        return new Vector2(this.angles.x, this.angles.y);
    }

    /// <summary>
    /// Only the four special types are counted; base projectiles change no watch.
    /// </summary>
    public void CountSpecialProjectileLaunches()
    {
        switch(currentProjectile)
        {
            case ProjectileType.acide:
                Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PELLET_ANTIARMOR_USED, 1);
                break;
            case ProjectileType.bomba:
                Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PELLET_BOMBA_USED, 1);
                break;
            case ProjectileType.azote:
                Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PELLET_NITROGEN_USED, 1);
                break;
            case ProjectileType.pigeon:
                Managers.GameWatches.incrementWatch(GameWatches.GameWatch.PELLET_PIGEON_USED, 1);
                break;
        }
    }

    public virtual void LaunchProjectile(float percentPower)
    {
        // Launch requests before the reload time has passed are ignored, with no sound played and
        // no ammunition spent.
        if (!this.reloaded)
            return;

        Managers.Sound.PlaySound(Managers.Sound.onLaunchProjectile);

        // Starts the camera's return from the backing position.
        this.approachCamera();

        if (this.audio && this.onLaunchSound)
        {
            this.audio.clip = this.onLaunchSound;
            this.audio.volume = 0.1f;
            this.audio.pitch = 1.5f;
            this.audio.Play();
        }

        this.CountSpecialProjectileLaunches();
        // A fresh projectile is launched. The one held on the elastic is not used and is replaced
        // by the Reload at the end.
        GameObject clone = ResourcesLoader.GetProjectile(this.currentProjectile);
        clone.transform.position = this.trajectory.transform.position;
        baseProjectile baseProj = clone.GetComponent<baseProjectile>();
        // Only the vertical aim angle is passed as a number; the horizontal aim travels in
        // projectileInitialRotation.
        baseProj.initialAngle = this.angles.y;
        baseProj.dragForce = this.dragForce;
        baseProj.currentPercentPower = percentPower;
        baseProj.projectileInitialPosition = trajectory.transform.position;
        baseProj.projectileInitialRotation = this.gameObject.transform.rotation;
        baseProj.Launch();

        if (this.limitedAmmunitions)
        {
            ammunitions--;
            // With one shot left, ammunitions drops to 0 and SwitchProjectile loads
            // defaultProjectile with no ammunition limit.
            if (ammunitions <= 0)
            {
                limitedAmmunitions = false;
                SwitchProjectile(defaultProjectile);
            }

        }

        // Loads currentProjectile again, which after a switch back is the default type.
        this.Reload();
    }

    public virtual void CancelProjectile()
    {
        // Reset then clears reloaded, beginTension and the aim angles.
        GameObject.Destroy(this.projectile);
        this.Reset();
    }

    #endregion

    #region Camera property
    /// <summary>
    /// Restarts the Lerp from 0 toward lowerBackingBound, cancelling any approach in progress.
    /// </summary>
    public void takeawayCamera()
    {
        this.cameraBackingTime = 0.0f;
        this.backing = true;
        this.approaching = false;
    }

    /// <summary>
    /// Restarts the Lerp from lowerBackingBound back to 0, cancelling any backing in progress.
    /// </summary>
    public void approachCamera()
    {
        this.cameraBackingTime = 0.0f;
        this.approaching = true;
        this.backing = false;
    }

    #endregion Camera property

    /// <summary>
    /// Has no effect when no projectile is held.
    /// </summary>
    public void SetProjectileHaloPower(float percentPower)
    {
        if (this.projectile)
        {
            this.projectile.GetComponent<baseProjectile>().SetPercentPower(percentPower);
        }
    }
}
