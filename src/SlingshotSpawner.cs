using UnityEngine;

/// <summary>
/// Has no behaviour; its transform is used as a spawn point.
/// </summary>
public class SlingshotSpawner : MonoBehaviour
{
    void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}
}
