/*
 * Forwards menu presses to MainMenuBehaviour. It checks the first touch for an ended phase and, on
 * PC, any key or mouse button pressed this frame. For the PC path, it casts a ray from the main
 * camera through the mouse position, up to 1000 units, and calls OnHitByRaycast on the struck
 * collider's MainMenuBehaviour if it has one.
 */
using UnityEngine;

public class MenuControls : MonoBehaviour
{
   
	void Start () 
	{
	}
	// Update is called once per frame
	void Update ()
    {
        //Controls for touch screen
        int length = Input.touchCount;
        if (length > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);                
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit, 1000, 0))
                {
                    MainMenuBehaviour mainButtonBehaviour = hit.collider.gameObject.GetComponent<MainMenuBehaviour>();

                    if (mainButtonBehaviour)
                    {
                        mainButtonBehaviour.OnHitByRaycast();
                    }
                }
            }
        }

        //Controls for PC
        if (Input.anyKeyDown)
        {            
            //Create a Ray on finger press
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Draws the ray ten units long in yellow in the Scene view for one frame; hit
            // detection does not depend on it.
            Debug.DrawRay(ray.origin, ray.direction*10, Color.yellow);
            RaycastHit hit;

            //do the hit detection
            if (Physics.Raycast(ray, out hit, 1000))
            {
                MainMenuBehaviour mainButtonBehaviour = hit.collider.gameObject.GetComponent<MainMenuBehaviour>();

                if (mainButtonBehaviour)
                {
                    mainButtonBehaviour.OnHitByRaycast();
                }
            }
        }
	}
}
