/*
 * Aims and fires projectiles from a slingshot by drag. A drag must start inside a square around
 * the point at half the screen width and a third of its height. While input is held, horizontal
 * motion turns the trajectory, the vertical offset from that point sets the launch angle, and
 * holding near a side edge turns the camera pivot. Releasing calls launchProjectile, which spawns
 * a projectile carrying those values and starts the reload countdown; after the reload, Update
 * places a new resting projectile on the elastic.
 */
using UnityEngine;
using System.Collections;

public class Slingshotback : MonoBehaviour
{
	[HideInInspector]
	public static float dragForce = 1.0f;
	private bool dragStarted = false;
	/// <summary>
	/// Screen position in pixels, origin bottom-left, of the crosshair and the elastic; it rests at
	/// half width and a third of height between drags.
	/// </summary>
	private Vector2 dragEndPosition; // this is continuously updated
	public Texture2D crosshair;
	public GameObject trajectoryObject;
	private ArrayList trajectoryArray; // trajectory object array
	/// <summary>
	/// Markers are spaced 0.5 units apart, so 30 of them cover 14.5 units from the trajectory
	/// origin.
	/// </summary>
	public int drawSteps = 30; // number of trajectory objects
	public bool showTrajectory = true; // show trajectory or not
	public float initialVelocity = 10.0f;
	private float xAngle;
	private float yAngle;
	public float xAngleMax = 30;
	private float xAngleMaxSave;
	public float yAngleMax = 45;
	private float xPixelPerDegree;
	private float yPixelPerDegree;
	public float cameraLateralAngle = 30;
	private Quaternion initialTrajectoryRotation;
	private float cameraXRotation = 0;
	public float dragBorderPercentage = 10.0f;
	private float pixelBorderLeft;
	private float pixelBorderRight;
	public float dragBorderSpeed = 60.0f;
	public GameObject instantiatedProjectile;
	public GameObject projectile;
	public GameObject alternativeProjectile;
	public bool useAlternative = false;
	public GameObject lancePierre;
	public GameObject lancePierreSpawner;
	public GameObject trajectoire;
	public GameObject pivot;
	// "Mouse" being Mouse, Tap And Samsung Galaxy S3 tap
	// Position d'"input"
	private Vector2 inputPosition;
	private bool inputOn; // vaut true si action en cours (tap ou souris enfoncée), permet de gérer Samsung
	private bool onIphone; // Si on est sous iphone
	
	public float reloadTime = 0.5f;
	
	/// <summary>
	/// Negative means ready, so starting below zero lets the first Update spawn a projectile at
	/// once.
	/// </summary>
	private float currentReloadTime = -0.1f;

	private Vector2 previousMousePosition;

	private Transform elasticBone;
	private Transform elasticRBone;
	private Transform elasticLBone;
	private Transform elasticFRBone;
	private Transform elasticFLBone;

	void Start()
	{
		trajectoryArray = new ArrayList(drawSteps);
        for (int i = 0; i < drawSteps; i++) 
		{
			GameObject marker = (GameObject)Instantiate(trajectoryObject);
			marker.renderer.enabled = false;
			trajectoryArray.Add(marker);
		}
		// Three quarters of the screen height maps to the full yAngle range: with a height of 768
		// and yAngleMax 45, that is 576 / 90 = 6.4 pixels per degree.
		yPixelPerDegree = camera.GetScreenHeight() * 0.75f / (yAngleMax * 2.0f); 
		xAngleMaxSave = xAngleMax; // on save la valeur max car elle va être modifiée après
		cameraLateralAngle += xAngleMax; // on rajoute le xMax pour pouvoir bouger la camera max angle en premier
		// Side bands that turn the camera: 10 percent of a 1024-pixel width puts them below 102.4
		// and above 921.6.
		pixelBorderLeft = camera.GetScreenWidth() * dragBorderPercentage / 100.0f;
		pixelBorderRight = camera.GetScreenWidth() - pixelBorderLeft;
		// Here the whole width spans the x range, giving 1024 / 60 = about 17.07 pixels per degree
		// with xAngleMax 30; resetCam instead excludes both side bands.
		xPixelPerDegree = camera.GetScreenWidth() / (xAngleMax * 2.0f);
		initialTrajectoryRotation = trajectoire.transform.rotation;
		dragEndPosition = new Vector2(camera.GetScreenWidth() / 2.0f, camera.GetScreenHeight() / 3.0f);
		
		// On instancie le lance-pierre
		GameObject instantiatedLancePierre = (GameObject)Instantiate(lancePierre, lancePierreSpawner.transform.position, lancePierreSpawner.transform.rotation);
		instantiatedLancePierre.transform.parent = this.gameObject.transform;
		
		// Update moves elasticBone every frame, so the slingshot prefab needs a child transform
		// with this name; if several match, the last one visited is kept.
		foreach(Transform child in instantiatedLancePierre.GetComponentsInChildren<Transform>()) 
		{
			if(child.name == "Projectile") 
			{
				elasticBone = child;
			}
		}
	}
	
	
	public void resetCam()
	{
		xAngleMax = xAngleMaxSave;
		cameraXRotation = 0;
		pixelBorderLeft = camera.GetScreenWidth() * dragBorderPercentage / 100.0f;
		pixelBorderRight = camera.GetScreenWidth() - pixelBorderLeft;
		// With both bands removed, a 1024 width with 10 percent bands gives (1024 - 204.8) / 60 =
		// about 13.65 pixels per degree.
		xPixelPerDegree = (camera.GetScreenWidth() - 2 * pixelBorderLeft) / (xAngleMax * 2.0f);
		
		trajectoire.transform.rotation = initialTrajectoryRotation;
		pivot.transform.rotation = Quaternion.identity;
		
		xAngle = 0.0f;
		yAngle = 0.0f;
	}
	
	void OnGUI()
	{
		// GUI coordinates run top-down while dragEndPosition is bottom-up, so y is flipped and the
		// texture is centred on the point.
		GUI.DrawTexture(new Rect(dragEndPosition.x - crosshair.width / 2, (camera.GetScreenHeight() - (dragEndPosition.y + crosshair.height / 2)), crosshair.width, crosshair.height), crosshair);
	}

	private bool rotateCamera() 
	{
		// Unity reports eulerAngles.y in 0 to 360, so a negative target is wrapped first: -15
		// becomes 345. The pivot is then turned by the whole difference in one step, within a 0.01
		// degree tolerance.
		float targetRotation = cameraXRotation;
		if (targetRotation < 0)
			targetRotation = 360 + targetRotation;
		if (pivot.transform.rotation.eulerAngles.y < targetRotation - 0.01f || pivot.transform.rotation.eulerAngles.y > targetRotation + 0.01f)
		{
			float rotateBy = targetRotation - pivot.transform.rotation.eulerAngles.y;
			pivot.transform.Rotate(0,rotateBy,0);
			return true;
		}
		return false;
	}

	private bool rotateTrajectory(float currentTrajectoryRotation)
	{
		if (currentTrajectoryRotation < 0)
			currentTrajectoryRotation = 360 + currentTrajectoryRotation;
		// Uses the same wrap and tolerance as rotateCamera, but sets the trajectory's absolute
		// yaw.
		if (trajectoire.transform.rotation.eulerAngles.y < currentTrajectoryRotation - 0.01f || trajectoire.transform.rotation.eulerAngles.y > currentTrajectoryRotation + 0.01f)
		{
			trajectoire.transform.Rotate(0,currentTrajectoryRotation - trajectoire.transform.rotation.eulerAngles.y,0);
			return true;
		}
		return false;
	}
	
	void launchProjectile()
	{
		// The resting projectile is discarded, and a fresh one is spawned at the trajectory origin
		// as the launched shot.
		Destroy(instantiatedProjectile);
		
		// Make another
		dragStarted=false;
		dragEndPosition = new Vector2(camera.GetScreenWidth() / 2.0f, camera.GetScreenHeight() / 3.0f);
		
		GameObject launchedProjectile = (GameObject)Instantiate(
			useAlternative ? alternativeProjectile : projectile,
			trajectoire.transform.position,
			Quaternion.identity);
		
		// The chosen prefab needs a baseProjectile component. yAngle becomes its launch angle, and
		// its position and rotation are copied from the trajectory at this moment.
		launchedProjectile.GetComponent<baseProjectile>().launched = true;
		
		launchedProjectile.GetComponent<baseProjectile>().initialVelocity = this.initialVelocity;
		launchedProjectile.GetComponent<baseProjectile>().initialAngle = yAngle;
		launchedProjectile.GetComponent<baseProjectile>().projectileInitialPosition = new Vector3(trajectoire.transform.position.x, trajectoire.transform.position.y, trajectoire.transform.position.z);
		launchedProjectile.GetComponent<baseProjectile>().projectileInitialRotation = new Quaternion(trajectoire.transform.rotation.x, trajectoire.transform.rotation.y, trajectoire.transform.rotation.z, trajectoire.transform.rotation.w);
		
		// Starts the reload; Update ignores input and shows no markers until this drops below
		// zero.
		currentReloadTime = reloadTime;
	}
	
	public void SwitchProjectile()
	{
		useAlternative = !useAlternative;
		if(instantiatedProjectile)
		{
			Destroy(instantiatedProjectile);
		}
	}
	
	void Update()
	{
		// Reload between slings
        if(currentReloadTime > 0) currentReloadTime -= Time.deltaTime;

        // The inner if belongs to this condition, so a resting projectile is only spawned when not
        // reloading.
        if(currentReloadTime < 0)
		if (instantiatedProjectile == null)
		{
					instantiatedProjectile = (GameObject)Instantiate(
			                                                    useAlternative ? alternativeProjectile : projectile,
			                                                    elasticBone.position,
			                                                    Quaternion.identity);
		}
		
		// update the projectile trajectory
		if (showTrajectory && dragStarted && currentReloadTime < 0) 
		{
			// Offsets grow only along local z, so the markers form a straight line along the
			// trajectory's yaw; yAngle does not bend them.
			Vector3 offset = new Vector3(0.0f, 0, 0);
            for (int i = 0; i < drawSteps; i++) 
			{
				((GameObject)trajectoryArray[i]).renderer.enabled = true;
				
				((GameObject)trajectoryArray[i]).transform.position = trajectoire.transform.rotation * offset + trajectoire.transform.position;
				offset.z += 0.5f;
			}
		}
		else
        {
			for (int i = 0; i < drawSteps; i++) 
            {
                ((GameObject)trajectoryArray[i]).renderer.enabled = false;
            }
		}

		elasticBone.position = camera.ScreenToWorldPoint(new Vector3(dragEndPosition.x, dragEndPosition.y, 0.4f));

		if(instantiatedProjectile)
		{
			// The resting projectile sits ahead of the elastic along world z by 15 half-radii, or
			// 10 for the alternative; a radius of 0.1 gives 0.75 or 0.5 units.
			instantiatedProjectile.transform.position = elasticBone.position + new Vector3(0, 0, (useAlternative ? 10 : 15) * instantiatedProjectile.GetComponent<SphereCollider>().radius / 2.0f);
		}
		
		if (dragStarted)
		{
			// During a drag the elastic is pitched by yAngle - 20 and faces opposite the
			// trajectory; otherwise it uses -20 and the camera yaw.
			elasticBone.eulerAngles = new Vector3(yAngle - 20,
																								trajectoire.transform.eulerAngles.y + 180,
																								elasticBone.eulerAngles.z);
		}
		else
		{
			elasticBone.eulerAngles = new Vector3(-20,
															cameraXRotation + 180,
															elasticBone.eulerAngles.z);
		}
		
		if(currentReloadTime > 0) return;
		
		int numberOfTouches = Input.touchCount;
		inputOn = false;
		
		// Once any touch is seen, onIphone stays true, and from then on mouse state no longer
		// replaces inputOn and inputPosition.
		if(numberOfTouches > 0)
		{
			onIphone = true;
			inputOn = true;
			Touch tapIphone = Input.GetTouch(0);
			
			inputPosition = tapIphone.position;
			
			if(tapIphone.phase == TouchPhase.Began)
			{
				if (!dragStarted)
				{
					// The start zone is a square around (width/2, height/3) with a half-size of 20
					// percent of Screen.width on both axes; on 1024 x 768 that is x 307.2 to 716.8
					// and y 51.2 to 460.8.
					if(tapIphone.position.x > camera.GetScreenWidth() / 2 - (Screen.width * 0.2f) 
					&& tapIphone.position.x < camera.GetScreenWidth() / 2 + (Screen.width * 0.2f) 
					&& tapIphone.position.y > camera.GetScreenHeight() / 3 - (Screen.width * 0.2f) 
					&& tapIphone.position.y < camera.GetScreenHeight() / 3 + (Screen.width * 0.2f) )
					{
						dragStarted = true;
						previousMousePosition = new Vector2(camera.GetScreenWidth() / 2.0f, camera.GetScreenHeight() / 3.0f);
						dragEndPosition = new Vector2(camera.GetScreenWidth() / 2, camera.GetScreenHeight() / 3);
						trajectoire.transform.rotation = this.initialTrajectoryRotation;
						rotateTrajectory(this.cameraXRotation);
						xAngle = 0;
						yAngle = 0;
					}
					// A new touch before a drag consumes the frame whether or not it landed in the
					// zone.
					return;
				}
			}
			else if(tapIphone.phase == TouchPhase.Moved || tapIphone.phase == TouchPhase.Stationary)
			{
			}
			else if(tapIphone.phase == TouchPhase.Ended || tapIphone.phase == TouchPhase.Canceled)
			{
				if (dragStarted)
				{
					inputOn = false;
				}
			}
		}
		
		if (!dragStarted && Input.anyKeyDown)
		{
			if(Input.mousePosition.x > camera.GetScreenWidth() / 2 - (Screen.width * 0.2f) 
			&& Input.mousePosition.x < camera.GetScreenWidth() / 2 + (Screen.width * 0.2f) 
			&& Input.mousePosition.y > camera.GetScreenHeight() / 3 - (Screen.width * 0.2f) 
			&& Input.mousePosition.y < camera.GetScreenHeight() / 3 + (Screen.width * 0.2f) )
			{
				dragStarted = true;
				previousMousePosition = new Vector2(camera.GetScreenWidth() / 2, camera.GetScreenHeight() / 3);
				dragEndPosition = new Vector2(camera.GetScreenWidth() / 2, camera.GetScreenHeight() / 3);
				trajectoire.transform.rotation = this.initialTrajectoryRotation;
				rotateTrajectory(this.cameraXRotation);
				xAngle = 0;
				yAngle = 0;
			} // Ne lance pas les projectiles si le drag ne commence pas au bon endroit
			return;
		}
		
		if(!onIphone)
		{
			inputOn = Input.anyKey;
			inputPosition = Input.mousePosition;
		}
		
		if(dragStarted)
		{ 
			if(inputOn)
			{
				// On bouge la caméra selon les "bords" de l'écran
				if(inputPosition.x < pixelBorderLeft)
				{
					cameraXRotation += Time.deltaTime * dragBorderSpeed;
					if(cameraXRotation > cameraLateralAngle) cameraXRotation = cameraLateralAngle;
				}
				else if(inputPosition.x > pixelBorderRight)
				{
					cameraXRotation -= Time.deltaTime * dragBorderSpeed;
					if(cameraXRotation < -cameraLateralAngle) cameraXRotation = -cameraLateralAngle;
				}
				
				rotateCamera();
				
				// On incrémente XAngle selon la position horizontale du "tap"
				xAngle += (previousMousePosition.x - inputPosition.x) / xPixelPerDegree;
				if(xAngle < -xAngleMax) xAngle = -xAngleMax;
				if(xAngle > xAngleMax) xAngle = xAngleMax;
				// Rotation de la trajectoire selon l'angle x fixe + l'angle de camera qui bouge
				rotateTrajectory(xAngle + cameraXRotation);
				previousMousePosition = inputPosition;
				
				// Détermination de l'angle Y selon la position du curseur
				yAngle = ((camera.GetScreenHeight() / 3) - inputPosition.y) / yPixelPerDegree;
				if(yAngle < -yAngleMax) yAngle = -yAngleMax;
				if(yAngle > yAngleMax) yAngle = yAngleMax;
				
				dragEndPosition = inputPosition;
			}
			else
			{
				launchProjectile();
			}
		}
	}
}
