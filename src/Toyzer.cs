/*
 * Handles what happens when a player is caught. Toyzer spends free tazer charges first, tazing the
 * catcher and nearby characters at once. After that it opens the save-me menu with a battery cost,
 * and through ScreenClosed either tazes them or loses the level. TapControls is a separate
 * countdown that taps shorten; it ends on its own or when the save-me menu is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapControls
{
	private bool activated;
	private bool hitByCoon;

	public int tapNumber;
	public float tapDuration;

	private float tapTime;
	private float tapTimeGain;

	public void Activate(int _tapNumber, float _tapDuration, bool _hitByCoon)
	{
		activated = true;
		hitByCoon = _hitByCoon;
		tapNumber = _tapNumber;
		tapDuration = _tapDuration;
		tapTime = 0;
		// Each tap adds an equal share of the duration: 5 taps over 2 seconds gives 0.4 per tap,
		// and with no taps it still ends after 2 seconds.
		tapTimeGain = tapDuration/tapNumber;
	}

	public void Deactivate()
	{
		if(!hitByCoon)
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.VENTOUSE_REMOVED);
		}

		// Restores the pause button that Coon.BeenHit hides.
		Managers.GameHUD().pauseButton.SetActive(true);
		
		activated = false;
		Managers.Game.EnableControls();
	}
	
	public bool IsActive()
	{
		return activated;
	}

	//Sends in a update
	public void Update(bool tap, float dt)
	{
		if (tap)
		{
			tapTime += tapTimeGain;
			if (hitByCoon)
			{
				Managers.GameWatches.incrementWatch(GameWatches.GameWatch.COON_TAPPED);
				Managers.Sound.PlaySound(Managers.Sound.coonTapped);
			}
			else
			{
				Managers.GameWatches.incrementWatch(GameWatches.GameWatch.VENTOUSE_TAPPED);
				Managers.Sound.PlaySound(Managers.Sound.OnVentouseTapped);
			}
			
			if (tapTime >= tapDuration || Managers.IsSaveMeMenuShown())
			{
				Deactivate();
				// Returns so dt is not added after the meter has already closed.
				return;
			}
		}

		tapTime += dt;
		if (tapTime >= tapDuration || Managers.IsSaveMeMenuShown())
		{
			Deactivate();
		}
	}
}


public class Toyzer : MonoBehaviour
{
	public int freeCharges;
	public List<int> costs;
	
	private int tazerUsedCount;
	private Behavior currentBehavior;
	private bool choosingAction;

	void Start()
	{
		tazerUsedCount = 0;
	}

	// Update is called once per frame
	void Update()
	{
	}

	private int GetBatteriesNeededCount()
	{
		if(costs.Count == 0)
		{
			return 1;
		}
		else
		{
			// Index counts paid uses: with freeCharges 2 and costs [1, 2, 3], the third use costs
			// 1, the fourth 2 and every later one 3; an empty list costs 1.
			int i = tazerUsedCount - freeCharges;
			if(i < costs.Count)
			{
				return costs[i];
			}

			return costs[costs.Count-1];
		}

	}
	
	public void ResetToyzerCount()
	{
		tazerUsedCount = 0;
	}

	public void ChooseAction(Behavior _behavior)
	{
		Managers.ScoreComboManager.PlayerCaught();
		if(tazerUsedCount < freeCharges)
		{
			Managers.Game.WaitForFinish(false);
			tazerUsedCount ++;
			_behavior.ForceAction(new TazedAction(_behavior, 0.5f));

			foreach(Behavior b in Managers.Game.currentLevelComponent.GetCharactersAround(Managers.Controls.transform.position, _behavior))
			{
				b.ForceAction(new TazedAction(b, 0.5f));
			}
		}
		else if(!choosingAction)
		{
			choosingAction = true;
			currentBehavior = _behavior;
			Managers.Controls.Catch();
			Managers.SaveMeMenu().batteriesNeeded = GetBatteriesNeededCount();
			// ScreenClosed receives whether the player paid.
			Managers.SaveMeMenu().screenClosed += ScreenClosed;
			Managers.SaveMeMenu().Show();
		}
	}

	public void CleanUpAfterScreenClosed()
	{
		choosingAction = false;
		Managers.Game.WaitForFinish(false);
		Managers.Controls.StopCameraEffect();
	}

	private void ScreenClosed(bool saved)
	{
		CleanUpAfterScreenClosed();

		if(saved)
		{
			tazerUsedCount ++;
			currentBehavior.ForceAction(new TazedAction(currentBehavior, 0.5f));

			foreach(Behavior b in Managers.Game.currentLevelComponent.GetCharactersAround(Managers.Controls.transform.position, currentBehavior))
			{
				b.StopAction();
				b.ForceAction(new TazedAction(b, 0.5f));
			}
		}
		else if(!saved)
		{		
			// Declining resets the use count, so later catches use free charges again while
			// freeCharges is above zero.
			ResetToyzerCount();
			currentBehavior.StopAction();
			Managers.Game.LevelLost(currentBehavior.catcherType);
			Managers.ContextualPopupManager.RunLost(currentBehavior);
			Managers.Game.currentLevelComponent.PauseCharacters(true);
		}
	}
}
