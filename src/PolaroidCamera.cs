/*
 * Keeps its camera disabled and renders single frames on demand into one of two render textures
 * loaded from Resources, disabling the camera again after each render.
 */
using UnityEngine;

public class PolaroidCamera : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
    {
        camera.enabled = false;
    }

    public void TakePolaroidBefore()
    {
        camera.enabled = true;    
        camera.targetTexture = Resources.Load("Controls/PolaroidBefore") as RenderTexture ;
        camera.Render();
        camera.enabled = false;
    }

    public void TakePolaroidAfter()
    {
        camera.enabled = true;
        camera.targetTexture = Resources.Load("Controls/PolaroidAfter") as RenderTexture;
        camera.Render();
        camera.enabled = false;
    }
}
