/*
 * Shows reward panels after level-ups: a level panel with the new multiplier, a projectile panel
 * with a localized name and model, or a headstart item, each with its own firework effect. Awake
 * maps the four projectile types to a localization key and a model. Hide closes every panel, stops
 * the effects and raises screenClosed, which listeners use to chain further screens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UnlockScreen : MonoBehaviour 
{
	public UIPanel screen;
	public UIPanel levelScreen;
	
	public bool isShown;
	
	public UILabel level;
	
	public GameObject acide;
	public GameObject azote;
	public GameObject bomba;
	public GameObject pigeon;
	
	public ParticleSystem FireworkLevelFx;
	public ParticleSystem FireworkProjectileFx;
	public ParticleSystem FireworkHeadstartFx;
	
	public UILocalize projectile;

	private Dictionary<ProjectileType, string> projectileLoc;
	private Dictionary<ProjectileType, GameObject> projectileModel;
	
	public List<GameObject> Headstarts;
	
	public System.Action screenClosed;

	public void Show(ProjectileType projType)
	{
		isShown = true;
		screen.gameObject.SetActive(true);
		
		// projType must be one of the four types registered in Awake; the dictionary lookup throws
		// for any other.
		projectile.key = projectileLoc[projType];
		projectile.Localize();
		
		projectileModel[projType].SetActive(true);
	
		FireworkProjectileFx.Play();
	}
	
	public void Show(int Level)
	{
		isShown = true;
		levelScreen.gameObject.SetActive(true);
		
		// Shown as a multiplier, so level 3 reads x3.
		level.text = "x" + Level.ToString();
	
		FireworkLevelFx.Play();
	}
	
	public void Hide()
	{
		isShown = false;
		screen.gameObject.SetActive(false);
		
		// The level panel is only touched when one is assigned.
		if (levelScreen)
		{
			levelScreen.gameObject.SetActive(false);
			FireworkLevelFx.Stop();
		}
		
		
		for (int i=0; i<Headstarts.Count; i++)
		{
			Headstarts[i].SetActive(false);
			FireworkHeadstartFx.Stop();
		}
		
		foreach (GameObject go in projectileModel.Values)
		{
			if (go)
			{
				go.SetActive(false);
				FireworkProjectileFx.Stop();
			}
		}
		
		
		// Raised on every hide, so a listener that opens another panel here is called again when
		// that one closes.
		if (screenClosed != null) screenClosed();
	}
	
	public void ShowHeadstart(int level)
	{
		isShown = true;
		screen.gameObject.SetActive(true);
		
		for (int i=0; i<Headstarts.Count; i++)
		{
			Headstarts[i].SetActive(false);
		}
		
		// level indexes Headstarts directly and must be below its count; the others were hidden
		// first so only one shows.
		Headstarts[level].SetActive(true);
		
		FireworkHeadstartFx.Play();
	}

	void Awake()
	{
		// Built in Awake so both lookups exist before any Show call from another object's Start.
		projectileLoc = new Dictionary<ProjectileType, string>();
		
		projectileLoc[ProjectileType.acide] = "SECONDARY_PROJECTILE_1_1";
		projectileLoc[ProjectileType.azote] = "SECONDARY_PROJECTILE_4_1";
		projectileLoc[ProjectileType.bomba] = "SECONDARY_PROJECTILE_5_1";
		projectileLoc[ProjectileType.pigeon] = "SECONDARY_PROJECTILE_2_1";
			
		projectileModel = new Dictionary<ProjectileType, GameObject>();
		
		projectileModel[ProjectileType.acide] = acide;
		projectileModel[ProjectileType.azote] = azote;
		projectileModel[ProjectileType.bomba] = bomba;
		projectileModel[ProjectileType.pigeon] = pigeon;
		
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
