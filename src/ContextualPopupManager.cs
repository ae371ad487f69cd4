/*
 * Decides when an upsell popup is offered at the end of a run, and which one. RunFinished counts
 * runs and runs without a new high score, and every runCountToDisplayPopup runs offers the
 * least-shown popup whose condition holds. RunLost stores details of the loss in looseConditions,
 * which the popups' Check methods read. InitContextualPopupManager loads saved display counts and
 * the stored maximum score, so the first comparison starts from saved state. Purchase handlers are
 * attached for each offer and removed when it completes or is canceled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ContextualPopupManager : MonoBehaviour {
    	
	public int runCountToDisplayPopup;
	
	private int runNb = 0;
	[HideInInspector]
	public int runNbWithHighScoreNotIncreasing = 0;
	private int highScore = 0;
	
	public List<ContextualPopup> contextualPopups;
	
	[HideInInspector]
	public LooseConditions looseConditions;
	
	/// <summary>
	/// Sorts by displayCount, lowest first. Counts 2 and 5 return -1, so a popup shown twice comes
	/// before one shown five times.
	/// </summary>
	static int CompareDisplayCount(ContextualPopup popup1, ContextualPopup popup2)
	{
	    if(popup1.displayCount > popup2.displayCount)
		{
			return 1;
		}
		
		if(popup1.displayCount < popup2.displayCount)
		{
			return -1;
		}
		
		return 0;
	}
	
	public void RunFinished()
	{
		
		this.runNb ++;
		
		// Only a strictly lower score counts as a stalled run. With highScore 500, a total of 500
		// resets the counter to 0 and rewrites highScore with the same value.
		if(this.highScore > Managers.Game.totalScore)
		{
			this.runNbWithHighScoreNotIncreasing++;
		}
		else
		{
			this.highScore = Managers.Game.totalScore;
			this.runNbWithHighScoreNotIncreasing = 0;
		}
		
		
		// runCountToDisplayPopup must be above zero, because the modulo throws on 0. With 3, an
		// offer is tried after runs 3, 6, 9 and so on, and none is shown if no popup qualifies.
		if(this.runNb % this.runCountToDisplayPopup == 0)
		{
			this.DisplayContextualPopup();
		}
		
        
		
	}
	
	void PopupPurchaseCompleted()
	{	
	    TrackingManager.SendEvent("SHOP_BUY_AFTER_POPUP");
		Managers.TAM.purchaseComplete -= this.PopupPurchaseCompleted;
		Managers.TAM.purchaseCanceled -= this.PopupPurchaseCanceled;
	}
	
	void PopupPurchaseCanceled()
	{
		// A dismissed offer leaves no handler to track a later, unrelated purchase.
		Managers.TAM.purchaseComplete -= this.PopupPurchaseCompleted;
		Managers.TAM.purchaseCanceled -= this.PopupPurchaseCanceled;
	}
	
	public void DisplayContextualPopup()
	{
		// Sorting first makes the loop below offer the eligible popup shown the fewest times. The
		// break means at most one popup is offered per call. List.Sort is not stable, so popups
		// with equal counts have no fixed order.
		this.contextualPopups.Sort(new Comparison<ContextualPopup>(CompareDisplayCount));
		
		foreach(ContextualPopup contextualPopup in this.contextualPopups)
		{
		    if(contextualPopup.CanBeDisplayed())
			{
				contextualPopup.IncrementDisplay();
				// An earlier offer confirmed but not bought may have left its handlers; one of each is kept.
				Managers.TAM.purchaseComplete -= this.PopupPurchaseCompleted;
				Managers.TAM.purchaseComplete += this.PopupPurchaseCompleted;
				Managers.TAM.purchaseCanceled -= this.PopupPurchaseCanceled;
				Managers.TAM.purchaseCanceled += this.PopupPurchaseCanceled;
				Managers.TAM.PopupProductPurchase(contextualPopup.popupProduct.ToString());
			    break;
			}
		}
	}
	
	/// <summary>
	/// These values stay until the next call, so a run that ends without a loss is checked against
	/// the last recorded loss.
	/// </summary>
	public void RunLost(Behavior ennemyBehavior)
	{
		this.looseConditions.caughtByArmoredEnnemy = ennemyBehavior.IsArmored();
		this.looseConditions.caughtByMotivatedEnnemy = ennemyBehavior.boosted;
		this.looseConditions.caughtBySwat = ennemyBehavior.catcherType == CatcherType.Swat;
		this.looseConditions.ennemyLifePoints = ennemyBehavior.lifePoints;
		this.looseConditions.ennemiesStillAlive = Managers.Game.currentLevelComponent.CharactersStillAlive();
		this.looseConditions.armoredEnnemiesStillAlive = Managers.Game.currentLevelComponent.CharactersStillArmored();
	}
	
	public void InitContextualPopupManager()
	{
		foreach (ContextualPopup contextualPopup in this.contextualPopups) 
		{
		    contextualPopup.Load();
		}
		
		// Seeds highScore from the stored maximum score, so the first run after launch is compared
		// with the best score ever and not with 0.
		this.highScore = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.MAX_SCORE, true);
	}
	
	public void Reset()
	{
	    foreach (ContextualPopup contextualPopup in this.contextualPopups) 
		{
			contextualPopup.Reset();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
