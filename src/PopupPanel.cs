/*
 * Shows one modal popup at a time, chosen from PopupPanelType, and routes the player's answer back
 * to the caller. Show resets every sub-panel to the plain text-and-confirm layout, stores the
 * caller's confirm and dismiss delegates, then fills the title, message, price and shop preview
 * for the chosen type. For some types the text argument is a localization key, and for the two buy
 * types it is a product id passed to Managers.TAM. Confirm and CloseClicked are reached from pad
 * buttons polled in Update or called directly. Both run Hide, which releases the pad lock taken in
 * Show and asks Managers to destroy the popup, and then invoke the matching delegate.
 */
using UnityEngine;

public class PopupPanel: MonoBehaviour
	{
		public enum PopupPanelType
		{
			POPUP_REPLAY,
			POPUP_SKIP_MISSION,
			POPUP_BUY_ITEM,
			POPUP_BUY_CANDIES,
			POPUP_WATCH_VIDEO,
			POPUP_FREE_CANDIES_WATCH_VIDEO,
			POPUP_FREE_CANDIES_REWARD_VIDEO,
			POPUP_ERROR,
			POPUP_MAINMENU,
			POPUP_RESETGAME,
			POPUP_QUITGAME,
			POPUP_XPERIA_REWARD
		};
		/// <summary>
		/// Root of the visible popup; Show activates it each time before configuring the inner
		/// panels.
		/// </summary>
		public UIPanel child;
	
		public UIPanel titlePanel;
		public UIPanel textPanel;
		public UIPanel missionPanel;
	
		public UIPanel confirmPanel;
		public UIPanel confirmBuyPanel;
	
		
		public UIPanel previewPanel;
		public UIPanel previewTitlePanel;
		public UIPanel previewDescPanel;
	
		/// <summary>
		/// Glow effect behind the shop preview; Show turns it off, and only the two buy types turn
		/// it back on.
		/// </summary>
		public ParticleSystem ObjectGlowFx = null;
	
		public delegate void PopupConfirmedDelegate();
		/// <summary>
		/// Invoked by Confirm after Hide has run.
		/// </summary>
		public PopupConfirmedDelegate confirmedDelegate;
		
		public delegate void PopupDismissedDelegate();
		/// <summary>
		/// Invoked by CloseClicked after Hide; it may be null, and then dismissing only hides.
		/// </summary>
		public PopupDismissedDelegate dismissedDelegate;
		
		/// <summary>
		/// Set at the end of each configured case and cleared by Hide; Confirm ignores every call
		/// while it is false.
		/// </summary>
		private bool isShown = false;
		private bool canSwitchPad = false;
		
		void Start()
		{
			
		}
		
   		void Update()
   		{
			if(!Managers.Controls.padControlStatus) return;
			
			// Pad input stays locked until buttons 14 and 13 are both released. This stops a press
			// still held from the previous screen from confirming or dismissing the popup on its
			// first frame. Show sets the latch back to false, as the panel may be shown again.
			if(canSwitchPad == false)
			{
				if(Input.GetKey("joystick button 14") == false && Input.GetKey("joystick button 13") == false )
				{
					canSwitchPad = true;
				}
			}
			if(canSwitchPad == false) return;
			
			
			// GetKey is true on every frame a button is held, and button 14 wins when both are
			// down; because Hide clears isShown, a held confirm button confirms only once.
			if(Input.GetKey("joystick button 14"))
			{
				Confirm();
			}
			else if(Input.GetKey("joystick button 13"))
			{
				CloseClicked();
			}
			}		
		
		public void Show(PopupPanelType popupType, PopupConfirmedDelegate _confirmedDelegate, PopupDismissedDelegate _dismissedDelegate = null, string text = "")
		{
			// Takes the pad lock that Hide releases; resetting canSwitchPad makes Update wait
			// until both pad buttons are released before acting on this popup.
			Managers.Controls.padPopUpControls = true;
			canSwitchPad = false;
			
			// Clearing before += makes each field hold only this caller's handler. += on a null
			// field just stores the argument, so passing null leaves the field null.
			confirmedDelegate = null;
			dismissedDelegate = null;
		
		// Child 0 of previewPanel is the holder that the buy cases parent their preview under, and
		// a preview left there by an earlier Show is destroyed. Destroy takes effect at the end of
		// the frame, so the old object is still counted until then.
		if(this.previewPanel.transform.GetChild(0).GetChildCount() > 0)
		{
			GameObject.Destroy(this.previewPanel.transform.GetChild(0).GetChild(0).gameObject);
		}	
			confirmedDelegate += _confirmedDelegate;
			dismissedDelegate += _dismissedDelegate;
			
			//---- Hide
			child.gameObject.SetActive(true);
			
			// Default layout: message text and the plain confirm button, with the mission text,
			// buy button, preview and glow hidden. Every case starts from this, so a layout set
			// for an earlier popup type does not carry over.
			textPanel.gameObject.SetActive(true);
			missionPanel.gameObject.SetActive(false);
			
			confirmPanel.gameObject.SetActive(true);
			confirmBuyPanel.gameObject.SetActive(false);
			
			previewPanel.gameObject.SetActive(false);
			previewTitlePanel.gameObject.SetActive(false);
			previewDescPanel.gameObject.SetActive(false);
			
			ObjectGlowFx.gameObject.SetActive (false);
			
						// The plain confirm button gets the CONFIRM_KEY label on every Show; no
						// case changes it.
						SeltaVioButton confirmButton = confirmPanel.GetComponentInChildren<SeltaVioButton>();
						confirmButton.txt = "CONFIRM_KEY";
			//---- Setup
			switch(popupType)
			{
			//==================
				case PopupPanelType.POPUP_REPLAY:
            // Each simple case sets a title key and a message key and calls Localize after each
            // assignment to apply it.
            titlePanel.GetComponentInChildren<UILocalize>().key = "REPLAY_POPUP_TITLE";
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "REPLAY_POPUP_MESSAGE";
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
				case PopupPanelType.POPUP_MAINMENU:
            titlePanel.GetComponentInChildren<UILocalize>().key = "TO_YOUR_ROOM";
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "REPLAY_POPUP_MESSAGE";
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
				case PopupPanelType.POPUP_QUITGAME:
            titlePanel.GetComponentInChildren<UILocalize>().key = "RATE_TITLE";
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "EXIT_GAME";
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
				case PopupPanelType.POPUP_RESETGAME:
            titlePanel.GetComponentInChildren<UILocalize>().key = "RESET_GAME";
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "RESET_GAME_DESCRIPTION";
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
				case PopupPanelType.POPUP_XPERIA_REWARD:
            titlePanel.GetComponentInChildren<UILocalize>().key = "RATE_TITLE";
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "SONY_DISCLAIMER";
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
			case PopupPanelType.POPUP_SKIP_MISSION:
            // Here text is the localization key of the mission description shown in the mission
            // panel. The message gets a one-element Args array holding the skip cost as text, so a
            // cost of 5 becomes "5".
            missionPanel.gameObject.SetActive(true);
			
			titlePanel.GetComponentInChildren<UILocalize>().key = "SKIP_MISSION_POPUP_TITLE";
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "SKIP_MISSION_POPUP_MESSAGE";
			string[] args = new string[]{Managers.MissionManager.skipCost.ToString()};
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Args = args;
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();
			
			missionPanel.GetComponentInChildren<UILocalize>().key = text;
			missionPanel.GetComponentInChildren<UILocalize>().Localize();

			isShown = true;
			break;
			//==================
			case PopupPanelType.POPUP_BUY_ITEM:
            // For purchases, text is a product id that drives the price, promo styling, title,
            // description and preview through Managers.TAM. The buy button replaces the plain
            // confirm button, and its icon is shown here but hidden for candies.
            confirmPanel.gameObject.SetActive(false);
			confirmBuyPanel.gameObject.SetActive(true);
			
			previewPanel.gameObject.SetActive(true);
			previewTitlePanel.gameObject.SetActive(true);
			previewDescPanel.gameObject.SetActive(true);
				ObjectGlowFx.gameObject.SetActive (true);
			
			SeltaVioShopButton confirmBuyButton = confirmBuyPanel.GetComponentInChildren<SeltaVioShopButton>();
				
			confirmBuyButton.GetComponentInChildren<UILabel>().text = Managers.TAM.PriceTextForProduct(text);
			confirmBuyButton.icon.gameObject.SetActive(true);
				
				//set color
				if(Managers.TAM.ProductUnderPromo(text)) 
				{
						confirmBuyButton.color = SGButtonColor.Yellow;
						confirmBuyButton.oldPriceString = Managers.TAM.OldPriceTextForProduct(text);
						confirmBuyButton.Refresh();
				}
				
			// Ids that start with pack_battery_ use their own title and message keys, and any
			// other id uses the generic buy keys.
			if(text.StartsWith("pack_battery_"))
			{
				titlePanel.GetComponentInChildren<UILocalize>().key = "BUY_ITEM_BATTERY_POPUP_TITLE";
			}
			else
			{
				titlePanel.GetComponentInChildren<UILocalize>().key = "BUY_ITEM_POPUP_TITLE";
			}
			
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			if(text.StartsWith("pack_battery_"))
			{
				textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "BUY_ITEM_BATTERY_POPUP_MESSAGE";
			}
			else
			{
				textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "BUY_ITEM_POPUP_MESSAGE";
			}
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();
			
			previewTitlePanel.GetComponentInChildren<UILocalize>().key = Managers.TAM.TitleForProduct(text);
			previewTitlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			previewDescPanel.GetComponentInChildren<UILocalizeWithFormat>().key = Managers.TAM.DescForProduct(text);
			// The description's single format argument is the product's watch increment, turned
			// into text.
			string[] previewDescArgs = new string[]{string.Format("{0}", Managers.TAM.WatchIncrementForProduct(text))};
			previewDescPanel.GetComponentInChildren<UILocalizeWithFormat>().Args = previewDescArgs;
			previewDescPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();
			
			// The preview is looked up by the full product id; when none is found, Show returns
			// here with the buy layout already in place.
			GameObject preview = ResourcesLoader.GetShopPreview( Managers.TAM.FullProductId(text) );
			if(preview == null) return;
			
			// Setting parent keeps the world position and changes localPosition, so the prefab's
			// local position is saved and restored relative to the holder. Each scale axis is
			// divided by 160, so a local scale of (320, 320, 320) becomes (2, 2, 2).
			Vector3 itmTmp = preview.transform.localPosition;
			preview.transform.parent = previewPanel.transform.GetChild(0);
			preview.transform.localPosition = itmTmp;
			preview.transform.localScale = new Vector3(preview.transform.localScale.x / 160.0f, 
				preview.transform.localScale.y / 160.0f, preview.transform.localScale.z / 160.0f);
			preview.SetActive(true);
			
			isShown = true;
			break;
			//==================
			case PopupPanelType.POPUP_BUY_CANDIES:
            confirmPanel.gameObject.SetActive(false);
			confirmBuyPanel.gameObject.SetActive(true);
			
			previewPanel.gameObject.SetActive(true);
			previewTitlePanel.gameObject.SetActive(true);
			previewDescPanel.gameObject.SetActive(true);
			
				ObjectGlowFx.gameObject.SetActive (true);
			
			SeltaVioShopButton confirmBuyButtonCandies = confirmBuyPanel.GetComponentInChildren<SeltaVioShopButton>();
				
			confirmBuyButtonCandies.GetComponentInChildren<UILabel>().text = Managers.TAM.PriceTextForProduct(text);
			// Candy packs show no icon on the buy button.
			confirmBuyButtonCandies.icon.gameObject.SetActive(false);
				
				if(Managers.TAM.ProductUnderPromo(text)) 
				{
						confirmBuyButtonCandies.color = SGButtonColor.Yellow;
						confirmBuyButtonCandies.oldPriceString = Managers.TAM.OldPriceTextForProduct(text);
						confirmBuyButtonCandies.Refresh();
				}
				
				
			previewTitlePanel.GetComponentInChildren<UILocalize>().key = Managers.TAM.TitleForProduct(text);
			previewTitlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			previewDescPanel.GetComponentInChildren<UILocalizeWithFormat>().key = Managers.TAM.DescForProduct(text);
			string[] previewDescArgsCandies = new string[]{string.Format("{0}", Managers.TAM.WatchIncrementForProduct(text))};
			previewDescPanel.GetComponentInChildren<UILocalizeWithFormat>().Args = previewDescArgsCandies;
			previewDescPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();
			
			GameObject candiePreview = ResourcesLoader.GetShopPreview( Managers.TAM.FullProductId(text) );
			if(candiePreview == null) return;
			
			Vector3 candieTmp = candiePreview.transform.localPosition;
			candiePreview.transform.parent = previewPanel.transform.GetChild(0);
			candiePreview.transform.localPosition = candieTmp;
			candiePreview.transform.localScale =  new Vector3(candiePreview.transform.localScale.x / 160.0f, 
				candiePreview.transform.localScale.y / 160.0f, candiePreview.transform.localScale.z / 160.0f);
			candiePreview.SetActive(true);
			
			// The candy title and message keys are fixed. The product's localized title is the
			// message's format argument, while the same product title key also fills the preview
			// title.
			string productTitle = Localization.Localize(Managers.TAM.TitleForProduct(text));
				titlePanel.GetComponentInChildren<UILocalize>().key = "BUY_CANDIES_POPUP_TITLE";
			
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
				string[] tempArgs = new string[]{productTitle};
				textPanel.GetComponentInChildren<UILocalizeWithFormat>().Args = tempArgs;
			
				textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "BUY_CANDIES_POPUP_MESSAGE";
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
				case PopupPanelType.POPUP_WATCH_VIDEO:
            titlePanel.GetComponentInChildren<UILocalize>().key = "WATCH_VIDEO_POPUP_TITLE";
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "WATCH_VIDEO_POPUP_MESSAGE";
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
				case PopupPanelType.POPUP_FREE_CANDIES_WATCH_VIDEO:
            titlePanel.GetComponentInChildren<UILocalize>().key = "FREE_CANDIES_WATCH_VIDEO_POPUP_TITLE";	
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "FREE_CANDIES_WATCH_VIDEO_POPUP_MESSAGE";	
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
				case PopupPanelType.POPUP_FREE_CANDIES_REWARD_VIDEO:
            titlePanel.GetComponentInChildren<UILocalize>().key = "FREE_CANDIES_REWARD_VIDEO_POPUP_TITLE";	
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = "FREE_CANDIES_REWARD_VIDEO_POPUP_MESSAGE";	
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================
			case PopupPanelType.POPUP_ERROR:
			titlePanel.GetComponentInChildren<UILocalize>().key = "ERROR";	
			titlePanel.GetComponentInChildren<UILocalize>().Localize();
			
			// For errors, text is the localization key of the message, and the title is always
			// ERROR.
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().key = text;	
			textPanel.GetComponentInChildren<UILocalizeWithFormat>().Localize();

			isShown = true;
			break;
			//==================			
			}
		}
		
		/// <summary>
		/// Releases the pad lock taken by Show and clears isShown before asking Managers to destroy
		/// the popup panel. The stored delegates are left in place, so Confirm and CloseClicked can
		/// still call them afterwards.
		/// </summary>
		void Hide()
		{
			Managers.Controls.padPopUpControls = false;
			isShown = false;
			Managers.DestroyPopupPanel();
		}
		
		void Confirm()
		{
			// The delegate runs after Hide, so the popup is already closed and pad controls are
			// released when the caller's handler executes.
			if(!isShown) return;
			
			Hide();
			
			if(confirmedDelegate != null)
			{
				confirmedDelegate();
			}
		}	
		
		public void CloseClicked()
		{
			// Hides first, then calls the dismiss delegate only if one was supplied.
			Hide();
			
			if(dismissedDelegate != null)
			{
				dismissedDelegate();
			}
		}
	}
