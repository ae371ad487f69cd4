/*
 * Destroys its game object once the accumulated frame time reaches delay seconds.
 */
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour
{
	public float delay = 1.0f;
	
	protected float dt = 0.0f;
	
	void Start()
	{
		dt = 0;
	}
	
	void Update()
	{
		dt += Time.deltaTime;
		
		if(dt >= delay) Destroy(this.gameObject);
	}
}
