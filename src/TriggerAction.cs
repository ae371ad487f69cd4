/*
 * Base for actions that charge for triggerDuration and then fire. The constructor sets actionState
 * to PREPARE, and Update counts time until, at the duration, TriggerDone switches to ACTION, runs
 * the subclass's LaunchAction and stops. Subclasses reporting HasAlert get a charging alert placed
 * above the head in Start, turned toward the camera and fed a shrinking progress while charging.
 * Stop and Interrupt destroy that alert.
 */
using UnityEngine;

public abstract class TriggerAction : Action
{
	public enum ActionStep { FINISHED = 0, TRIGGER, ACTION }
	
	private GameObject alert;
	
	private ActionStep actionStep;
	protected float triggerDuration;
	protected float triggerTime;
	
	public abstract void LaunchAction();

	public TriggerAction(Behavior _behavior, float _triggerDuration) : base(_behavior)
	{
		triggerDuration = _triggerDuration;
		behavior.animator.SetInteger("actionState", ((int)Behavior.ActionState.PREPARE));
	}
	
	public override void Start()		
	{
		base.Start();
		if (HasAlert())
		{
			GameObject chargingAlert = GetAlert();
			if (chargingAlert)
			{
				alert = GameObject.Instantiate(chargingAlert) as GameObject;
				
				GameObject head = UnityUtil.FindInChildren(behavior.gameObject, "Head");
				SphereCollider headCollider = head.GetComponent<SphereCollider>();
				MeshFilter alertMeshFilter = alert.GetComponentInChildren<MeshFilter>();

				// Place it above the enemy's head
				alert.transform.position = head.transform.position + new Vector3(0.0f, headCollider.radius + alertMeshFilter.mesh.bounds.size.y / 1.3f, 0);
			}
		}
	}

	/// <summary>
	/// LaunchAction runs before Stop, so the subclass effect happens while the action is still
	/// active, and only afterwards are actionType reset and the alert destroyed.
	/// </summary>
	protected virtual void TriggerDone()
	{
		behavior.animator.SetInteger("actionState", ((int)Behavior.ActionState.ACTION));
		LaunchAction();
		Stop();
	}
	
	public virtual bool HasAlert()
	{
		return false;
	}
	
	public virtual GameObject GetAlert()
	{
		return null;
	}


	public override void Update(float dt)
	{
		triggerTime += dt;
		if (triggerTime >= triggerDuration)
		{
			TriggerDone();
		}
		else 
		{
			if (HasAlert())
			{
				// calculate angle with the camera
				alert.transform.LookAt(Managers.Controls.controlledCamera.transform);
				// adjust rotation because of the LookAt
				alert.transform.localEulerAngles = new Vector3(alert.transform.localEulerAngles.x + 180, alert.transform.localEulerAngles.y, alert.transform.localEulerAngles.z + 180);

				// Progress falls from 1 to 0 while charging; for example, 0.5 s into a 2 s trigger
				// gives 0.75.
				float progress = 1 - (triggerTime / triggerDuration);
				alert.GetComponent<ChargingAlert>().SetProgress(progress);
			}
		}
	}

	public override void Interrupt()
	{
		base.Interrupt();
		behavior.animator.SetInteger("actionState", ((int)Behavior.ActionState.CLEAN));
		if (HasAlert())
		{
			GameObject.Destroy(alert);
		}
	}

	public override void Stop()
	{
		base.Stop();
		behavior.animator.SetInteger("actionType", ((int)ActionType.NONE));
		if (HasAlert())
		{
			GameObject.Destroy(alert);
		}
	}
}
