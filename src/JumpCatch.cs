/*
 * Jump at the player that ends in a catch. Construction disables controls, waits for the finish,
 * and aims 1.3 below and 1.1 further in z than the controls camera. Update moves along the
 * normalized direction at 10 units per second and snaps onto the target once past it in z. Within
 * 0.5 in 2D, Stop forces a CatchAction.
 */
using UnityEngine;

public class JumpCatch : Action {

	private Vector3 targetPosition;
	private Vector3 directionVector;
	private float speed = 10f;
	
	public JumpCatch(Behavior _behavior) : base(_behavior)
	{
		Managers.Game.controls.DisableControls();
		Managers.Game.WaitForFinish(true);

		targetPosition = Managers.Game.ControlsCameraPosition();
		targetPosition = new Vector3(targetPosition.x, targetPosition.y - 1.3f, targetPosition.z + 1.1f);
		Vector3 position = behavior.gameObject.transform.position;
		directionVector = targetPosition - position;
		directionVector.Normalize();
	}
	
	public override void Start()
	{
		base.Start();
		behavior.animator.SetInteger("actionType", (int)ActionType.JUMPCATCH);
	}
	
	public override void Update(float dt)
	{
		Vector3 offset = directionVector * speed * dt;
		
		behavior.gameObject.transform.position += offset;

		if (behavior.gameObject.transform.position.z < targetPosition.z)
		{
			behavior.gameObject.transform.position = targetPosition;
		}
		
		if (Utils.isNear2D(behavior.gameObject.transform.position, targetPosition, 0.5f))
		{
			Stop();
		}
	}
	
	public override void Stop()
	{
		behavior.ForceAction(new CatchAction(behavior));
		base.Stop();
	}

}
