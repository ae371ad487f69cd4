/*
 * Drives a projectile enemy through a scripted sequence. BeenHit runs once: it aims the coon at a
 * point near the controls camera and starts a jump timer. When that timer runs out, OnUpdate hands
 * focus to the controls and lets the base class update run each frame. This continues until
 * HitPlayer sets hitPlayer, plays the claw effect and reports the hit. A separate tazed timer
 * removes its effect and calls MoveProjectile when it expires.
 */
using System.Collections;
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class Coon : EnnemyProjectile
{
    public Animator animator;
    public AudioClip onJumpSound;
    public AudioClip onHitSound;
	
    private bool jump = false;
	
    /// <summary>
    /// Seconds between BeenHit and the moment OnUpdate calls Managers.Controls.Focus and starts the
    /// jump sound.
    /// </summary>
    private float jumpDuration = 0.833f;
    private float jumpTime = 0.0f;
	
    private bool hit = false;

    private bool hitPlayer = false;

    private bool tazed = false;

    /// <summary>
    /// Seconds the tazer effect stays attached before OnUpdate removes it and calls MoveProjectile.
    /// </summary>
    private float tazedDuration = 0.5f;
    private float tazedTime = 0.0f;

    private GameObject tazFeedback;
    private GameObject clawFeedback;
    
    public void Start()
    {
        if (Managers.Game.skinManager) Managers.Game.skinManager.ChangeCoon(this.gameObject);
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        OnUpdate();
    }
    
    private IEnumerator PlayJumpSound()
    {
        yield return new WaitForSeconds(0.1f);
        audio.PlayOneShot(onJumpSound, AudioListener.volume);
    }

    public override void OnUpdate()
    {
        if (jump)
        {
            jumpTime -= Time.deltaTime;
			
            if (jumpTime <= 0)
            {
                jump = false;
                Managers.Controls.Focus(this.gameObject, speed);
                if (onJumpSound)
                    StartCoroutine(PlayJumpSound());
            }
        }
		
		
        // The base update only runs after the jump delay, and stops for good once HitPlayer has
        // set hitPlayer.
        if (hit && !hitPlayer && !jump)
        {
            base.OnUpdate();
        }

        if (tazed)
        {
            tazedTime -= Time.deltaTime;
            if (tazedTime <= 0)
            {
                tazed = false;
                Destroy(tazFeedback);
                MoveProjectile();
            }
        }
    }

    public void BeenHit()
    {
        // The hit flag is never cleared in this class, so only the first call has any effect.
        if(!hit)
        {
            Managers.GameHUD().pauseButton.SetActive(false);

            Managers.GameWatches.incrementWatch(GameWatches.GameWatch.COON_HIT);
            Managers.Game.currentLevelComponent.AttachToLevel(this.gameObject);
            this.enabled = true;

            // Target is the controls camera position shifted 1 unit down and 2 units along world
            // z.
            SetTarget(Managers.Game.ControlsCameraPosition() + new Vector3(0, -1.0f, 2), true);
            FaceTarget();
            animator.SetInteger("action", 1);
            hit = true;
            jumpTime = jumpDuration;
            jump = true;

            if (onHitSound)
                audio.PlayOneShot(onHitSound, AudioListener.volume);
        }
    }

    public bool IsHit()
    {
        return hit;
    }

    private void AnimateTazed()
    {
        tazed = true;
        tazedTime = tazedDuration;
        // Action values sent to the animator are 1 when hit, 2 for the claw and 3 when tazed.
        animator.SetInteger("action", 3);
        tazFeedback = (GameObject)Instantiate(Managers.FXManager.tazerFX);
        tazFeedback.transform.parent = this.gameObject.transform;
        tazFeedback.transform.localPosition = Vector3.zero;
    }

    private void AnimateClaw()
    {
        animator.SetInteger("action", 2);
        clawFeedback = (GameObject)Instantiate(Managers.FXManager.clawFX);
        clawFeedback.transform.parent = this.gameObject.transform;
        // Places the claw effect 0.8 units up and 0.8 units along the coon's local negative z.
        clawFeedback.transform.localPosition = new Vector3(0, 0.8f, -0.8f);
        clawFeedback.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    protected override void HitPlayer()
    {
        // Straight facing ignores the target direction and leaves the coon at a yaw of 0, as
        // traced in FaceTarget.
        FaceTarget(true);
        hitPlayer = true;
        AnimateClaw();
        Managers.Game.TakeHit(this, true);
    }

    private void FaceTarget(bool straight = false)
    {
        Vector3 directionToTargetOnPlane = targetPosition - gameObject.transform.position;

        // Work on a plane
        directionToTargetOnPlane.y = 0;

        if (straight)
        {						
            directionToTargetOnPlane.x = 0;
            directionToTargetOnPlane.z = -1;
        }

        // The object is turned 180 degrees past the look rotation, so its local negative z points
        // at the target. With straight, LookRotation of (0,0,-1) gives yaw 180, and subtracting
        // 180 gives yaw 0.
        gameObject.transform.rotation = Quaternion.LookRotation(directionToTargetOnPlane);

        gameObject.transform.eulerAngles = new Vector3(
            gameObject.transform.eulerAngles.x,
            gameObject.transform.eulerAngles.y - 180,
            gameObject.transform.eulerAngles.z);
    }
}
