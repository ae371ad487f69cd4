/*
 * Inspector-set holder for a default material, a freeze material and scene objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Environment : MonoBehaviour {
	
	public Material defaultMaterial;
	public Material freezeMaterial;
	
	public List<GameObject> objects;
	
	void Start () {
		
	}
	
	void Update () {
	
	}
}
