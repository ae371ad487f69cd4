using UnityEngine;

public class fx2d : MonoBehaviour {

	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {

	}
    
    /// <summary>
    /// Name matches a tween finish callback; destroys this effect once its fade ends.
    /// </summary>
    void TweenAlphaFinished()
    {
        Destroy(gameObject);
    }

    void TweenPositionFinished()
    {
    }

}
