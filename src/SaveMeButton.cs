/*
 * Forwards a click on this object to SaveMeScreen.SavedClicked.
 */
using UnityEngine;

public class SaveMeButton : MonoBehaviour
{
	public SaveMeScreen saveMeScreen;

	void OnClick()
	{
		saveMeScreen.SavedClicked();
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
