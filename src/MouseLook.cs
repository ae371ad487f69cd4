/*
 * Turns its transform from mouse movement each frame. Horizontal movement yaws it about Y, and
 * vertical movement pitches it about X within limits. The axes field selects both motions or only
 * one of them.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2
    }

    public RotationAxes axes = RotationAxes.MouseXAndY;

    /// <summary>
    /// Pitch is kept here instead of being read back from localEulerAngles. That property would
    /// report a small upward tilt as about 350, which would break the clamp.
    /// </summary>
    private float rotationY;

    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    public float minimumX = -360f;
    public float maximumX = 360f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    private void Update()
    {
        if (this.axes == RotationAxes.MouseXAndY)
        {
            // Yaw builds on the current Y angle and is not clamped.
            float rotationX = this.transform.localEulerAngles.y + Input.GetAxis("Mouse X") * this.sensitivityX;

            // For example, with sensitivity 15 an axis value of 5 adds 75, which the clamp cuts to
            // 60.
            this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
            this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);

            // Negating the pitch makes moving the mouse up tilt the view up.
            this.transform.localEulerAngles = new Vector3(-this.rotationY, rotationX, 0f);
        }
        else if (this.axes == RotationAxes.MouseX)
        {
            // Rotates relative to the current orientation, so pitch is left as it is.
            this.transform.Rotate(0f, Input.GetAxis("Mouse X") * this.sensitivityX, 0f);
        }
        else
        {
            this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
            this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);

            // Yaw is kept from the current angles, so only pitch changes in this mode.
            this.transform.localEulerAngles = new Vector3(-this.rotationY, this.transform.localEulerAngles.y, 0f);
        }
    }

    private void Start()
    {
        if (this.rigidbody)
        {
            // Frozen so physics cannot turn the body while the mouse drives its rotation.
            this.rigidbody.freezeRotation = true;
        }
    }
}
