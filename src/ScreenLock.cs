/*
 * Locks the mouse cursor at start, and locks it again on a left click whenever it has become
 * unlocked.
 */
using UnityEngine;

public class ScreenLock : MonoBehaviour
{
    private void Start()
    {
        Screen.lockCursor = true;
    }

    private void Update()
    {
        if (!Screen.lockCursor && Input.GetMouseButtonDown(0))
        {
            Screen.lockCursor = true;
        }
    }
}
