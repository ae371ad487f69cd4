/*
 * Forwards a click on this object to SaveMeScreen.DismissClicked.
 */
using UnityEngine;

public class SaveMeClose : MonoBehaviour
{
	public SaveMeScreen saveMeScreen;

	void OnClick()
	{
		saveMeScreen.DismissClicked();
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
