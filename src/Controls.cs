/*
 * Drives the first-person slingshot. Each LateUpdate redraws the aim line, then reads the pad or
 * the first touch. While a shot is charging, it clamps the input point to a screen box, turns its
 * offset from the rest point into slingshot angles, and fires with the charged power once the
 * input lifts and the slingshot is reloaded. TakeHit starts a tap sequence, which blocks new drags
 * and feeds accumulated slide distance to TapControls instead. Toggle, StartRun, EnableControls
 * and DisableControls create, destroy, show and hide the slingshot, toyzer and hands.
 * controlsEnabled, dragStarted, clickOnUI and the tap state decide which input path acts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Controls : MonoBehaviour
{
    /// <summary>
    /// Update sets this back to true every frame and OnPress clears it; touch and mouse drags start
    /// only while it is false, so a press that never reaches this object cannot start a drag.
    /// </summary>
    private bool clickOnUI = true;
	/// <summary>
	/// Gate for starting a drag, set by EnableSlingshot and PauseInputs and cleared by
	/// DisableSlingshot; it does not stop a drag already running.
	/// </summary>
	private bool controlsEnabled = false;

    public delegate void ProjectileDragged();
    /// <summary>
    /// Raised when a drag begins, before BeginTension; every caller checks for null because there
    /// may be no subscriber.
    /// </summary>
    public static ProjectileDragged projectileDragged;
    
    /// <summary>
    /// True from the press that starts charging until LaunchProjectile or CancelProjectile; while
    /// set, LateUpdate aims the slingshot and UpdateTrajectory draws the line.
    /// </summary>
    private bool dragStarted = false;
    /// <summary>
    /// Screen point a new drag must start near; it follows the input while charging and goes back
    /// to the rest point after each shot or cancel.
    /// </summary>
    private Vector2 dragEndPosition;
    /// <summary>
    /// Seconds spent charging, used as the time input of the slingshot's reloadingCurve.
    /// </summary>
    private float dragTime = 0;
	/// <summary>
	/// Charge level in 0..1 read from the curve and passed to LaunchProjectile; forced to 1 for
	/// non-base projectiles.
	/// </summary>
	public float percentPower;
    private AndroidJavaObject currentConfig ;

	/// <summary>
	/// Refreshed once a second by CheckForPhoneControlStatus; it selects the pad branch of
	/// UpdateIphoneControls and suppresses the launch feedback.
	/// </summary>
	public bool padControlStatus;
    public bool padPopUpControls;
    public bool padHeadStartControls = true;
    private Vector2 directionalKeysVector = new Vector2();

    public Texture2D crosshair;
    public GameObject trajectoryObject;
    public GameObject trajectoryLine;
    public GameObject controlledCamera;
    private GameObject slingshot;
    public Slingshot slingshotComponent;
    public GameObject slingshotSpawner;
    private GameObject toyzerObject;
    public GameObject toyzerSpawner;
    public Toyzer toyzer;

    private LeftHand leftHand;
    private RightHand rightHand;

    private Vector2 inputPosition; //touch or mouse
    private bool inputOn; // button or touch on
    private Vector2 previousMousePosition;  

    /// <summary>
    /// Replaced by a fresh instance in Start.
    /// </summary>
    public TapControls tapControls = new TapControls();
    /// <summary>
    /// Count and duration passed to TapControls.Activate after a non-coon hit; the coon pair below
    /// is used when TakeHit reports a coon.
    /// </summary>
    public float tapVentouseDuration;
    public int tapVentouseNumber;
    public float tapCoonDuration;
    public int tapCoonNumber;

    /// <summary>
    /// Last projectile accepted by TakeHit; EnableControls calls its MoveProjectile if it is still
    /// set.
    /// </summary>
    private EnnemyProjectile hitProjectile;

    public int drawSteps = 50;

    /// <summary>
    /// Rest point as a fraction of the screen: on 1920×1080 it is (960, 360).
    /// </summary>
    private Vector2 startRatio = new Vector2(0.5f, 0.33333334f);
	/// <summary>
	/// Size of the aiming box centered on the rest point, also passed to Slingshot.Setup; on
	/// 1920×1080 the input is clamped to x 480..1440 and y 0..720.
	/// </summary>
	private Vector2 dragRatio = new Vector2(0.5f, 0.6666667f);
	/// <summary>
	/// Half-size of the drag start window as a fraction of screen width, used on both axes: on a
	/// 1920-wide screen a press within 960 px of dragEndPosition starts a drag.
	/// </summary>
	private float dragStartRatio = 0.5f;

    /// <summary>
    /// Set in Start to screen width times slideRatio, e.g. 384 px on a 1920-wide screen.
    /// </summary>
    private float minimumSlideLength; //minimum distance the user has to slide 
    private float slideRatio = 0.2f; // ratio of screen (width) of the minimum slide 
    /// <summary>
    /// Reset to zero each time it reaches minimumSlideLength, so distance beyond the threshold is
    /// not carried over.
    /// </summary>
    private float currentSlideLength;//length the user has slided since start of the slide 
    private Vector2 previousSlidePosition; //last position of the slide
    private bool mouseSlideActive; // true if user has started a slide
  

    //Power gradation materials
    public Color[] powerColors;
    
    //Object animation played when hit by coon - WARNING! KEEP EXPRESSION GENERIC!!!!
    public AnimationCurve projectilePoppingCurve;

    //Go Visor
    public GameObject visor;
    /// <summary>
    /// Scaled by the square root of the charge and given 1 minus the charge as its progress.
    /// </summary>
    public ChargingVisor chargingVisor;
    /// <summary>
    /// Texture scroll speed of the aim line at charge 0 and charge 1, blended linearly in between.
    /// </summary>
    public float minTrajectorySpeed;
    public float maxTrajectorySpeed;
    /// <summary>
    /// Makes UpdateTrajectory skip the first frame of each drag; cleared whenever no drag is
    /// active.
    /// </summary>
    private bool firstTrajectoryFrameRenderingSkipped = false;

    //previous slingshot infos
    public ProjectileType previousSlingshot_projType = ProjectileType.none;
    public bool previousSlingshot_limitedAmmunitions = false;
    public int previousSlingshot_currentAmmos = 0;

    //gadgets
    public bool showTrajectory
    {
        // The line shows when the trajectory gadget is equipped, when the loaded projectile is not
        // a base one, or on level index 1.
        get
        {
            ProjectileType currentProjectile = Managers.Game.controls.slingshotComponent.currentProjectile;
            
            return Managers.Game.equipedGadget == Gadget.TRAJECTORY ||
                !Slingshot.IsBaseProjectile(currentProjectile) ||
                Managers.Game.CurrentLevelIndex == 1;
        }
    }


    /// <summary>
    /// Indexed directly by the upgrade level watches, so those values must stay in 0..4.
    /// </summary>
    private static string[] slingshots = { "Slingshot1", "Slingshot2", "Slingshot3", "Slingshot4", "Slingshot5" };
    private static string[] toyzers = { "Toyzer1", "Toyzer2", "Toyzer3", "Toyzer4", "Toyzer5" };

    /// <summary>
    /// Loops for the life of the component: pad control is on only when the Utils device check
    /// passes and at least one joystick name is reported.
    /// </summary>
    private IEnumerator CheckForPhoneControlStatus()
    {
        while (true)
        {
            string[] joystickNames = Input.GetJoystickNames();
            
            if (joystickNames.Length == 0 || !Utils.IsXperiaDevice())
            {
                padControlStatus = false;			
			}else if ( joystickNames.Length > 0)
            {
                padControlStatus = true;
            }
            yield return new WaitForSeconds(1);
        }
    }
	
	public bool AreControlsEnabled()
	{
		return controlsEnabled;
	}

    void Awake()
    {
        // StartCoroutine runs the first check at once, so padControlStatus is set before the first
        // LateUpdate.
        StartCoroutine(CheckForPhoneControlStatus());
    }

	void Start ()
    {
        //init our traj line
        trajectoryLine = (GameObject)Instantiate(trajectoryObject);
        trajectoryLine.transform.parent = transform;
        trajectoryLine.renderer.enabled = false;	

        // UICamera sends presses that hit no widget to this object, which is how OnPress receives
        // them.
        UICamera.fallThrough = gameObject;
        dragEndPosition = new Vector2(controlledCamera.camera.GetScreenWidth() * startRatio.x, controlledCamera.camera.GetScreenHeight() * startRatio.y);
        previousMousePosition = new Vector2(controlledCamera.camera.GetScreenWidth() * startRatio.x, controlledCamera.camera.GetScreenHeight() * startRatio.y);
        minimumSlideLength = controlledCamera.camera.GetScreenWidth() * slideRatio;

        tapControls = new TapControls();

        // Either hand may be missing; EnableControls and DisableControls check before use.
        leftHand = GetComponentInChildren<LeftHand>();
        rightHand = GetComponentInChildren<RightHand>();
	}

    //called when user press/unpress the cursor
    void OnPress(bool isDown)
    {
        // Only the press matters; release is ignored, and Update restores the flag on the next
        // frame.
        if (isDown)
        {
            clickOnUI = false;            
        }
    }

    public void PauseInputs(bool pause)
    {
        // Only flips the gate; unlike DisableSlingshot it leaves an active drag and the HUD pellet
        // as they are.
        controlsEnabled = !pause;
    }

    public void SetProjectile(ProjectileType newProj)
    {
        slingshotComponent.SwitchProjectile(newProj);
    }

    public void SetProjectile(ProjectileType newProj, int ammos)
    {
        slingshotComponent.SwitchProjectile(newProj, ammos);
    }

    public void CreateToyzer()
    {
        // Loading happens only when no toyzer exists, so a raised upgrade level takes effect only
        // after DestroyToyzer, as StartRun does.
        int level = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.TAZER_UPGRADE_LEVEL, true);

        string prefabName = toyzers[level];

        //tazer spot with man           
        if (toyzerObject == null)
        {
            toyzerObject = ResourcesLoader.LoadToyzer(prefabName, toyzerSpawner.transform.position, toyzerSpawner.transform.rotation);
            toyzerObject.transform.parent = toyzerSpawner.transform.parent;
            // Changing the parent keeps world scale, so the local scale is set back to one
            // afterwards.
            toyzerObject.transform.localScale = Vector3.one;
            toyzer = toyzerObject.GetComponent<Toyzer>();
        }
    }

    /// <summary>
    /// Reloads and re-enables the slingshot, rebuilds screen values when no slingshot object
    /// exists, shows the slingshot and hands, and lets the projectile stored by TakeHit move again.
    /// </summary>
    public void EnableControls()
    {
        slingshotComponent.dontReload = false;
        slingshotComponent.Reload();
        EnableSlingshot();
        if (slingshot == null)
        {            
            // Start is run again to rebuild the trajectory line and the screen-based values; the old
            // line goes first.
            Destroy(trajectoryLine);
            Start();
        }

        if (slingshotComponent)
        {
            slingshotComponent.Display(true);
        }

        if (hitProjectile)
        {
            hitProjectile.MoveProjectile();
        }

        if(leftHand)
        {
            leftHand.Display(true);
        }

        if (rightHand)
        {
            rightHand.Display(true);
        }
    }

    /// <summary>
    /// Used by TakeHit: drops the loaded projectile, blocks reloading, cancels a charging shot
    /// through DisableSlingshot, and hides the slingshot and hands.
    /// </summary>
    public void DisableControls()
    {
        slingshotComponent.DestroyProjectile();
        slingshotComponent.dontReload = true;
        DisableSlingshot();

        if (slingshotComponent)
        {
            slingshotComponent.Display(false);
        }

        if (leftHand)
        {
            leftHand.Display(false);
        }

        if (rightHand)
        {
            rightHand.Display(false);
        }
    }

    /// <summary>
    /// Also the callback of the tween set up by Hand.HideAndShow; in redecoration mode the HUD
    /// pellet stays hidden.
    /// </summary>
    public void EnableSlingshot()
    {
        controlsEnabled = true;        
        if (!Managers.Game.redecorationMode)
        {
            Managers.GameHUD().hudPellet.Show();

        }
    }

    public void DisableSlingshot()
    {        
        Managers.GameHUD().hudPellet.Hide();
        controlsEnabled = false;

        // A charging shot is cancelled rather than fired, and the slingshot reloads.
        if (dragStarted)
        {
            CancelProjectile();
        }
    }

    public void Toggle(bool state)
    {
        if (state)
        {
            // The slingshot and toyzer are created and destroyed as a pair.
            CreateSlingshot();
            CreateToyzer();
        }
        else
        {
            DestroySlingshot();
            DestroyToyzer();
        }
    }
    
    public void StartRun()
    {
        previousSlingshot_limitedAmmunitions = false;
        previousSlingshot_currentAmmos = 0;
        previousSlingshot_projType = ProjectileType.none;
        // The toyzer of the current upgrade level replaces the one of the last run.
        DestroyToyzer();
        CreateToyzer();
    }

    /// <summary>
    /// Outside redecoration mode, the projectile type and ammo are saved in the previousSlingshot
    /// fields before the object is removed.
    /// </summary>
    public void DestroySlingshot()
    {
        if (Managers.Game.controls && Managers.Game.controls.slingshotComponent && 
            !Managers.Game.currentLevelComponent.RedecorationMode)
        {
            previousSlingshot_projType = Managers.Game.controls.slingshotComponent.currentProjectile;
            previousSlingshot_limitedAmmunitions = Managers.Game.controls.slingshotComponent.limitedAmmunitions;
            previousSlingshot_currentAmmos = Managers.Game.controls.slingshotComponent.ammunitions;
        }

        slingshotComponent.DestroyProjectile();
        Destroy(slingshot);
        // Destroy takes effect at the end of the frame, so the field is cleared now for the null
        // checks in CreateSlingshot and EnableControls.
        slingshot = null;
    }

    public void CreateSlingshot()
    {        
        //retrieve the current slingshot level
        int currentSlingshot = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.SLINGSHOT_UPGRADE_LEVEL, true);
        
        //find the name of the slingshot to load
        string prefabName = slingshots[currentSlingshot];

        // Creates a slingshot only if none exists, parents it to the camera so it moves with the
        // view, and gives Setup the camera and dragRatio.
        if (slingshot == null)
        {                       
            //load new slingshot
            slingshot = ResourcesLoader.LoadSlingshot(prefabName, slingshotSpawner.transform.position, slingshotSpawner.transform.rotation);             
            
            slingshot.transform.parent = controlledCamera.transform;
            slingshotComponent = slingshot.GetComponent<Slingshot>();
            slingshotComponent.Setup(controlledCamera.camera, dragRatio);
        }
    }

    public void DestroyToyzer()
    {
        Destroy(toyzerObject);
        toyzerObject = null;
    }

    public void resetCam()
    {
    }

    public void Focus(GameObject objectToFocus, float speed)
    {
        // Focus requests are dropped while the game waits for the finish; otherwise they go to the
        // CameraEffects under the controlled camera.
        if (Managers.Game.IsWaitingForFinish())
        {
            return;
        }     
        
        controlledCamera.GetComponentInChildren<CameraEffects>().Focus(objectToFocus, speed);
    }

    public void Focus(GameObject objectToFocus, Hashtable arguments)
    {
        if (Managers.Game.IsWaitingForFinish())
        {
            return;
        }

        controlledCamera.GetComponentInChildren<CameraEffects>().Focus(objectToFocus, arguments);
    }    

    public void Catch()
    {
        controlledCamera.GetComponentInChildren<CameraEffects>().Catch();
    }

    public void StopCameraEffect()
    {
        controlledCamera.GetComponentInChildren<CameraEffects>().StopEffect();
    }

    public void TakeHit(EnnemyProjectile projectile, bool hitByCoon)
    {
        // A hit during a tap sequence or while waiting for the finish only destroys the
        // projectile. Otherwise the projectile is kept for EnableControls, the camera shakes,
        // controls are disabled, and TapControls starts with the coon or non-coon count and
        // duration.
        if (tapControls.IsActive() || Managers.Game.IsWaitingForFinish())
        {
            Destroy(projectile.gameObject);
            return;
        }

        if (hitByCoon)
        {
            Managers.GameWatches.incrementWatch(GameWatches.GameWatch.HIT_BY_COON, 1);
        }

        hitProjectile = projectile;
        controlledCamera.GetComponentInChildren<CameraEffects>().Shake();
        DisableControls();
        
        if (hitByCoon)
        {
            tapControls.Activate(tapCoonNumber, tapCoonDuration, hitByCoon);
        }
        else
        {
            tapControls.Activate(tapVentouseNumber, tapVentouseDuration, hitByCoon);
        }
    }

    public void EnableBreathingMotion(bool enable)
    {
    }

    public void AnimateTazer()
    {
        // The left hand's HideAndShow tween calls EnableSlingshot after about one second, so
        // aiming returns once the hand is back in place.
        slingshotComponent.HideAndShow();
        leftHand.HideAndShow();
        rightHand.Animate();
        DisableSlingshot();
    }

    public bool IsHit()
    {
        return tapControls.IsActive();
    }

    public Vector3 GetCameraPosition()
    {
        return controlledCamera.transform.position;
    }

    /// <summary>
    /// Puts the drag anchor back at the rest point without firing and reloads the slingshot.
    /// </summary>
    private void CancelProjectile()
    {
        visor.SetActive(false);
        dragStarted = false;
        dragTime = 0;
        previousMousePosition.y = controlledCamera.camera.GetScreenHeight() * startRatio.y;
        previousMousePosition.x = controlledCamera.camera.GetScreenWidth() * startRatio.x;
        dragEndPosition.y = controlledCamera.camera.GetScreenHeight() * startRatio.y;
        dragEndPosition.x = controlledCamera.camera.GetScreenWidth() * startRatio.x;
        slingshotComponent.Reload();
    }

    private void LaunchProjectile()
    {
        //make sure we have a slingshot
        if (slingshotComponent == null) return;

        //launch with the current power
        slingshotComponent.LaunchProjectile(percentPower);

        // Resets the drag state the same way as CancelProjectile, but only after the shot has been
        // fired.
        visor.transform.localScale = Vector3.zero;
        visor.SetActive(false);

        dragStarted = false;
        dragTime = 0;
        previousMousePosition.y = controlledCamera.camera.GetScreenHeight() * startRatio.y;
        previousMousePosition.x = controlledCamera.camera.GetScreenWidth() * startRatio.x;
        dragEndPosition.y = controlledCamera.camera.GetScreenHeight() * startRatio.y;
        dragEndPosition.x = controlledCamera.camera.GetScreenWidth() * startRatio.x;

        // Launch feedback appears at the input point only for touch, since a pad position comes
        // from the stick.
        if (!padControlStatus)
        {
            Managers.GameHUD().ShowLaunchFeedback(inputPosition);
        }
    }

    public void HideTrajectory()
    {
        trajectoryLine.renderer.enabled = false;
    }

    public void switchProjectile(ProjectileType newType)
    {
        slingshotComponent.SwitchProjectile(newType);
    }

    /// <summary>
    /// Maps power in 0..1 across the color bands: with 4 colors, power 0.6 gives 2.4, so it blends
    /// colors 2 and 3 at 0.4; power 1 clamps both to the last color.
    /// </summary>
    public Color ColorFromPower(float currentPower)
   {
        int currentColor = (int)Mathf.Floor(currentPower * powerColors.Length); 
        float lerpUnit = currentPower * powerColors.Length - currentColor;

        return Color.Lerp(powerColors[Mathf.Min(currentColor, powerColors.Length - 1)], powerColors[Mathf.Min(currentColor + 1, powerColors.Length - 1)], lerpUnit);
   }
	
	void Update ()
    {
        // Restores the default each frame, so only a press routed to OnPress marks the frame as
        // off the UI.
        clickOnUI = true;
	}

    /// <summary>
    /// Called first in LateUpdate. While charging, it advances dragTime, derives power from the
    /// reloading curve, scales the visor, colors and scrolls the line, and casts for the impact
    /// point; otherwise it hides the line.
    /// </summary>
    private void UpdateTrajectory()
    {
        // The first frame of each drag draws nothing, and dragTime starts counting on the next
        // frame.
        if (dragStarted && !firstTrajectoryFrameRenderingSkipped)
        {
            firstTrajectoryFrameRenderingSkipped = true;
            return;
        }

        if (dragStarted)
        {
            dragTime += Time.deltaTime;
            trajectoryLine.renderer.enabled = showTrajectory;

            //create line renderer
            LineRenderer lineRenderer = trajectoryLine.GetComponent<LineRenderer>();
            lineRenderer.SetVertexCount(2);
      
             //Calculate UI visor
            float t_localTime = Mathf.Min(dragTime, slingshotComponent.reloadingCurve[slingshotComponent.reloadingCurve.length - 1].time);
            percentPower = Mathf.Min(slingshotComponent.reloadingCurve.Evaluate(t_localTime) , 1);
		    // The square root makes the visor grow fast early: power 0.25 gives scale 0.5.
		    float t_scale = Mathf.Sqrt(percentPower);
            chargingVisor.gameObject.transform.localScale = new Vector3(t_scale, t_scale, t_scale);            
            
            //adjust gradient of shooting power during shooting to reflect %
            if (Slingshot.IsBaseProjectile(slingshotComponent.currentProjectile))
            {
                // The top color runs one band ahead of the bottom: with 4 colors and power 0.5,
                // the top uses 0.75 and the bottom 0.5.
                Color topColor = ColorFromPower(Mathf.Min(percentPower + (1.0f / powerColors.Length), 1));
                Color bottomColor = ColorFromPower(percentPower);
                lineRenderer.SetColors(topColor, bottomColor);

                chargingVisor.SetProgress(1.0f - percentPower);
            }
            else
            {
                chargingVisor.SetProgress(0.0f);

                //adjust gradient of shooting power during shooting to reflect ammo gauge
                percentPower = 1.0f;
                Color topColor = ColorFromPower(Mathf.Min(percentPower + (1.0f / powerColors.Length), 1));
                Color bottomColor = ColorFromPower(percentPower);
                lineRenderer.SetColors(topColor, bottomColor);
            }

            AnimatedTexture anim = lineRenderer.GetComponent<AnimatedTexture>();            
            anim.velocity = Mathf.Lerp(minTrajectorySpeed, maxTrajectorySpeed, percentPower);           
           
            //Starting point
            if (slingshot != null && slingshotComponent != null && slingshotComponent.projectile != null)
            {                
                //Indicating power pellet
                slingshotComponent.SetProjectileHaloPower(percentPower);           
                // The line starts at the projectile; DrawTrajectory replaces this with the
                // trajectory origin when its cast hits.
                lineRenderer.SetPosition(0, slingshotComponent.projectile.transform.position);

                //Calculating the trajectory
                DrawTrajectory(lineRenderer);
            }
        }
        else
        {
            trajectoryLine.renderer.enabled = false;            
            firstTrajectoryFrameRenderingSkipped = false;
        }
    }

    /// <summary>
    /// Takes the flight curve's height one unit ahead on local z as the aim direction, rotates it
    /// by the slingshot, sphere-casts with the projectile's radius, and puts the line end and the
    /// visor at the hit. With no hit, the line end and visor keep their last positions.
    /// </summary>
    private void DrawTrajectory(LineRenderer lineRenderer)
    {              
        Vector3 origin = slingshotComponent.trajectory.transform.position;
        RaycastHit hit;

        //We get the initial direction
        Vector3 direction = new Vector3(0.0f, 0.0f, 0.0f);
        direction.z += 1;

        //We get general things
        float initialVelocity = slingshotComponent.GetProjectileVelocity();
        float projectileMass = slingshotComponent.GetProjectileMass();
        float drag = slingshotComponent.dragForce;
        Vector2 angles = slingshotComponent.GetAngles();

        //Calculate the trajectory at the Z position
        direction.y = baseProjectile.getTrajectoryYfor(direction.z, initialVelocity, angles.y, drag, projectileMass);

        //We rotate the trajectory by the slingshot rotation
        Vector3 absoluteTarget = slingshot.transform.rotation * direction + slingshotComponent.trajectory.transform.position;

        //We shoot a raycast in a straight line from the trajectory point and stop it at the first object it will hit (colliding go display object)
        if (!Physics.SphereCast(origin, slingshotComponent.projectile.GetComponent<SphereCollider>().radius, (absoluteTarget - origin).normalized, out hit))
            return;
        lineRenderer.SetPosition(0, origin);
        lineRenderer.SetPosition(1, hit.point);

        //Set the visor
        visor.transform.position = hit.point;
    }

    /// <summary>
    /// Reads the pad when padControlStatus is set, otherwise the first touch, and stores inputOn
    /// and inputPosition for LateUpdate. It returns true when a slide step counts for TapControls:
    /// a new press, or each time the accumulated movement reaches minimumSlideLength.
    /// </summary>
    private bool UpdateIphoneControls()
    {
        bool registerSlide = false;

        //Controls for controller 
        if (padControlStatus)
        {
            inputOn = Input.GetKey("joystick button 11");

            directionalKeysVector.x = Input.GetAxis("Horizontal1");
            directionalKeysVector.y = Input.GetAxis("Vertical1");
            // Stick axes in -1..1 map linearly onto the screen: 0 is the center, and x = 0.5 on a
            // 1920-wide screen gives 1440.
            inputPosition.x = ((1 + directionalKeysVector.x) / 2) * Screen.width;
            inputPosition.y = ((1 + directionalKeysVector.y) / 2) * Screen.height;

            // A pad drag starts when no tap sequence runs, controls are enabled and button 11 is
            // held; clickOnUI is not checked here.
            if (!tapControls.IsActive() && controlsEnabled && !dragStarted && inputOn)
            {
				
                registerSlide = true;
                previousSlidePosition = inputPosition;

                //classic dragging code
                if (inputPosition.x > (dragEndPosition.x - (Screen.width )) && inputPosition.x < (dragEndPosition.x + (Screen.width))
                    && inputPosition.y > (dragEndPosition.y - (Screen.width )) && inputPosition.y < (dragEndPosition.y + (Screen.width)))
                {			
                    if (projectileDragged != null)
                    {
                        projectileDragged();
                    }					
                    dragStarted = true;
                    dragTime = 0;

                    visor.gameObject.transform.localScale = Vector3.zero;
                    visor.SetActive(true);

                    slingshotComponent.BeginTension();
					
                }

                return registerSlide;
            }
            else if (tapControls.IsActive())
            {
                if (inputOn)
                {
                    // The first held frame of a tap sequence registers a slide at once; later
                    // frames register only when enough distance has been covered.
                    if (!mouseSlideActive)
                    {
                        registerSlide = true;
                        mouseSlideActive = true;
                        previousSlidePosition = inputPosition;
                    }
                    else
                    {                        
                        //check if the minimum distance is hit or not the register slide 
                        float slideLength = Vector2.Distance(inputPosition, previousSlidePosition);
                        currentSlideLength += slideLength;
                        if (currentSlideLength >= minimumSlideLength)
                        {
                            registerSlide = true;
                            currentSlideLength = 0;
                        }
                        previousSlidePosition = inputPosition;

                        return registerSlide;
                    }
                }
                else
                {
                   // Releasing ends the slide, so the next press registers immediately.
                   mouseSlideActive = false;
                }
            }

            return registerSlide;
        }
        else
        {//non controller 
        	
			if( Input.touchCount > 0)
            {
                inputOn = true;
                Touch touch = Input.GetTouch(0);
                inputPosition = touch.position;

                // The mouse slide flag is cleared every frame a touch exists.
                mouseSlideActive = false;
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        registerSlide = true;
                        previousSlidePosition = inputPosition;

                        if (!tapControls.IsActive() && controlsEnabled && !clickOnUI && !dragStarted)
                        {                            
                            // The press must land within Screen.width times dragStartRatio of
                            // dragEndPosition on each axis; both axes use the width.
                            if (touch.position.x > (dragEndPosition.x - (Screen.width * dragStartRatio)))
                            {								
                                if (touch.position.x < (dragEndPosition.x + (Screen.width * dragStartRatio)))
                                {
                                    if (touch.position.y > (dragEndPosition.y - (Screen.width * dragStartRatio)))
                                    {										
                                        if (touch.position.y < (dragEndPosition.y + (Screen.width * dragStartRatio)))
                                        {											
                                            if (projectileDragged != null)
                                            {
                                                projectileDragged();
                                            }											
                                            dragStarted = true;
                                            dragTime = 0;

                                            visor.gameObject.transform.localScale = Vector3.zero;
                                            visor.SetActive(true);

                                            slingshotComponent.BeginTension();
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case TouchPhase.Moved:
                        //check if the minimum distance is hit or not the register slide 
                        float slideLength = Vector2.Distance(inputPosition, previousSlidePosition);
                        currentSlideLength += slideLength;
                        if (currentSlideLength >= minimumSlideLength)
                        {
                            registerSlide = true;
                            currentSlideLength = 0;
                        }
                        previousSlidePosition = inputPosition;

                        break;

                    case TouchPhase.Ended:
                        // inputOn is cleared only during a drag, which lets LateUpdate fire the
                        // shot; with no touches this method leaves inputOn unchanged.
                        if (dragStarted)
                        {
                            inputOn = false;
                        }
                        break;

                    case TouchPhase.Canceled:
                        if (dragStarted)
                        {
                            inputOn = false;
                        }
                        break;

                }

                return registerSlide;
            }            
        }        
        return registerSlide;
    }	

    /// <summary>
    /// Mouse and keyboard counterpart of the touch branch: any held key or button acts as the
    /// press, and the slide rules match the pad's.
    /// </summary>
    private bool UpdateMouseControls()
    {
        bool registerSlide = false;
        inputOn = Input.anyKey;
        inputPosition = Input.mousePosition;
        if (!tapControls.IsActive() && controlsEnabled && !clickOnUI && !dragStarted && Input.anyKey)
        {
			if (Input.mousePosition.x > (dragEndPosition.x - (Screen.width * dragStartRatio)))
            {
				
                if (Input.mousePosition.x < (dragEndPosition.x + (Screen.width * dragStartRatio)))
                {
					
                    if (Input.mousePosition.y > (dragEndPosition.y - (Screen.width * dragStartRatio)))
                    {
						
                        if (Input.mousePosition.y < (dragEndPosition.y + (Screen.width * dragStartRatio)))
                        {
							
                            if (projectileDragged != null)
                            {
                                projectileDragged();
                            }
							
                            dragStarted = true;
                            dragTime = 0;

                            visor.gameObject.transform.localScale = Vector3.zero;
                            visor.SetActive(true);

                            slingshotComponent.BeginTension();
                        }    
                    }
                }                
            }
        }
        else if (tapControls.IsActive())
        {
            if (Input.anyKey)
            {
                if (!mouseSlideActive)
                {
                    registerSlide = true;
                    mouseSlideActive = true;
                    previousSlidePosition = Input.mousePosition;
                }
                else
                {
                    //check if the minimum distance is hit or not the register slide 
                    float slideLength = Vector2.Distance(inputPosition, previousSlidePosition);
                    currentSlideLength += slideLength;
                    if (currentSlideLength >= minimumSlideLength)
                    {
                        registerSlide = true;
                        currentSlideLength = 0;
                    }
                    previousSlidePosition = inputPosition;

                    return registerSlide;
                }
            }
            else
            {
                mouseSlideActive = false;
            }
        }

        return registerSlide;
    }
	
	/// <summary>
	/// Order matters: the line is drawn from the previous frame's input, then input is read,
	/// TapControls gets the slide result, and a charging shot is aimed and possibly fired.
	/// </summary>
	void LateUpdate ()
    {
        bool registerSlide = false;

        //update the trajectory
        UpdateTrajectory();

        //Check the controls
        registerSlide = UpdateIphoneControls();

        //If during a tap event             
        if (tapControls.IsActive())
        {
            tapControls.Update(registerSlide, Time.deltaTime);
        }
        //If charging a shot
        if (dragStarted)
        {
            if (slingshotComponent)
            {
                slingshotComponent.MoveProjectile();
            }

            //Clamp inputs
            inputPosition.x = Mathf.Max(controlledCamera.camera.GetScreenWidth() * startRatio.x - controlledCamera.camera.GetScreenWidth() * dragRatio.x / 2, Mathf.Min(controlledCamera.camera.GetScreenWidth() * startRatio.x + controlledCamera.camera.GetScreenWidth() * dragRatio.x / 2, inputPosition.x));
            inputPosition.y = Mathf.Max(controlledCamera.camera.GetScreenHeight() * startRatio.y - controlledCamera.camera.GetScreenHeight() * dragRatio.y / 2, Mathf.Min(controlledCamera.camera.GetScreenHeight() * startRatio.y + controlledCamera.camera.GetScreenHeight() * dragRatio.y / 2, inputPosition.y));
      
            //New Angle
            Vector2 newAngles = new Vector2(controlledCamera.camera.GetScreenWidth() * startRatio.x - inputPosition.x, controlledCamera.camera.GetScreenHeight() * startRatio.y - inputPosition.y);
            
            //Allow slingshot to rotate
            if (slingshotComponent)
            {
                slingshotComponent.AdjustTrajectory(newAngles);
            }
            
            //Enable keeping angle between two frames
            previousMousePosition = inputPosition;
            // The anchor follows the input while charging; launch and cancel put it back at the
            // rest point.
            dragEndPosition = inputPosition;
		
            //Lach projectile if button is released
            if (!inputOn && slingshotComponent && slingshotComponent.Reloaded())
            {
                LaunchProjectile();
            }
        }

        if (toyzerObject != null)
        {
            //Do random light effect to replace protons animations
            float random = UnityEngine.Random.Range(1.0f, 3.0f);
            Light[] tazerLights = toyzerObject.GetComponentsInChildren<Light>();
            foreach (Light tazerLight in tazerLights)
            {
                tazerLight.intensity = random;
                tazerLight.transform.localScale = new Vector3(random, random, random);
            }
        }
    }
}
