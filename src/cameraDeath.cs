/*
 * Moves the camera for a death sequence. zoomUponDeath sets a goal above and near the target, and
 * the camera blends to it over lerpMaxTime seconds of real time. Once there, it orbits the target
 * while the time scale rises back to 1. When the target object is gone, dezoom blends back to the
 * pose recorded in Start.
 */
using UnityEngine;

public class cameraDeath : MonoBehaviour
{
    public bool isAtDestination = true;

    private bool zoomDeath = false;
    private float lerpMaxTime = 2.0f;

    private Vector3 initialPosition;
    private Quaternion initialRotation;

    private Vector3 startPosition;
    private Quaternion startRotation;

    private Vector3 endPosition;
    private Quaternion endRotation;

    private float lerpTime;
    private float lastRealtime;
    public float zoomDistance = 0.3f;

    private float bulletTimeFactor = 1.0f;

    private Transform target;

    private float rotateAroundX = 0;
    private float rotateAroundY = 0;

    void Start()
    {
        initialPosition = this.transform.position;
        initialRotation = this.transform.rotation;
    }

    void Update()
    {
        // The real time since the last frame does not follow timeScale, so the movement timing
        // depends neither on bullet time nor on the frame rate.
        lerpTime += Time.realtimeSinceStartup - lastRealtime;
        lastRealtime = Time.realtimeSinceStartup;

        if (!isAtDestination)
        {
            if (target)
            {
                // The goal is recomputed from the target's current position each frame,
                // zoomDistance from it toward the start position and 2.5 units up, so a moving
                // target is followed.
                endPosition = startPosition - target.position;
                endPosition.Normalize();
                endPosition = target.position + endPosition * zoomDistance + Vector3.up * 2.5f;

                endRotation = Quaternion.LookRotation(target.position - transform.position);
            }

            // Lerp clamps the fraction at 1, so after lerpMaxTime the camera sits on the goal and
            // the distance check below ends the move.
            transform.position = Vector3.Lerp(startPosition, endPosition, lerpTime / lerpMaxTime);
            transform.rotation = Quaternion.Lerp(startRotation, endRotation, lerpTime / lerpMaxTime);

            if (Vector3.Distance(transform.position, endPosition) < 0.01f)
            {
                // The reached angles seed the orbit, and lerpTime restarts so the time scale ramp
                // begins at arrival.
                rotateAroundX = transform.eulerAngles.x;
                rotateAroundY = transform.eulerAngles.y;
                isAtDestination = true;
                lerpTime = 0;
            }
        }
        else if (zoomDeath)
        {
            // Unity's null check is also true for a destroyed target.
            if (target == null)
            {
                dezoom();
                return;
            }

            // Ramps the time scale from bulletTimeFactor to 1 over lerpMaxTime real seconds; with
            // bulletTimeFactor at 1.0 it stays 1.
            Time.timeScale = Mathf.Min(bulletTimeFactor + lerpTime / lerpMaxTime * (1.0f - bulletTimeFactor), 1.0f);

            Quaternion rotation = Quaternion.Euler(rotateAroundX, rotateAroundY, transform.eulerAngles.z);
            // Keeps the current distance to the target while the yaw advances 50 degrees per
            // scaled second.
            Vector3 position = rotation * new Vector3(0, 0, -Vector3.Distance(transform.position, target.position)) + target.position;
            transform.rotation = rotation;
            transform.position = position;

            rotateAroundY += Time.deltaTime * 50;
        }
    }


    public void zoomUponDeath(Transform _target)
    {
        lerpTime = 0;
        target = _target;

        zoomDeath = true;

        Time.timeScale = bulletTimeFactor;

        startPosition = transform.position;
        startRotation = transform.rotation;

        endPosition = startPosition - target.position;
        endPosition.Normalize();
        endPosition = transform.position + endPosition * zoomDistance + Vector3.up * 2.5f;

        endRotation = Quaternion.LookRotation(target.position - transform.position);

        isAtDestination = false;
    }

    private void dezoom()
    {
        zoomDeath = false;
        lerpTime = 0;

        startPosition = transform.position;
        startRotation = transform.rotation;

        endPosition = initialPosition;
        endRotation = initialRotation;

        isAtDestination = false;
    }
}
