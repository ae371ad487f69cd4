using UnityEngine;

/// <summary>
/// Flies in a straight line toward a point and can hit the player when shouldHit is set.
/// </summary>
public class EnnemyProjectile : MonoBehaviour 
{
	public float speed;
	
	protected Vector3 targetPosition;
	private Vector3 directionVector;
	
	// when true, projectile follows to a specific point so that it hits player
	private bool shouldHit;
	
	public void SetTarget(Vector3 _targetPosition, bool _shouldHit)
	{
		targetPosition = _targetPosition;
		shouldHit = _shouldHit;
		
		Vector3 startPos = gameObject.transform.position;
		
		// The direction is fixed when SetTarget is called; if the target moves afterwards, the
		// projectile's path does not change.
		directionVector = targetPosition - startPos;
		directionVector.Normalize();
		
	}
	
	// Use this for initialization
	void Start () 
	{
		// stop script from update that will be re-enabled to shoot
		enabled = false;
	}
	
	public void Shoot()
	{
		// re-enable script to apply update in child classes
		enabled = true;
		
		// oriente vers la direction que suivra le projectile
		gameObject.transform.rotation = Quaternion.LookRotation(directionVector);
		// Extra 90 degree turns on y and z line the model up with its direction of travel.
		gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x,
				gameObject.transform.eulerAngles.y + 90f, gameObject.transform.eulerAngles.z + 90f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		OnUpdate();
	}
	
	public virtual void OnUpdate()
	{
		Vector3 pos = directionVector*speed*Time.deltaTime;
		
		gameObject.transform.position += pos;
		
		if(shouldHit)
		{
			// Once the projectile passes the target's z it snaps onto the target, so fast shots
			// cannot tunnel past.
			if( gameObject.transform.position.z < targetPosition.z)
			{
				gameObject.transform.position = targetPosition;
			}
		}
		// if reached the player, hit it
		if( shouldHit && Utils.isNear2D(gameObject.transform.position, targetPosition, 0.3f))
        {
			gameObject.transform.position = targetPosition;
            Managers.Sound.PlaySound(Managers.Sound.OnVentouseHit);
			HitPlayer();
		}
	}
	
	protected virtual void HitPlayer()
	{
		// Updates are disabled before TakeHit is called, so the hit is not applied again.
		enabled = false;
		Managers.Game.TakeHit(this, false);
	}
	
	public void MoveProjectile()
	{
		TweenPosition t = gameObject.AddComponent<TweenPosition>();
		t.callWhenFinished = "DestroyProjectile";
		t.eventReceiver = gameObject;
		t.enabled = true;
			
		t.duration = 1f;
		t.delay = 0f;
			
		t.from = gameObject.transform.localPosition;
		// Drops one unit down over one second and then destroys itself.
		t.to = gameObject.transform.localPosition + new Vector3(0f,-1f,0f);
	}
	
	public void DestroyProjectile()
	{
		Destroy(gameObject);
	}
}
