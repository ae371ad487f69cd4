/*
 * Component exposing a public UpdateControls method whose body does nothing.
 */
using UnityEngine;

public class ControlsPad : MonoBehaviour
{
    public void UpdateControls()
    {

    }
}
