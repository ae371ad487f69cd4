/*
 * Base first-person hand: shows or hides itself by offsetting its local position from the spot
 * recorded in Start, and drives an action animation through the Animator integer "action". Update
 * resets that parameter two frames after Animate sets it, then calls the OnUpdate hook for
 * subclasses. HideAndShow drops the hand and brings it back with tweens, the second of which calls
 * EnableSlingshot on the controls object.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Hand : MonoBehaviour
{
    private bool enableHand = true;
    private Animator animator;

    private bool inAction;
    private bool resetHand;

    private Vector3 originalPosition;

    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        originalPosition = gameObject.transform.localPosition;
        
        if (!Managers.Game.skipStart)
        {            
            Display(false);
        }
    }

    void Update()
    {
        // Animate sets action to 1; the next Update moves inAction to resetHand, and the Update
        // after that sets action back to 0.
        if (inAction)
        {
            inAction = false;
            resetHand = true;
        }
        else if (resetHand)
        {
            resetHand = false;
            animator.SetInteger("action", 0);
        }
        OnUpdate();
    }

    public virtual void OnUpdate()
    {
    }
    
    public void Animate()
    {
        if (enableHand)
        {
            inAction = true;
            animator.SetInteger("action", 1);
        }
    }

    public void HideAndShow()
    {
        //Add component for hiding hand
        TweenPosition TweenHide = (TweenPosition)gameObject.AddComponent("TweenPosition");
        TweenHide.eventReceiver = gameObject;
        TweenHide.enabled = true;                
        TweenHide.duration = 0.5f;
        TweenHide.delay = 0.0f;
        TweenHide.from = gameObject.transform.localPosition;
        TweenHide.to = originalPosition + new Vector3(0, -1, 0);        
        
        //Add Component for Enabling slingshot after
        TweenPosition enableSlingshotDelay = (TweenPosition)gameObject.AddComponent("TweenPosition");
        enableSlingshotDelay.callWhenFinished = "EnableSlingshot";
        enableSlingshotDelay.eventReceiver = Managers.Game.controls.gameObject;
        enableSlingshotDelay.enabled = true;
        enableSlingshotDelay.duration = 0.5f;
        enableSlingshotDelay.delay = 0.5f;
        // Starts where the hide tween ends, delayed by that tween's 0.5 s duration, so the hand
        // goes one unit down and back over one second before EnableSlingshot fires.
        enableSlingshotDelay.from = TweenHide.to;
        enableSlingshotDelay.to = originalPosition;        
    }

    public void Display(bool display)
    {
        //Remove all tween Position
        if (enableHand != display)
        {
            TweenPosition[] tweens = gameObject.GetComponentsInChildren<TweenPosition>();
            foreach (TweenPosition tween in tweens)
            {
                tween.enabled = false;
                Destroy(tween);
            }

            gameObject.transform.localPosition = originalPosition + (display ? Vector3.zero : new Vector3(0.0f, 0.0f, -2.0f));
            
            enableHand = display;
        }
    }
}
