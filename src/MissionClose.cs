using UnityEngine;

/// <summary>
/// Forwards a click to the owning MissionMenu so the disappearance callback still fires.
/// </summary>
public class MissionClose : MonoBehaviour {
	public MissionMenu missionMenu;
	public MissionClose()
	{
	}
	
	void OnClick() 
	{
		this.missionMenu.CloseClicked();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
