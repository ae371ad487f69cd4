using UnityEngine;

/// <summary>
/// Test-only overlay drawn with immediate-mode GUI. A blank button in the top-left corner toggles a
/// grid of cheat buttons, and an optional FPS readout can be shown.
/// </summary>
public class CheatManager : MonoBehaviour
{

    delegate void CheatMethod();
	
	private bool showHud = true;

	protected bool isActive;
	string textFps = string.Empty;
	private bool showFps;
	/// <summary>
	/// Averaging window in scaled seconds, because it counts down with Time.deltaTime. At timeScale
	/// 10 it closes after 0.05 real seconds.
	/// </summary>
	public float updateInterval = 0.5F;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	// Use this for initialization
	void Start()
	{
		isActive = false;
		showFps = false;
		timeleft = updateInterval;
	}
	void Update()
	{
		timeleft -= Time.deltaTime;
		// deltaTime is already multiplied by timeScale, so this is one over the real frame time.
		// With timeScale 2 and a 0.02 s frame, deltaTime is 0.04 and this adds 2 / 0.04 = 50.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            textFps = System.String.Format("{0:F2} FPS", fps);
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
	}

	/// <summary>
	/// Places button (x, y) on a grid that starts at 25,25 with cells 110 by 30 pixels. Each button
	/// is 100 by 20, which leaves a 10 pixel gap. Column 2, row 3 lands at 245,115.
	/// </summary>
	private void AddCheat(int x, int y, string name, CheatMethod method)
	{
		if (GUI.Button(new Rect(25+110*x, 25+30*y, 100, 20), name))
		{
			Debug.Log("Cheat called : " + name);
			// Runs inside OnGUI, on the GUI event in which the click is reported.
			method();
		}
	}
	void OnGUI()
	{
		string build = "70";

		GUI.Label(new Rect(80,  0, 300, 30), string.Format("Powered by Torlevik, testing version {0}", build));
		
		// Blank 25 by 25 button in the top-left corner. The cheat grid below is drawn only while
		// this is toggled on.
		if (GUI.Button(new Rect(0, 0, 25, 25), string.Empty))
		{
			isActive = !isActive;
			if (isActive)
				Debug.Log("Cheat Mode On");
			else
				Debug.Log("Cheat Mode Off");
		}
		
		if (showFps) 
		{
			GUI.Label(new Rect(15, 0, 100, 30), textFps);
		}
		
		if (isActive)
		{
			AddCheat(0, 0, "Kill all", KillEmAll);
			AddCheat(0, 1, "Destroy items", DestroyItems);
			AddCheat(0, 2, "Loose", Loose);
			AddCheat(0, 3, "Toggle traj", ToggleTrajectory);
			AddCheat(0, 4, "Toggle FPS", ToggleFPS);
			AddCheat(0, 5, "x10", x10);
			AddCheat(0, 6, "x2", x2);
			AddCheat(0, 7, "Toggle move", ToggleEnnemyMove);

			AddCheat(1, 0, "Mission 1", Mission1);
			AddCheat(1, 1, "Mission 2", Mission2);
			AddCheat(1, 2, "Mission 3", Mission3);
			AddCheat(1, 3, "Head Start", HeadStart);
			AddCheat(1, 4, "MgHead Start", MegaHeadStart);

			AddCheat(2, 0, "Reset All", ResetAll);
			AddCheat(2, 1, "Reset Missions", ResetMissions);
			AddCheat(2, 2, "Reset Popups", ResetContextualPopups);
			AddCheat(2, 3, "Toogle Unlock", ToogleUnlock);
			AddCheat(2, 4, "Add Canddies", AddCanddies);
			AddCheat(2, 5, "Add Score", AddScore);

			AddCheat(3, 0, "Chewing", SetChewing);
			AddCheat(3, 1, "Golf", SetGolf);
			AddCheat(3, 2, "Tennis", SetTennis);
			AddCheat(3, 3, "Billard", SetBillard);
			AddCheat(3, 4, "Baseball", SetBaseball);
			AddCheat(3, 5, "Azote", SetAzote);
			AddCheat(3, 6, "Pigeon", SetPigeon);
			AddCheat(3, 7, "Bomba", SetBomba);
			AddCheat(3, 8, "Acide", SetAcide);

			
			AddCheat(4, 0, "Sling 1", SetSling0);
			AddCheat(4, 1, "Sling 2", SetSling1);
			AddCheat(4, 2, "Sling 3", SetSling2);
			AddCheat(4, 3, "Sling 4", SetSling3);
			AddCheat(4, 4, "Sling 5", SetSling4);
			
			AddCheat(5, 0, "Toyzer 1", SetToyzer0);
			AddCheat(5, 1, "Toyzer 2", SetToyzer1);
			AddCheat(5, 2, "Toyzer 3", SetToyzer2);
			AddCheat(5, 3, "Toyzer 4", SetToyzer3);
			AddCheat(5, 4, "Toyzer 5", SetToyzer4);
			
			AddCheat(6, 0, "Popup buy 1", PopupBuy0);
			AddCheat(6, 1, "Toggle Hud", ToogleHud);
			AddCheat(6, 2, "Promo code", EnterPromoCode);
		}
	}

	void KillEmAll()
	{
		// Iterate over a copy so the loop keeps working if Die takes the character out of the
		// level's list.
		var characters = new System.Collections.Generic.List<GameObject>(Managers.Game.currentLevelComponent.characters);
		foreach(GameObject go in characters )
		{
			var behav = go.GetComponent<Behavior>();
			behav.hitDirection = Vector3.zero;
			behav.Die("Head");				

		}
	}
	
	void ToggleEnnemyMove()
	{
		var characters = new System.Collections.Generic.List<GameObject>(Managers.Game.currentLevelComponent.characters);
		foreach(GameObject go in characters )
		{
			var behav = go.GetComponent<Behavior>();
			// A frozen animator goes back to speed 1. Any other speed, including one that is not
			// 1, becomes 0.
			behav.animator.speed = behav.animator.speed == 0?1:0;
		}
	}
	
	void DestroyItems()
	{
		// GetComponentsInChildren skips inactive objects, so only active destructibles are hit.
		var allDestructible = new System.Collections.Generic.List<Destructible>(Managers.Game.currentLevelComponent.GetComponentsInChildren<Destructible>());
		foreach(Destructible item in allDestructible)
		{
			item.BeenHit(new ContactPoint(), Vector3.up, 10000, ProjectileType.prefabChewingBullet);
		}
	}
	
	void Mission1()
	{
		// The mission buttons index currentMissions 0 to 2, so they need at least three current
		// missions.
		Managers.MissionManager.MissionComplete(Managers.MissionManager.currentMissions[0], false);
	}
	void Mission2()
	{
		Managers.MissionManager.MissionComplete(Managers.MissionManager.currentMissions[1], false);
	}
	void Mission3()
	{
		Managers.MissionManager.MissionComplete(Managers.MissionManager.currentMissions[2], false);
	}
	void HeadStart()
	{
		Managers.Game.HeadStartUse(false);
	}
	void MegaHeadStart()
	{
		Managers.Game.HeadStartUse(true);
	}
	void Loose()
	{
		Managers.Game.LevelLost(CatcherType.Dad);
	}

	void ResetAll()
	{
		ResetMissions();
		ResetContextualPopups();
		Managers.GameWatches.Reset();
	}
	
	void ResetMissions()
	{
		Managers.MissionManager.ResetMissionProgress();
		// Shown again after the reset so the reminder lists the missions as they now stand.
		Managers.MissionManager.missionReminder.Show(Managers.MissionManager.currentMissions);
	}

	void ResetContextualPopups()
	{
		Managers.ContextualPopupManager.Reset();
	}

	void SetChewing()
	{
		Managers.Game.SetProjectile(ProjectileType.prefabChewingBullet);
	}
	void SetGolf()
	{
		Managers.Game.SetProjectile(ProjectileType.golf);
	}
	void SetTennis()
	{
		Managers.Game.SetProjectile(ProjectileType.tennis);
	}
	void SetBillard()
	{
		Managers.Game.SetProjectile(ProjectileType.billard);
	}
	void SetBaseball()
	{
		Managers.Game.SetProjectile(ProjectileType.baseball);
	}

	/// <summary>
	/// Unlike the ball types above, these four add a bonus to the inventory instead of setting the
	/// current projectile.
	/// </summary>
	void SetAzote()
	{
		Managers.Game.bonusInventory.AddBonus(ProjectileType.azote);
	}
	void SetPigeon()
	{
		Managers.Game.bonusInventory.AddBonus(ProjectileType.pigeon);
	}
	void SetBomba()
	{
		Managers.Game.bonusInventory.AddBonus(ProjectileType.bomba);
	}
	void SetAcide()
	{
		Managers.Game.bonusInventory.AddBonus(ProjectileType.acide);
	}
	
	void ToggleTrajectory()
	{
		// Writes 0 while the trajectory gadget is equipped and 1 otherwise.
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.EQUIPED_GADGET, Managers.Game.equipedGadget == Gadget.TRAJECTORY?0:1);
	}
	
	void SetSling0()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SLINGSHOT_UPGRADE_LEVEL, 0);
		// Controls are switched off and on again right after the watch changes, so Toggle(true)
		// runs with the new upgrade level. The Toyzer setters below do the same with
		// TAZER_UPGRADE_LEVEL.
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetSling1()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SLINGSHOT_UPGRADE_LEVEL, 1);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetSling2()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SLINGSHOT_UPGRADE_LEVEL, 2);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetSling3()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SLINGSHOT_UPGRADE_LEVEL, 3);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetSling4()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SLINGSHOT_UPGRADE_LEVEL, 4);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	
	void SetToyzer0()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.TAZER_UPGRADE_LEVEL, 0);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetToyzer1()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.TAZER_UPGRADE_LEVEL, 1);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetToyzer2()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.TAZER_UPGRADE_LEVEL, 2);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetToyzer3()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.TAZER_UPGRADE_LEVEL, 3);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	void SetToyzer4()
	{
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.TAZER_UPGRADE_LEVEL, 4);
		Managers.Game.controls.Toggle(false);
		Managers.Game.controls.Toggle(true);
	}
	
	void ToggleFPS()
	{
		showFps = !showFps;
	}

	void PopupBuy0()
	{
		Managers.TAM.PopupProductPurchase("slingshot");
	}

	void x10()
	{
		// No button here sets timeScale back to 1. A higher scale also shortens the FPS averaging
		// window in real time.
		Time.timeScale = 10;
	}
	void x2()
	{
		Time.timeScale = 2;
	}
	
	void ToogleUnlock()
	{
		Managers.Game.fullUnlock = !Managers.Game.fullUnlock;
	}
	
	
	void AddCanddies()
	{
		// Both the spendable total and the last-run count go up by 10000.
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CURRENT_CANDIES, 10000);		
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CANDIES_COLLECTED_IN_LAST_RUN, 10000);		
	}
	
	void AddScore()
	{
		Managers.Game.increaseScore(1000);
	}
	
	void ToogleHud()
	{
		// showHud starts true, so the first press hides the HUD. isShowable is set before Show or
		// Hide is called.
		showHud = !showHud;
		Managers.GameHUD().isShowable = showHud;
		if (showHud)
			Managers.GameHUD().Show();
		else
			Managers.GameHUD().Hide();
	}
	
	void EnterPromoCode()
	{
		// GameObject.Find returns null unless an active ShopScrollView is in the scene, so this
		// only works while one is present.
		GameObject scrollView = GameObject.Find("ShopScrollView");
		PromoCodeButton button = scrollView.GetComponentInChildren<PromoCodeButton>();
		button.OnSubmit("PROMO_CODE_PLACEHOLDER");
	}
}
