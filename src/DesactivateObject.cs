/*
 * Hides its game object on wake-up according to per-store and per-device flags set in the
 * inspector.
 */
using UnityEngine;

public class DesactivateObject : MonoBehaviour
{
    public bool desactivatedOnAmazon;
    public bool desactivatedOnIOS;
    public bool desactivatedOnGooglePlay;
    public bool desactivatedOnXperiaDevice;

    private void Awake()
    {
        // This flag alone deactivates the object, with no platform check first.
        if (this.desactivatedOnGooglePlay)
        {
            this.gameObject.SetActive(false);
        }

        // Both the flag and the Utils device check must be true here.
        if (this.desactivatedOnXperiaDevice && Utils.IsXperiaDevice())
        {
            this.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
    }
}
