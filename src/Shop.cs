/*
 * Runs the shop screen. Start builds a fixed pool of item cells sized to the largest category, and
 * each category change enables and configures only as many cells as the current category has
 * products. Every frame, Update picks up category changes from the wheel, keeps the candy label in
 * step with the CURRENT_CANDIES watch and, while pad control is on, drives UpdatePad. UpdatePad
 * moves the pad focus between three zones: the category wheel, the buyable cells and the
 * free-candies button. Close unsubscribes from Managers.TAM and returns control through shopClosed
 * or the main menu HUD.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop : MonoBehaviour
{

	/// <summary>
	/// The three pad focus zones walked by UpdatePad: wheel, item cells, free-candies button.
	/// </summary>
	private enum PadPanel
	{
		FIRST = 0,
		SECOND = 1,
		THIRD = 2}

	;

	public delegate void ShopClosed ();
	
	public GameObject tableViewPanel;
		
	private Dictionary<string, Dictionary<string, List<Dictionary<string, string>>>> pricesDict = null;
		
	private UIGrid tableView;
	
	private ShopWheel wheel;
	
	private string currentCat = string.Empty;
	
	public string startCategory = "SHOP_CAT_1";
	
	public UILabel candiesLabel;

	/// <summary>
	/// Cached candy count; Update rewrites the label only when the watch value differs from it.
	/// </summary>
	private int currentDisplayedCandiesCount;

	public UITexture dragTexture;

	/// <summary>
	/// Until Start has run, ScrollToCategory only records startCategory, and Start scrolls the
	/// wheel to it.
	/// </summary>
	private bool started = false;
	/// <summary>
	/// Set on a category change so that the following frame calls ResetPosition on the draggable
	/// panel a second time.
	/// </summary>
	private bool updateCells = false;

	/// <summary>
	/// When null, Close enables the main menu HUD instead.
	/// </summary>
	public ShopClosed shopClosed;


	/// <summary>
	/// Cells the pad cursor can visit in the SECOND panel, rebuilt each time that panel is entered.
	/// </summary>
	private List<GameObject> padButtonsList = new List<GameObject> ();
	public GameObject padWheelPosition;
	public GameObject padFreeCandiesPosition;

	/// <summary>
	/// Edge latch: it becomes true only once all six pad buttons read zero, and every panel action
	/// clears it, so a held button acts once.
	/// </summary>
	private bool canSwitchPad = false;
	private bool isPadDown = false;

	private int padCurrentCursorIndex = 0;

	/// <summary>
	/// Public flag; the next UpdatePad resets all input axes once and clears it.
	/// </summary>
	public bool wasAdShown = false;
	//indicates the current panel of the shop
	private PadPanel currentPanel = PadPanel.FIRST;

	public GameObject padCursor;
	
	/// <summary>
	/// The cell pool must exist and the wheel must be found before ChangeCategory, because Refresh
	/// walks the grid's children and calls wheel.RefreshPromos.
	/// </summary>
	void Start () {
		Debug.Log ("SHOP : Start");
		started = true;
		tableView = GetComponentInChildren<UIGrid> ();
		CreateTableViewCells ();
		wheel = GetComponentInChildren<ShopWheel> ();

		ChangeCategory (startCategory);
		wheel.ScrollToCategory (startCategory);

	
		// Subscriptions are removed in Close, which also destroys the shop; a reopened shop is a
		// new one, whose Start adds them again.
		Managers.TAM.purchaseComplete += OnPurchaseComplete;
		Managers.TAM.valuesRefreshed += Refresh;


		TorlevikStore.Instance.CheckPrice ();
	}

	public void OnPurchaseComplete ()
	{
		Debug.Log ("SHOP : Purchase complete");
		Managers.Sound.PlaySound (Managers.Sound.purchaseComplete);

		RefreshCells ();
	}

	/// <summary>
	/// Reconfigures the first N grid children, N being the product count of the current category;
	/// the pool built from MaxItemsInOneCategory keeps N within childCount.
	/// </summary>
	private void RefreshCells ()
	{
		Debug.Log ("SHOP : Refreshing Cells");
		List<GameObject> cells = new List<GameObject> ();
		for (int i=0; i<Managers.TAM.ProductsForCategory(currentCat).Count; i++) {
			cells.Add (tableView.transform.GetChild (i).gameObject);
		}

		cells.ForEach (cell => {
			cell.GetComponent<ShopCell> ().Configure ();	
		});
	}

	/// <summary>
	/// Children are gathered into a list first, then destroyed.
	/// </summary>
	private void CleanTable ()
	{
		List<GameObject> cells = new List<GameObject> ();
		for (int i=0; i<tableView.transform.childCount; i++) {
			cells.Add (tableView.transform.GetChild (i).gameObject);
		}
		cells.ForEach (cell => Destroy (cell));
	}

	private void ResetUpgrades ()
	{
		Managers.TAM.setDefaultValues ();
		PopulateTableView();
	}
	
	/// <summary>
	/// Destroys every cell and clones one per product from a freshly loaded template, which is
	/// destroyed at the end.
	/// </summary>
	private void PopulateTableViewOld () {
		CleanTable ();
		GameObject cell = (GameObject)Instantiate (Resources.Load("menu/Shop/ShopSticker"), new Vector3(0,0,0), Quaternion.identity);
		string[] itemNames = (string[])Managers.TAM.ProductsForCategory (currentCat).ToArray (typeof(string));
		for (int i = 0; i < itemNames.Length; i++) {
			GameObject newCell = (GameObject)Instantiate (cell);
			newCell.transform.parent = tableView.transform;
			newCell.transform.localScale = new Vector3 (1, 1, 1);
			newCell.transform.localPosition = new Vector3(0f, newCell.transform.localPosition.y, 0f);
			newCell.name = "ShopSticker";
			newCell.GetComponent<ShopCell> ().Configure (itemNames [i]);
			newCell.GetComponent<ShopCell> ().SetFlipX (i % 2 == 0);
			newCell.GetComponent<ShopCell> ().SetFlipY (i % 3 == 0);
			
			newCell.transform.FindChild ("Background").GetComponent<UIStretch> ().widgetContainer = dragTexture;
		}
		Destroy (cell);
	}
	/// <summary>
	/// Loads the template once, clones it MaxItemsInOneCategory times under the grid with x and z
	/// zeroed, then destroys the template; a result of zero gives an empty grid.
	/// </summary>
	private void CreateTableViewCells ()
	{
		int maxItemInOne = Managers.TAM.MaxItemsInOneCategory ();
		GameObject cell = (GameObject)Instantiate (Resources.Load("menu/Shop/ShopSticker"), new Vector3(0,0,0), Quaternion.identity);
		for (int i = 0; i < maxItemInOne; i++) {
			GameObject newCell = (GameObject)Instantiate (cell);
			newCell.transform.parent = tableView.transform;
			newCell.transform.localScale = new Vector3 (1, 1, 1);
			newCell.transform.localPosition = new Vector3(0f, newCell.transform.localPosition.y, 0f);
			newCell.name = "ShopSticker";
		}
		Destroy (cell);
	}
	
	/// <summary>
	/// Cells past the product count are hidden; e.g. 3 products and 5 cells leave cells 0 to 2
	/// configured and cells 3 and 4 inactive.
	/// </summary>
	private void PopulateTableView () {
		
		object[] itemNames = Managers.TAM.ProductsForCategory (currentCat).ToArray ();
		for (int j=0; j<tableView.transform.childCount; j++) {
			GameObject cell = tableView.transform.GetChild (j).gameObject;
			cell.SetActive (j < itemNames.Length);
			if (cell.activeSelf) {
				cell.GetComponent<ShopCell> ().Configure (itemNames [j].ToString ());
				// Flip pattern: j=0 flips both axes, j=1 neither, j=2 X only, j=3 Y only, j=6 both
				// again.
				cell.GetComponent<ShopCell> ().SetFlipX (j % 2 == 0);
				cell.GetComponent<ShopCell> ().SetFlipY (j % 3 == 0);
				
				cell.transform.GetComponent<ShopCell> ().backgroundSprite.GetComponent<UIStretch> ().widgetContainer = dragTexture;
			}
		}

	}

	/// <summary>
	/// Called by ChangeCategory and, after Start subscribes it, on every valuesRefreshed event.
	/// </summary>
	public void Refresh()
	{
		RefreshCandies ();
		PopulateTableView ();
		wheel.RefreshPromos ();
	}


	private void UpdatePad()
	{
		if (wasAdShown) {

			Input.ResetInputAxes();
			wasAdShown=false;
		}
			if (!canSwitchPad
			    && Input.GetAxis ("joystick button 4") == 0
			    && Input.GetAxis ("joystick button 6") == 0
			    && Input.GetAxis ("joystick button 5") == 0
			    && Input.GetAxis ("joystick button 7") == 0
			    && Input.GetAxis ("joystick button 14") == 0
			    && Input.GetAxis ("joystick button 13") == 0)
			{
				canSwitchPad = true;
			}

		// While a popup owns the pad, the latch stays cleared, so every button has to be released
		// after the popup closes before the shop acts again.
		if (Managers.Controls.padPopUpControls) {
			canSwitchPad = false;
			return;
		}
		if (Input.GetKey ("joystick button 13") && canSwitchPad) {
			canSwitchPad = false;
			Close();
			return;
		} 
		switch (currentPanel) {

			//Fisrt panel is the wheel
		case PadPanel.FIRST:
			//Detect the end of the joytstick ctrl on the wheel
			if (!Input.GetKey ("joystick button 4") && !Input.GetKey ("joystick button 6") && isPadDown) {
				// The assignment inside the call clears isPadDown and passes false, ending the
				// press that began when a drag started.
				wheel.OnPress(isPadDown = false);
			}
			//If B button, we got to second panel
			if (Input.GetKey ("joystick button 5") && canSwitchPad) {
				canSwitchPad = false;
				currentPanel = PadPanel.SECOND;
				padCurrentCursorIndex = 0;
				padButtonsList.Clear ();

				// Only cells whose buy button or promo code panel is active become cursor stops.
				for (int i=0; i<Managers.TAM.ProductsForCategory(currentCat).Count; i++) {
					if (tableView.transform.GetChild (i).gameObject.GetComponentInChildren<ShopCell> ().button.gameObject.activeInHierarchy ||
						tableView.transform.GetChild (i).gameObject.GetComponentInChildren<ShopCell> ().promoCodePanel.gameObject.activeInHierarchy) {
						padButtonsList.Add (tableView.transform.GetChild (i).gameObject);
					}
						
				}

				if (padButtonsList.Count == 0) //if the current shop cat has no product, got straight to 3rd panel
				{
					currentPanel = PadPanel.THIRD;
				}
				break;
			}
			//If A button, we got to third panel
			if (Input.GetKey ("joystick button 7") && canSwitchPad) {
				canSwitchPad = false;
				currentPanel = PadPanel.THIRD;
				padCurrentCursorIndex = 0;
				padButtonsList.Clear ();
				break;
			}
			 // Wheel dragging ignores the latch, so holding 4 or 6 drags by 10 units every frame;
			 // the first frame of a hold also sends OnPress(true).
			 if (Input.GetKey ("joystick button 4")) {
				wheel.OnDrag (new Vector2 (0, -10));
				if (!isPadDown)
					wheel.OnPress (isPadDown = true);
			} else if (Input.GetKey ("joystick button 6")) {
				wheel.OnDrag (new Vector2 (0, 10));
				if (!isPadDown)
					wheel.OnPress (isPadDown = true);
			} 
			if(padCursor!= null)
				padCursor.gameObject.transform.position = padWheelPosition.gameObject.transform.position;
			break;

			//Second is the store items
		case PadPanel.SECOND:
			// Here every action waits for the latch, so up and down move the cursor one step per
			// press.
			if(!canSwitchPad)
				break;
			//If button A we buy
			if (Input.GetKey ("joystick button 14")) {
				canSwitchPad = false;
				// After a buy attempt the focus goes back to the wheel.
				if (padButtonsList [padCurrentCursorIndex].GetComponentInChildren<SeltaVioShopButton> () != null) {
					padButtonsList [padCurrentCursorIndex].GetComponentInChildren<SeltaVioShopButton> ().ClickButton (true);
				
				}
				currentPanel = PadPanel.FIRST;
				padCurrentCursorIndex = 0;
				padButtonsList.Clear ();
				break;
			}
			//If button X, we got to the wheel
			if (Input.GetKey ("joystick button 7")) {
				canSwitchPad = false;
				currentPanel = PadPanel.FIRST;
				tableViewPanel.GetComponent<UIDraggablePanel> ().Scroll (0.4f);
				padCurrentCursorIndex = 0;
				padButtonsList.Clear ();
				break;
			}
			//If button B, we got to the candies
			if (Input.GetKey ("joystick button 5")) {
				canSwitchPad = false;
				currentPanel = PadPanel.THIRD;
				tableViewPanel.GetComponent<UIDraggablePanel> ().Scroll (0.4f);
				padCurrentCursorIndex = 0;
				padButtonsList.Clear ();
				break;
			}
			//If button down, we go ../ up the list
			if (Input.GetKey ("joystick button 6")) {
				canSwitchPad = false;
				// The index is clamped at both ends; with 3 stops, pressing down at index 2 keeps
				// it at 2 but still scrolls the panel.
				padCurrentCursorIndex ++;
				if(padCurrentCursorIndex >=padButtonsList.Count)
					padCurrentCursorIndex = padButtonsList.Count -1;
				tableViewPanel.GetComponent<UIDraggablePanel> ().Scroll (-0.1f);
			//If button up, we go ../ down the list
			} else if (Input.GetKey ("joystick button 4")) {
				canSwitchPad = false;
				padCurrentCursorIndex --;
				if(padCurrentCursorIndex <0)
					padCurrentCursorIndex  =0;
				tableViewPanel.GetComponent<UIDraggablePanel> ().Scroll (0.1f);
			} 
			// padButtonsList is non-empty here, because entering SECOND with no stops redirects to
			// another panel and a category change resets the focus to FIRST.
			if(padCursor!= null)
				padCursor.gameObject.transform.position = padButtonsList[padCurrentCursorIndex].GetComponentInChildren<PadAnchor>().gameObject.transform.position;


			break;

			//Third panel is the free candies button
		case PadPanel.THIRD:
			if(!canSwitchPad)
				break;
			//If A button, we click
			if (Input.GetKey ("joystick button 14")) {
				canSwitchPad = false;
				if (padFreeCandiesPosition.GetComponentInChildren<SeltaVioButton> () != null) {
					padFreeCandiesPosition.GetComponentInChildren<SeltaVioButton> ().ClickButton (true);
					
				}
				break;
			}
			//If button B, we got to first panel
			if (Input.GetKey ("joystick button 5")) {
				canSwitchPad = false;
				currentPanel = PadPanel.FIRST;
				padCurrentCursorIndex = 0;
				padButtonsList.Clear ();
				break;
			}
			//If button X, we got to the store (2nd panel)
			if (Input.GetKey ("joystick button 7")) {
				canSwitchPad = false;
				currentPanel = PadPanel.SECOND;
				padCurrentCursorIndex = 0;
				padButtonsList.Clear ();
				for (int i=0; i<Managers.TAM.ProductsForCategory(currentCat).Count; i++) {
					if (tableView.transform.GetChild (i).gameObject.GetComponentInChildren<ShopCell> ().button.gameObject.activeInHierarchy ||
						tableView.transform.GetChild (i).gameObject.GetComponentInChildren<ShopCell> ().promoCodePanel.gameObject.activeInHierarchy) {
						padButtonsList.Add (tableView.transform.GetChild (i).gameObject);
					}
						
				}
				if (padButtonsList.Count == 0) //if the current shop cat has no product, got back straight to 1st panel
				{
					currentPanel = PadPanel.FIRST;
				}
				
					break;
			}	
			if(padCursor!= null)
				padCursor.gameObject.transform.position = padFreeCandiesPosition.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
			break;

		default:
			break;
		}	

	}
	
	/// <summary>
	/// The candy watch is polled every frame, the pad cursor is shown only while pad control is on,
	/// and UpdatePad runs only with pad control on and a cursor set.
	/// </summary>
	void Update ()
	{
		if(updateCells)
		{
			updateCells = false;
			tableView.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		}
		if (wheel.categoryChanged) {
			// padButtonsList holds cells of the old category, so the pad focus is reset to the
			// wheel.
			if(Managers.Controls.padControlStatus && padCursor!=null)
			{
				currentPanel = PadPanel.FIRST;
				padButtonsList.Clear();
				padCurrentCursorIndex = 0;
			}
			wheel.categoryChanged = false;
			ChangeCategory (wheel.category);
			tableView.transform.parent.GetComponent<UIDraggablePanel> ().ResetPosition ();
			updateCells = true;
	
		}
		
		tableView.Reposition ();

		if (currentDisplayedCandiesCount != (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true)) {
			currentDisplayedCandiesCount = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true);
			RefreshCandies();
		}

		if (padCursor != null && padCursor.gameObject.activeInHierarchy && !Managers.Controls.padControlStatus) {
				padCursor.SetActive (false);
		} else if (padCursor != null && !padCursor.gameObject.activeInHierarchy && Managers.Controls.padControlStatus) {
				padCursor.SetActive (true);
		}
		
		if(Managers.Controls.padControlStatus && padCursor!=null)
		UpdatePad ();
	}

	/// <summary>
	/// Refresh needs currentCat set first, because it populates cells from that category.
	/// </summary>
	private void ChangeCategory (string categoryName)
	{
		currentCat = categoryName;
		Refresh();
	}
	
	public void ScrollToCategory (string catName)
	{
		startCategory = catName;
		if (!started)
			return;
			
		wheel.ScrollToCategory (catName);
	}
	
	private void RefreshCandies ()
	{
		// Shows the cached count, not a fresh read of the watch.
		candiesLabel.text = string.Format ("{0}", currentDisplayedCandiesCount);
	}
	
	/// <summary>
	/// Deactivates the shop before unsubscribing, notifies its owner or the main menu, then shows
	/// the close-shop ad placement and asks Managers to close the shop.
	/// </summary>
	private void Close () {
		gameObject.SetActive (false);
		
		Managers.TAM.purchaseComplete -= OnPurchaseComplete;
		Managers.TAM.valuesRefreshed -= Refresh;

		if (shopClosed != null){
			shopClosed ();
		}
		else{
			Managers.MainMenuHUD().Enable();
		}

		Managers.AdManager.ShowCloseShopPlacement ();
		Managers.CloseShop();
	}
	
	/// <summary>
	/// Tracks the launch and shows the open-shop ad placement before activating the shop.
	/// </summary>
	public void Show () {
		TrackingManager.SendEvent("SHOP_LAUNCH");
		Managers.AdManager.ShowOpenShopPlacement ();
		
		gameObject.SetActive (true);
	}
	
	public void WatchVideoConfirmed() {
		Managers.AdManager.FreeCandies();
	}

	public void FreeCandies() {
		WatchVideoConfirmed();
	}
	
	public void Restore() {
		Managers.TAM.RestoreTransactions();
	}
}
