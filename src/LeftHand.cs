/*
 * Hand that plays its action animation each time five seconds of frame time have accumulated.
 */
using UnityEngine;

public class LeftHand : Hand
{
    private float waitTime = 0;
    private float waitDuration = 5;
    
    public override void OnUpdate()
    {
        waitTime += Time.deltaTime;

        if (waitTime >= waitDuration)
        {
            waitTime = 0;
            Animate();
        }
    }
}
