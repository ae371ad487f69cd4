using UnityEngine;
using System;
using System.Collections.Generic;
using P31RestKit;

public class ShopCell : MonoBehaviour {
	public GameObject titleLabel;
	public GameObject descLabel;
	public GameObject rotatablePanel;
	public GameObject upgradesPanel;
	public GameObject levelsPanel;
	private UISprite[] levels;
	public GameObject quantityPanel;
	public UILabel quantityLabel;

	private UILabel timeRemainigLabel;
	private GameObject limitedPromoPanel;
	public GameObject DefaultLimitedPromoPanel;
	public GameObject CandiesLimitedPromoPanel;

	public GameObject promoPanel;
	public UILabel promoLabel;
	public GameObject announcementPanel;
	public UILabel announcementLabel;

	public GameObject buttonPanel;
	public SeltaVioShopButton button;
	public GameObject equipButtonPanel;
	public SeltaVioButton equipButton;

	public GameObject previewPanel;
	private GameObject currentPreviewObject;

	int upgradeSpritesCount=5;
	bool started=false;

	void Start () {
		if (started) return;
		started=true;
		this.currentPreviewObject=previewPanel.transform.FindChild("PreviewObject").gameObject;
		levels = new UISprite [upgradeSpritesCount];
		for(int i=0;i<upgradeSpritesCount;i++) {
			string levelName="Level"+(i+1);
			GameObject level=levelsPanel.transform.FindChild(levelName).gameObject;
			levels[i]=level.GetComponent<UISprite>();
		}

		this.limitedPromoPanel = this.DefaultLimitedPromoPanel;
		this.timeRemainigLabel = this.limitedPromoPanel.transform.FindChild("LimitedLabel").GetComponent<UILabel>();

		this.oldAmountLabel = oldAmountPanel.GetComponentInChildren<UILabel>();
	}

	private void ConfigurePromo() {
		if(Managers.TAM.ProductUnderPromo(pId)) {
			this.promoPanel.SetActive(true);
			this.promoLabel.text = Managers.TAM.PromoForProduct(pId);
		} else {
			this.promoPanel.SetActive(false);
		}
	}

	private void ConfigureAnnouncement() {
		if(Managers.TAM.ProductUnderAnnouncement(pId)) {
			this.announcementPanel.SetActive(true);
			this.announcementLabel.text = Managers.TAM.AnnouncementForProduct(pId);
		} else {
			this.announcementPanel.SetActive(false);
		}
	}
	
	private void ConfigureBackgroundColor()
	{
		this.backgroundSprite.spriteName = Managers.TAM.ProductUnderPromo(pId) || Managers.TAM.ProductUnderAnnouncement(pId) || Managers.TAM.ConsumableUnderPromo(pId) ? "menu_sticker_corner_small_promo" : "menu_sticker_corner_small";
	}
	
	private void ConfigurePrice() {
		if(this.buttonPanel.activeSelf)
		{
			Debug.Log("Set price : "+Managers.TAM.PriceTextForProduct(pId)+" for :"+pId);
			this.button.txt = Managers.TAM.PriceTextForProduct(pId);

			this.button.Refresh();
			if(Managers.TAM.PriceForProduct(pId) != Managers.TAM.OldPriceForProduct(pId) &&
				(Managers.TAM.ProductUnderPromo(pId) || Managers.TAM.ProductUnderAnnouncement(pId)))
			{
				this.button.color = SGButtonColor.Yellow;
				this.button.oldPriceString = Managers.TAM.OldPriceTextForProduct(pId);
				this.button.Refresh();
			}
			else
			{
				this.button.color = SGButtonColor.Green;
				this.button.oldPriceString = string.Empty;
				this.button.Refresh();
			}
		}
	}
	
	private string pId;

	private GameWatches.GameWatch watch;

	public GameObject oldAmountPanel;
	private UILabel oldAmountLabel;

	public UISlicedSprite backgroundSprite;

	public UIPanel lockedPanel;
	public UISlicedSprite lockedBackground;
	public UILocalizeWithFormat lockText;

	public GameObject promoCodePanel;

	bool configInProgress = false;

	private static Dictionary<string,ProjectileType> productIdToProjectile = new Dictionary<string,ProjectileType> {
		{ "secondary_projectile_1", ProjectileType.acide },
		{ "secondary_projectile_2", ProjectileType.pigeon },
		{ "secondary_projectile_4", ProjectileType.azote },
		{ "secondary_projectile_5", ProjectileType.bomba },
	};


	// Offset which need to applying on title label position, depends on type
	static Dictionary<ProductType, float> titleOffsetByType = new Dictionary<ProductType, float>
	{
		{ ProductType.UPGRADE, 0.2f },
		{ ProductType.BONUS, 0.2f },
		{ ProductType.NONCONSUMABLE, 0.2f },
		{ ProductType.NONE, 0.2f },
		{ ProductType.CANDIES, 0.2f },
		{ ProductType.CONSUMABLE, 0.3f }
	};

	public void Configure(string productId) {
		Start();

		if(configInProgress) return;
		configInProgress = true;

		this.pId=productId;

		string title = Managers.TAM.TitleForProduct(pId);
		string desc = Managers.TAM.DescForProduct(pId);

		this.Refresh(title, desc);
		this.ConfigurePrice();
		this.ConfigureBackgroundColor();
		this.ConfigurePromo();
		this.ConfigureAnnouncement();

		this.limitedPromoPanel = Managers.TAM.ConsumableLimitedPromo(productId) ? this.CandiesLimitedPromoPanel : this.DefaultLimitedPromoPanel;
		this.timeRemainigLabel = this.limitedPromoPanel.transform.FindChild("LimitedLabel").GetComponent<UILabel>();

		this.DefaultLimitedPromoPanel.SetActive(false);
		this.CandiesLimitedPromoPanel.SetActive(false);

		this.limitedPromoPanel.SetActive(!Managers.TAM.Unlocked(pId) && Managers.TAM.LimitedPromoAvailable(pId));

		oldAmountPanel.SetActive(Managers.TAM.OldWatchIncrementForProduct(pId) != Managers.TAM.WatchIncrementForProduct(pId));

		titleLabel.gameObject.GetComponent<UIAnchor>().relativeOffset.y = titleOffsetByType[Managers.TAM.TypeForProduct(pId)];
		descLabel.gameObject.GetComponent<UIAnchor>().widgetContainer = oldAmountPanel.activeSelf ? oldAmountLabel : titleLabel.GetComponent<UILabel>();

		oldAmountLabel.text = string.Format("{0}", Managers.TAM.OldWatchIncrementForProduct(pId));

		configInProgress = false;

		this.SetUnlock();

		if (pId == "bonus_share_facebook") {
			button.method = "ShareFacebook";
			button.gameObject.SetActive(Managers.GameWatches.getWatch(GameWatches.GameWatch.SHOP_SHARE_FACEBOOK, true) == 0);
		}
		else if (pId == "bonus_share_twitter") {
			button.method = "ShareTwitter";
			button.gameObject.SetActive(Managers.GameWatches.getWatch(GameWatches.GameWatch.SHOP_SHARE_TWITTER, true) == 0);
		}
		else 
			button.method = "Purchase";

		if(Managers.Game.fullUnlock == false)
			this.SetLock(productId);
	}
	
	private void SetUnlock()
	{
		lockedPanel.gameObject.SetActive(false);
		button.gameObject.SetActive(true);
		button.enabled = true;
		button.GetComponent<BoxCollider>().size = new Vector3(66f, 25f, 0f);
	}

	private void SetLock(string productId)
	{
		if (!productIdToProjectile.ContainsKey(productId))
			return;
		ProjectileType pt = productIdToProjectile[productId];
		List<ProjectileType> unlocks = Managers.MissionManager.getUnlockedProjectiles();

		if(unlocks.Contains(pt))
		{
			this.button.gameObject.SetActive(true);
			this.lockedPanel.gameObject.SetActive(false);
		}
		else
		{
			this.button.gameObject.SetActive(false);
			this.lockedPanel.gameObject.SetActive(true);
			string[] args = { Managers.MissionManager.UnlockLevelForProjectile(pt).ToString() };
			button.enabled = false;
			this.lockText.Args = args;
			this.lockText.Localize();
		}
	}
	
	public void Configure() {
		this.Configure(pId);
	}

	public void SetFlipX(bool flip) {
		Vector3 angle = this.backgroundSprite.gameObject.transform.localEulerAngles;
		this.backgroundSprite.gameObject.transform.localEulerAngles = new Vector3(angle.x, flip ? 180 : 0, angle.z);
		this.lockedBackground.gameObject.transform.localEulerAngles = new Vector3(angle.x, flip ? 180 : 0, angle.z);
	}

	public void SetFlipY(bool flip) {
		Vector3 angle = this.backgroundSprite.gameObject.transform.localEulerAngles;
		this.backgroundSprite.gameObject.transform.localEulerAngles = new Vector3(flip ? 180 : 0, angle.y, angle.z);
		this.lockedBackground.gameObject.transform.localEulerAngles = new Vector3(flip ? 180 : 0, angle.y, angle.z);
	}

	public void Refresh(string title, string desc) {
		this.titleLabel.gameObject.GetComponent<UILocalize>().key=title;
		this.titleLabel.gameObject.GetComponent<UILocalize>().Localize();
		this.descLabel.GetComponent<UILocalizeWithFormat>().key=desc;
		string[] args = { string.Format("{0}", Managers.TAM.WatchIncrementForProduct(pId)) };
		descLabel.GetComponent<UILocalizeWithFormat>().Args = args;
		descLabel.GetComponent<UILocalizeWithFormat>().Localize();

		this.levelsPanel.SetActive(Managers.TAM.TypeForProduct(pId) == ProductType.UPGRADE);
		this.quantityPanel.SetActive(Managers.TAM.TypeForProduct(pId) == ProductType.CONSUMABLE);
		this.upgradesPanel.SetActive((Managers.TAM.TypeForProduct(pId) == ProductType.UPGRADE) || (Managers.TAM.TypeForProduct(pId) == ProductType.CONSUMABLE));
		this.buttonPanel.SetActive(!Managers.TAM.Unlocked(pId));
		this.promoCodePanel.SetActive(Managers.TAM.ProductIsPromoCode(pId));
		// Cards are reused across categories: only an owned gadget's card turns the equip button back on.
		this.equipButtonPanel.SetActive(false);

		if(Managers.TAM.TypeForProduct(pId)==ProductType.UPGRADE) {
			int level=Managers.TAM.CurrentUpgradeForProduct(pId);
			buttonPanel.SetActive(level<upgradeSpritesCount);
			for(int i=0;i<upgradeSpritesCount;i++) {
				levels[i].gameObject.SetActive(true);
			}
			for(int i=level;i<upgradeSpritesCount;i++) {
				levels[i].gameObject.SetActive(false);
			}
		} else if(Managers.TAM.TypeForProduct(pId)==ProductType.CONSUMABLE) {
			quantityLabel.text=string.Format ("{0}",Managers.TAM.QuantityForProduct(pId));
		} else if(Managers.TAM.TypeForProduct(pId)==ProductType.NONCONSUMABLE) {
			equipButtonPanel.SetActive(Managers.TAM.Unlocked(pId) && Managers.TAM.ProductIsGadget(pId));
			if(equipButtonPanel.activeSelf) {
				bool equiped=Managers.TAM.GadgetIsEquiped(pId);
				equipButton.txt=(equiped)?"SHOP_UNEQUIP":"SHOP_EQUIP";
				equipButton.color=(equiped)?SGButtonColor.Blue:SGButtonColor.Green;
				equipButton.initialText=equipButton.txt;
				equipButton.Refresh();
			}
		} else if (Managers.TAM.ProductIsPromoCode(pId)) {
			buttonPanel.SetActive(false);
		}

		Transform previewTransform=previewPanel.transform.FindChild("PreviewObject");
		this.currentPreviewObject = (previewTransform == null) ? null : previewTransform.gameObject;

		GameObject previewObject=ResourcesLoader.GetShopPreview(Managers.TAM.FullProductId(pId));

		if(previewObject == null) {
			if(this.currentPreviewObject != null) {
				Destroy(currentPreviewObject);
			}
			return;
		}

		Vector3 localPosition=previewObject.transform.localPosition;
		
		previewObject.transform.parent=previewPanel.transform;
		previewObject.transform.localPosition = localPosition;
		previewObject.transform.localScale=new Vector3(previewObject.transform.localScale.x/160,previewObject.transform.localScale.y/160,previewObject.transform.localScale.z/160);
		previewObject.SetActive(true);
		previewObject.name="PreviewObject";
		Destroy (currentPreviewObject);
	}
	
	void Update() {
		if(this.limitedPromoPanel.activeSelf) {
			this.limitedPromoPanel.SetActive(!Managers.TAM.Unlocked(pId) && Managers.TAM.LimitedPromoAvailable(pId));
			if(this.limitedPromoPanel.activeSelf) {
				TimeSpan span=Managers.TAM.LimitedPromoRemaining(pId);
				timeRemainigLabel.text = string.Format("{0:# j :; #; #;}{1:00:; #; #;}{2:00}:{3:00}", span.Days, span.Hours, span.Minutes, span.Seconds);
			} else {
				this.Configure();
			}
		}
	}

	private void Purchase() {
		Managers.TAM.Purchase(pId);
	}

	private void ShareFacebook()
	{
		Debug.Log("ShareF");
		Managers.SocialSharing.FacebookPostText(Localization.instance.Get("SHOP_SHARE_FACEBOOK"), facebookPosted);
	}

	private void facebookPosted()
	{
		#if UNITY_IOS
		TrackingManager.SendEvent("SHOP_FACEBOOK");
		#endif

		Debug.Log("Facebook done");
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CURRENT_CANDIES, Managers.TAM.PriceForProduct(pId));
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.SHOP_SHARE_FACEBOOK, 1);
		Managers.OpenShop().OnPurchaseComplete();
	}

	private void ShareTwitter()
	{
		Debug.Log("ShareT");
		Managers.SocialSharing.TwitterPostText(Localization.instance.Get("SHOP_SHARE_TWITTER"), tweetPosted);
	}

	private void tweetPosted()
	{
		#if UNITY_IOS
		TrackingManager.SendEvent("SHOP_TWITTER");
		#endif

		Debug.Log("Tweet done");
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CURRENT_CANDIES, Managers.TAM.PriceForProduct(pId));
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.SHOP_SHARE_TWITTER, 1);
		Managers.OpenShop().OnPurchaseComplete();
	}

	private void Equip() {
		if(!Managers.TAM.ProductIsGadget(pId)) return;
		Managers.TAM.EquipGadget(pId);
		Configure();
	}

	public void Rotate(float angle) {
		Vector3 rotation=this.backgroundSprite.transform.localEulerAngles;
		this.backgroundSprite.transform.localEulerAngles = new Vector3(rotation.x, rotation.y, angle);
	}
}
