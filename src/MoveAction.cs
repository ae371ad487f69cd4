/*
 * Steers a character toward a target on the ground plane by feeding smoothed walk and strafe
 * speeds to its animator each frame. Start seeds the animator. Update then steers until arrival,
 * where it either stops at once or, if deceleration was requested, eases both speeds to zero and
 * then stops. When heading to a catch point, a warning alert is spawned above the head once the
 * character is within range and is turned toward the camera on later frames. Stop destroys that
 * alert.
 */
using UnityEngine;

public class MoveAction : Action
{
	protected Vector3 desiredPosition;
	protected float moveSpeed;

	private float forwardSpeed;
	private float desiredForwardSpeed;
	private float forwardVelocity;

	private float strafeSpeed;
	private float desiredStrafeSpeed;
	private float strafeVelocity;

	private GameObject alert;
	
	private bool shouldDecelerate;
	private bool decelerate;

	private bool towardsCatchPoint;
	private float closeDistanceAlert = 4f;

	public MoveAction(Behavior _behavior, Vector3 _desiredPosition, float _moveSpeed, bool _shouldDecelerate, bool _towardsCatchPoint) : base(_behavior)
	{
		desiredPosition = _desiredPosition;
		moveSpeed = _moveSpeed;
		shouldDecelerate = _shouldDecelerate;
		towardsCatchPoint = _towardsCatchPoint;
	}

	public override void Start()
	{
		base.Start();

		behavior.animator.SetFloat("moveFactor", moveSpeed);

		// Set initial speeds
		if (!shouldDecelerate)
		{
			forwardSpeed = behavior.animator.GetFloat("walkSpeed");
			strafeSpeed = behavior.animator.GetFloat("strafeSpeed");
		}
	}

	public override void Stop()
	{
		base.Stop();

		if(alert != null)
		{
			GameObject.Destroy(alert);
		}

		if (shouldDecelerate)
		{
			// Stop animations
			behavior.animator.SetFloat("walkSpeed", 0.0f);
			behavior.animator.SetFloat("strafeSpeed", 0.0f);
		}
	}

	public override void Update(float dt)
	{
		if (!decelerate)
		{
			// Calculate needed speeds
			Vector2 toDesiredPosition = new Vector2(desiredPosition.x - behavior.gameObject.transform.position.x, desiredPosition.z - behavior.gameObject.transform.position.z);
			// Forward speed grows with distance and saturates at 1 from 0.2 units away; for
			// example, 0.1 units gives 0.5.
			desiredForwardSpeed = Mathf.Min(toDesiredPosition.magnitude * 5f, 1f);

			float angle = Vector2.Angle(new Vector2(0.0f, -1.0f), toDesiredPosition);
			// Angle from the (0,-1) axis divided by 90, so a target straight along -z gives 0, one
			// directly to the side gives 1 and one behind gives 2, signed by which side of x the
			// target lies on.
			desiredStrafeSpeed = (angle / 90f) * Mathf.Sign(-toDesiredPosition.x);
		}
		else 
		{
			desiredForwardSpeed = 0f;
			desiredStrafeSpeed = 0f;
		}

		// Smooth speeds
		forwardSpeed = Mathf.SmoothDamp(forwardSpeed, desiredForwardSpeed, ref forwardVelocity, 0.1f);
		strafeSpeed = Mathf.SmoothDamp(strafeSpeed, desiredStrafeSpeed, ref strafeVelocity, 0.1f);
		
		// Apply speeds
		behavior.animator.SetFloat("walkSpeed", Mathf.Min(forwardSpeed * moveSpeed, moveSpeed));
		behavior.animator.SetFloat("strafeSpeed", strafeSpeed);

		// check if we are at our destination (or if we went past it)
		if (behavior.gameObject.transform.position.z < desiredPosition.z)
			behavior.gameObject.transform.position = new Vector3(
				behavior.gameObject.transform.position.x,
				behavior.gameObject.transform.position.y,
				desiredPosition.z
			);
		
		if (towardsCatchPoint && Utils.isNear2D(behavior.gameObject.transform.position, desiredPosition, closeDistanceAlert)) {
			if (alert == null) {

				GameObject warningAlert = Managers.FXManager.warningAlert;
				if (warningAlert)
				{
					alert = GameObject.Instantiate(warningAlert) as GameObject;
					// Reparent it to attach to the enemy
					alert.transform.parent = behavior.gameObject.transform;

					alert.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

					GameObject head = UnityUtil.FindInChildren(behavior.gameObject, "Head");
					SphereCollider headCollider = head.GetComponent<SphereCollider>();
					MeshFilter alertMeshFilter = alert.GetComponentInChildren<MeshFilter>();

					// Place it above the enemy's head
					alert.transform.position = head.transform.position + new Vector3(0.0f, headCollider.radius + alertMeshFilter.mesh.bounds.size.y / 2.0f, 0);
				}
			} else {
				alert.transform.LookAt(Managers.Controls.controlledCamera.transform);
				alert.transform.localEulerAngles = new Vector3(alert.transform.localEulerAngles.x + 180, alert.transform.localEulerAngles.y, alert.transform.localEulerAngles.z + 180);
			}

		}

		// Without deceleration the action ends here; with it, the decelerate flag makes later
		// frames aim for zero speed until the check below stops it.
		if (Utils.isNear2D(behavior.gameObject.transform.position, desiredPosition))
		{
			if (shouldDecelerate)
			{
				decelerate = true;
			}
			else 
			{
				Stop();
				return;
			}
		}

		// The action only finishes after the smoothed forward and strafe speeds have both come
		// down to stopped.
		if (decelerate && Utils.noSpeed(forwardSpeed) && Utils.noSpeed(strafeSpeed))
		{
			Stop();
		}
	}
}
