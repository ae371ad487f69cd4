/*
 * Runs a timed offer to spend batteries to continue. Show starts a countdown, and the player can
 * accept by click or pad button, decline, or let the timer run out. Hide then reports the outcome
 * through screenClosed before destroying the menu. When batteries are short, accepting pauses the
 * game and opens a purchase popup, and a completed purchase re-runs the same acceptance check.
 */
using UnityEngine;

public class SaveMeScreen : IgnoreTimeScale
{
	public UIPanel saveMePanel;

	public int batteriesNeeded;
	public UILabel batteriesLabel;
	public UIFilledSprite timeLeftBar;
	public float timeToAccept;

	public GameObject CloseButton;
	
	private float timeLeft;

	// notify level component to unpause everything
	public delegate void ScreenClosed(bool saved);
	public ScreenClosed screenClosed;

	private bool shown;

	private bool pausedForShopping;
	/// <summary>
	/// Pad presses only count after both pad buttons have been released, so one held press cannot
	/// fire twice.
	/// </summary>
	private bool canSwitchPad;

	public void SetCanSwitchPad(bool b)
	{
		canSwitchPad = b;
	}

	void Start()
	{
		if(CloseButton != null)
		{
			CloseButton.SetActive(false);
		}
	}

	public void Show()
	{
		pausedForShopping = false;
		saveMePanel.gameObject.SetActive(true);
		batteriesLabel.text = batteriesNeeded.ToString() + "x";
		timeLeft = timeToAccept;
		timeLeftBar.fillAmount = 1;
		shown = true;
		Managers.GameHUD().hudBattery.highlightComp.BigHighlight();
	}

	protected void Hide(bool saved)
	{
		shown = false;
		saveMePanel.gameObject.SetActive(false);

		if (screenClosed != null)
			screenClosed(saved);

		Managers.DestroySaveMeMenu();
	}

	protected void PopupPurchaseCompleted()
	{
		TrackingManager.SendEvent("SHOP_BUY_AFTER_POPUP");
		SavedClicked();
	}

	public void SavedClicked()
	{
		ExitPopup();

		int batteryCount = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.BATTERY_COUNT, true);

		if(batteryCount >= batteriesNeeded)
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.LAST_CHANCE_USED);
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.BATTERY_COUNT, -batteriesNeeded); 
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.TAZER_BATTERY_USED, batteriesNeeded);
			Managers.GameWatches.SaveWatches();
			Hide(true);
		}
		else
		{
			// Only the shortfall is requested: for example, 3 needed with 1 owned asks for a
			// product covering 2.
			string product = Managers.TAM.DetermineBatteryProduct(batteriesNeeded - batteryCount);
			pausedForShopping = true;
			Time.timeScale = 0;
			// A completed purchase calls SavedClicked again, which re-reads the battery count
			// before deducting.
			Managers.TAM.purchaseComplete += this.PopupPurchaseCompleted;
			Managers.TAM.purchaseCanceled += this.ExitPopup;
			Managers.TAM.purchaseFailed += this.ExitPopup;
			Managers.TAM.PopupProductPurchase(product);
		}
	}

	private void ExitPopup()
	{
		pausedForShopping = false;
		Time.timeScale = 1;
		// Assigning null drops every handler on these events, not only the ones added here.
		Managers.TAM.purchaseComplete = null;
		Managers.TAM.purchaseCanceled = null;
		Managers.TAM.purchaseFailed = null;
	}

	public  void UnpauseShopping()
	{
		ExitPopup();
	}
	
	public void DismissClicked()
	{
		Hide(false); 
	}

	void Update()
	{
		// While the purchase popup is open, the countdown and pad input are frozen.
		if(pausedForShopping)
		{
			return;
		}

		if(!canSwitchPad && (!Input.GetKey("joystick button 14") && !Input.GetKey("joystick button 13")))
		{
			canSwitchPad = true;
		}
		if(canSwitchPad)
		{
			if(Managers.Controls.padControlStatus && !Managers.Controls.padPopUpControls)
			{
				if(Input.GetKey("joystick button 14")) // Select "Y" pad ?
				{
					canSwitchPad = false;
					SavedClicked();
				}
				else if(Input.GetKey("joystick button 13"))
				{
					canSwitchPad = false;
					DismissClicked();
				}
			}
		}

		if (timeLeft > 0)
		{
			// The delta comes from the NGUI real-time helper, so the countdown keeps running while
			// Time.timeScale is changed.
			float deltaTime = UpdateRealTimeDelta();
			timeLeft -= deltaTime;
			timeLeftBar.fillAmount = timeLeft / timeToAccept;

			// The close button appears once half the time has passed: with timeToAccept 4 it shows
			// at 2 seconds, when the bar is half full.
			if (timeLeft <= timeToAccept/2 && CloseButton != null && !CloseButton.activeSelf)
			{
				CloseButton.SetActive(true);
			}
		}
		else if (timeLeft <= 0 && shown)
		{
			DismissClicked();
		}
	}
}
