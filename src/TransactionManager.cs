/*
 * Runs the in-game shop: it decides each product's type, price, promotion state and reward, and
 * applies purchases to the saved game watches. Start loads the shop description plist, hooks the
 * store wrapper's callbacks and asks ConfigurationUpdater for the configuration; every
 * configurationChanged event rebuilds the price, promotion and category tables in
 * ReloadValuesFromFile. A purchase runs through Purchase: virtual products are paid in candies at
 * once, non-virtual ones go to the store, and a shortfall opens a candy-pack popup.
 * productIdInPurchase carries the pending product across popups and store callbacks, so a bought
 * pack can retry the original purchase. Promo codes are checked with the server and credited
 * through PromoCheckFinished.
 */
using UnityEngine;
using System.Collections;
using GameWatches;
using System.Collections.Generic;

public class TransactionManager : MonoBehaviour {
    /// <summary>
    /// Listeners of these four delegates are told how a purchase flow ended, and valuesRefreshed
    /// fires after each configuration reload; every call site checks for null first.
    /// </summary>
    public delegate void PurchaseComplete();
    public PurchaseComplete purchaseComplete;
    public delegate void PurchaseFailed();
    public PurchaseFailed purchaseFailed;
    public delegate void PurchaseCanceled();
    public PurchaseCanceled purchaseCanceled;
    public delegate void ValuesRefreshed();
    public ValuesRefreshed valuesRefreshed;
    /// <summary>
    /// Raw configuration table taken from ConfigurationUpdater; the prices, promotions,
    /// announcements, amounts, categories, promo dates and promo codes are all read from it on
    /// every reload.
    /// </summary>
    private Hashtable plistfilecontents;

    /// <summary>
    /// Parsed shop description plist, loaded once in Start; it supplies productsPerTypes and
    /// nonVirtuals, which do not change on a configuration reload.
    /// </summary>
    private Hashtable shopdescplist;
    /// <summary>
    /// Maps the type keys Upgrade, Consumables, NonConsumables, Candies and Bonus to ArrayLists of
    /// product ids; TypeForProduct and the counting loops cast each entry, so each key must be
    /// present.
    /// </summary>
    private Hashtable productsPerTypes;
    private ArrayList nonVirtuals;
    /// <summary>
    /// Keyed by full product id; each value is an ArrayList whose index 0 is the old price and
    /// index 1 the current price.
    /// </summary>
    private Hashtable prices;
    /// <summary>
    /// Keyed by full product id; index 0 holds the old amount granted and index 1 the current
    /// amount, read by the two increment methods.
    /// </summary>
    private Hashtable consumablesAmounts;
    private Hashtable shopCategories;
    private Dictionary<string, System.DateTime> promotionsEndDates;
    private Dictionary<string, System.DateTime> promotionsStartDates;
    private Dictionary<string, System.DateTime> consumablesPromotionsEndDates;
    private Dictionary<string, System.DateTime> consumablesPromotionsStartDates;
    private Hashtable announcement;
    private Hashtable promotions;
    private ArrayList promocodes;

    /// <summary>
    /// Product the player is trying to get while a popup or store transaction is pending;
    /// OnPurchaseComplete compares against it to chain a candy pack into the original purchase.
    /// </summary>
    private string productIdInPurchase;
    /// <summary>
    /// Count of virtual products the player can buy now, rebuilt by ComputeBuyableProductNumber
    /// after reloads and completed store purchases.
    /// </summary>
    public int buyableProductNumber;
    /// <summary>
    /// Maps a product id to the game watch that a purchase increments; several pack ids share one
    /// watch, so pack_candies_1 to pack_candies_5 all add to CURRENT_CANDIES.
    /// </summary>
    private static Dictionary<string, GameWatch> watchesCorrespondance;
    private static Dictionary<string, Gadget> gadgetsCorrespondance;

    /// <summary>
    /// Fills both lookup tables once per type; only gadget_trajectory appears in the gadget table,
    /// so ProductIsGadget is true for that id alone.
    /// </summary>
    static TransactionManager() {
        Dictionary<string, GameWatch> correspondance = new Dictionary<string, GameWatch>();
        correspondance.Add("base_projectile", GameWatch.PROJECTILE_UPGRADE_LEVEL);
        correspondance.Add("secondary_projectile_1", GameWatch.PELLET_ANTIARMOR_UPGRADE_LEVEL);
        correspondance.Add("secondary_projectile_2", GameWatch.PELLET_PIGEON_UPGRADE_LEVEL);
        correspondance.Add("secondary_projectile_4", GameWatch.PELLET_NITROGEN_UPGRADE_LEVEL);
        correspondance.Add("secondary_projectile_5", GameWatch.PELLET_BOMBA_UPGRADE_LEVEL);
        correspondance.Add("toyzer", GameWatch.TAZER_UPGRADE_LEVEL);
        correspondance.Add("slingshot", GameWatch.SLINGSHOT_UPGRADE_LEVEL);
        correspondance.Add("candies_doubler", GameWatch.CANDIES_DOUBLER_BOUGHT);
        correspondance.Add("gadget_trajectory", GameWatch.TRAJECTORY_GADGET_BOUGHT);
        correspondance.Add("pack_stop_ad", GameWatch.STOP_AD_PACK_BOUGHT);
        correspondance.Add("battery", GameWatch.BATTERY_COUNT);

        correspondance.Add("pack_candies_1", GameWatch.CURRENT_CANDIES);
        correspondance.Add("pack_candies_2", GameWatch.CURRENT_CANDIES);
        correspondance.Add("pack_candies_3", GameWatch.CURRENT_CANDIES);
        correspondance.Add("pack_candies_4", GameWatch.CURRENT_CANDIES);
        correspondance.Add("pack_candies_5", GameWatch.CURRENT_CANDIES);
        correspondance.Add("pack_battery_1", GameWatch.BATTERY_COUNT);
        correspondance.Add("pack_battery_2", GameWatch.BATTERY_COUNT);
        correspondance.Add("pack_battery_3", GameWatch.BATTERY_COUNT);
        correspondance.Add("pack_battery_4", GameWatch.BATTERY_COUNT);

        watchesCorrespondance = correspondance;

        Dictionary<string, Gadget> gadgetCorrespondance = new Dictionary<string, Gadget>();
        gadgetCorrespondance.Add("gadget_trajectory", Gadget.TRAJECTORY);
        gadgetsCorrespondance = gadgetCorrespondance;
    }

    public bool UserAuthenticated {
        get {
            // The watch is treated as a flag: any positive value means the shop user was
            // retrieved, and Start calls ServerUtils.GetUser only when this is false.
            return (Managers.GameWatches.getWatch(GameWatch.SHOP_USER_RETRIEVED, true) > 0);
        }
    }

    public string IdUser {
        get {
            // Formats the saved numeric watch as text with no padding or prefix.
            return string.Format("{0}", Managers.GameWatches.getWatch(GameWatch.SHOP_USER_ID, true));
        }
    }
    #region Save handling

    private void PopulateAnnouncementDict() {
        announcement = (Hashtable)plistfilecontents["Announcements"];
    }

    private void PopulatePromosDict() {
        promotions = (Hashtable)plistfilecontents["Promotions"];
    }

    /// <summary>
    /// Each date is stored as six dash-separated integers in year, month, day, hour, minute, second
    /// order and built into a DateTime; a missing table, fewer than six fields or a non-numeric
    /// field throws, and a duplicate key would make Add throw.
    /// </summary>
    private void PopulatePromoDates() {
        Hashtable startDates = (Hashtable)plistfilecontents["PromotionsStartDates"];
        promotionsStartDates = new Dictionary<string, System.DateTime>();
        foreach (string s in startDates.Keys) {
            string dateString = startDates[s].ToString();
            string[] splittedDateString = dateString.Split(new char[] { '-' });
            System.DateTime date = new System.DateTime(int.Parse(splittedDateString[0]), int.Parse(splittedDateString[1]), int.Parse(splittedDateString[2]), int.Parse(splittedDateString[3]), int.Parse(splittedDateString[4]), int.Parse(splittedDateString[5]));
            promotionsStartDates.Add(s, date);
        }

        Hashtable endDates = (Hashtable)plistfilecontents["PromotionsEndDates"];
        promotionsEndDates = new Dictionary<string, System.DateTime>();
        foreach (string s in endDates.Keys) {
            string dateString = endDates[s].ToString();
            string[] splittedDateString = dateString.Split(new char[] { '-' });
            System.DateTime date = new System.DateTime(int.Parse(splittedDateString[0]), int.Parse(splittedDateString[1]), int.Parse(splittedDateString[2]), int.Parse(splittedDateString[3]), int.Parse(splittedDateString[4]), int.Parse(splittedDateString[5]));
            promotionsEndDates.Add(s, date);
        }

        // The same parse is repeated for the consumable promotion windows, which
        // LimitedPromoAvailable uses in place of the general ones when a product has a consumable
        // end date.
        Hashtable startConsumablesDates = (Hashtable)plistfilecontents["ConsumbablesPromotionsStartDates"];
        consumablesPromotionsStartDates = new Dictionary<string, System.DateTime>();
        foreach (string s in startConsumablesDates.Keys) {
            string dateString = startConsumablesDates[s].ToString();
            string[] splittedDateString = dateString.Split(new char[] { '-' });
            System.DateTime date = new System.DateTime(int.Parse(splittedDateString[0]), int.Parse(splittedDateString[1]), int.Parse(splittedDateString[2]), int.Parse(splittedDateString[3]), int.Parse(splittedDateString[4]), int.Parse(splittedDateString[5]));
            consumablesPromotionsStartDates.Add(s, date);
        }

        Hashtable endConsumablesDates = (Hashtable)plistfilecontents["ConsumbablesPromotionsEndDates"];
        consumablesPromotionsEndDates = new Dictionary<string, System.DateTime>();
        foreach (string s in endConsumablesDates.Keys) {
            string dateString = endConsumablesDates[s].ToString();
            string[] splittedDateString = dateString.Split(new char[] { '-' });
            System.DateTime date = new System.DateTime(int.Parse(splittedDateString[0]), int.Parse(splittedDateString[1]), int.Parse(splittedDateString[2]), int.Parse(splittedDateString[3]), int.Parse(splittedDateString[4]), int.Parse(splittedDateString[5]));
            consumablesPromotionsEndDates.Add(s, date);
        }
    }

    private void PopulateConsumableAmountsDict() {
        consumablesAmounts = (Hashtable)plistfilecontents["ConsumablesAmounts"];
    }

    private void PopulatePricesDict() {
        prices = (Hashtable)plistfilecontents["Prices"];
    }

    private void PopulateCategoriesDict() {
        shopCategories = (Hashtable)plistfilecontents["ShopCategories"];
    }

    private void PopulateProductsTypesDict() {
        productsPerTypes = (Hashtable)shopdescplist["ProductsTypes"];
    }

    private void PopulateNonVirtualDict() {
        nonVirtuals = (ArrayList)shopdescplist["NonVirtualProducts"];
    }

    /// <summary>
    /// Handler for ConfigurationUpdater.configurationChanged; it swaps in the new configuration and
    /// rebuilds every derived table under a lock on this instance.
    /// </summary>
    private void ReloadValuesFromFile() {
        lock (this) {
            plistfilecontents = Managers.ConfigurationUpdater.Configuration;
            PopulateCategoriesDict();
            PopulatePricesDict();
            PopulatePromosDict();
            PopulateAnnouncementDict();
            PopulatePromoDates();
            PopulateConsumableAmountsDict();
            // DLBonus is optional: without it promocodes becomes an empty list, so the promo-code
            // loops simply do nothing and PromoCodesAvailable returns false.
            if (plistfilecontents.ContainsKey("DLBonus")) {
                promocodes = (ArrayList)plistfilecontents["DLBonus"];
            } else {
                promocodes = new ArrayList();
            }

            // Listeners run before the recount below, so during valuesRefreshed
            // buyableProductNumber still holds the value from the previous configuration.
            if (valuesRefreshed != null) {
                valuesRefreshed();
            }

            ComputeBuyableProductNumber();
        }
    }
    #endregion

    #region Inventory handling

    /// <summary>
    /// Resets every shop watch to its starting value: sound volume 0.5, battery count 50, all
    /// upgrade levels, gadgets, candies and shop counters 0.
    /// </summary>
    public void setDefaultValues() {
        Managers.GameWatches.setWatchValue(GameWatch.SOUND_VOLUME, 0.5f);
        Managers.GameWatches.setWatchValue(GameWatch.PROJECTILE_UPGRADE_LEVEL, 0);
        Managers.GameWatches.setWatchValue(GameWatch.PELLET_ANTIARMOR_UPGRADE_LEVEL, 0);
        Managers.GameWatches.setWatchValue(GameWatch.PELLET_PIGEON_UPGRADE_LEVEL, 0);
        Managers.GameWatches.setWatchValue(GameWatch.PELLET_NITROGEN_UPGRADE_LEVEL, 0);
        Managers.GameWatches.setWatchValue(GameWatch.PELLET_BOMBA_UPGRADE_LEVEL, 0);
        Managers.GameWatches.setWatchValue(GameWatch.TAZER_UPGRADE_LEVEL, 0);
        Managers.GameWatches.setWatchValue(GameWatch.SLINGSHOT_UPGRADE_LEVEL, 0);
        Managers.GameWatches.setWatchValue(GameWatch.BATTERY_COUNT, 50);
        Managers.GameWatches.setWatchValue(GameWatch.TRAJECTORY_GADGET_BOUGHT, 0);
        Managers.GameWatches.setWatchValue(GameWatch.CURRENT_CANDIES, 0);
        Managers.GameWatches.setWatchValue(GameWatch.SHOP_PURCHASES_COUNT, 0);
        Managers.GameWatches.setWatchValue(GameWatch.SHOP_CANDIES_SPENT, 0);
        Managers.GameWatches.setWatchValue(GameWatch.SHOP_UPGRADES_COUNT, 0);

        // One-time device bonus of 10000 candies; the reward watch is set before crediting and is
        // not reset above, so calling setDefaultValues again cannot grant it twice.
        if(Utils.IsXperiaDevice() && Managers.GameWatches.getWatch(GameWatch.SONY_REWARD, true)==0) {
            Managers.GameWatches.setWatchValue(GameWatch.SONY_REWARD, 1);
            Managers.GameWatches.incrementWatch(GameWatch.CURRENT_CANDIES, 10000);

            Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_XPERIA_REWARD, null, null, string.Empty);
        }

        // Marks the shop as initialized and persists everything, so CheckDefaults skips the reset
        // on later launches.
        Managers.GameWatches.setWatchValue(GameWatch.SHOP_INITIALIZED, 1);
        Managers.GameWatches.SaveWatches();
    }

    #endregion

    #region Transaction steps

    /// <summary>
    /// Applies the defaults only while SHOP_INITIALIZED is 0, which means a fresh save gets them
    /// exactly once.
    /// </summary>
    private void CheckDefaults() {
        if (Managers.GameWatches.getWatch(GameWatch.SHOP_INITIALIZED, true)==0) {
            Managers.GameWatches.setWatchValue(GameWatch.SHOP_INITIALIZED, 1);
            setDefaultValues();
        }
    }

    /// <summary>
    /// Setup order matters: the configurationChanged handler is subscribed before LoadConfiguration
    /// so the first load rebuilds the tables, and the shop description is copied from Resources to
    /// a persistent file because the plist parser reads from a path.
    /// </summary>
    void Start() {
        if (!Managers.TAM.UserAuthenticated) {
            ServerUtils.GetUser();
        }

        TorlevikStore.Instance.Initialize();
        TorlevikStore.Instance.onPurchaseCancelled += OnPurchaseCancelled;
        TorlevikStore.Instance.onPurchaseFailed += OnPurchaseFailed;

        CheckDefaults();

        // If a configuration event arrives before the shop description is parsed below,
        // ComputeBuyableProductNumber sees productsPerTypes as null and returns 0.
        Managers.ConfigurationUpdater.configurationChanged += ReloadValuesFromFile;
        Debug.Log("SHOPDEBUG: ConfigurationChanged delegate");
        Managers.ConfigurationUpdater.LoadConfiguration();
        Debug.Log("SHOPDEBUG: LoadConfig");
        TextAsset shopDescriptionText = (TextAsset)Resources.Load("Conf/shopdesc", typeof(TextAsset));
        Utils.WritePersistantFile("shopdesc.plist", shopDescriptionText.bytes);
        shopdescplist = new Hashtable();
        PListManager.ParsePListFile(Utils.PersistantFilePath("shopdesc.plist"), ref shopdescplist);
        PopulateProductsTypesDict();
        PopulateNonVirtualDict();
        // Completion and restoration handlers are attached only after the shop description is
        // parsed, because OnPurchaseComplete needs productsPerTypes to resolve the product type.
        TorlevikStore.Instance.onPurchaseComplete += OnPurchaseComplete;
        TorlevikStore.Instance.onTransactionRestorationComplete += OnTransactionRestorationComplete;
        TorlevikStore.Instance.onTransactionRestorationFailed += OnTransactionRestorationFailed;
        TorlevikResponseParser.requestFailed += RequestFailed;
    }

    /// <summary>
    /// Restored transactions are reported to listeners as an ordinary completed purchase.
    /// </summary>
    private void OnTransactionRestorationComplete() {
        Debug.Log("Restoration complete");
        if (purchaseComplete != null) {
            purchaseComplete();
        }
    }

    private void OnTransactionRestorationFailed() {
        Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_ERROR, null, null, "RESTORE_FAIL");
    }

    /// <summary>
    /// Re-enables interactions after any failed server request, which unblocks the UI that
    /// CheckPromoCode disabled while waiting for an answer.
    /// </summary>
    private void RequestFailed() {
        Managers.EnableInteractions();
    }

    /// <summary>
    /// Reports a single unit of the product to the purchase-tracking service, with the short id
    /// expanded by a fixed prefix into a store-style identifier.
    /// </summary>
    private void TrackPlayHavenPurchase(string pId, PlayHaven.PurchaseResolution resolution) {
        PlayHaven.Purchase p = new PlayHaven.Purchase();
        p.productIdentifier = "com.torlevik.seltavio." + pId;
        p.quantity = 1;
        PlayHaven.PlayHavenManager.instance.ProductPurchaseTrackingRequest(p, resolution);

    }

    /// <summary>
    /// Store callback for a finished real-money purchase: it tracks the event, credits the
    /// product's watch, then either completes the flow or resumes a pending purchase.
    /// </summary>
    private void OnPurchaseComplete(string pId) {
        Dictionary<string, string> purchaseEventParams = new Dictionary<string, string>();
        purchaseEventParams["PRODUCT"] = pId;
        TrackingManager.SendEvent("SHOP_BUY_REAL", purchaseEventParams);
        Debug.Log("OnPurchaseComplete " + pId);
        UpdateWatchIfNeeded(pId);

        // A candy pack that differs from the pending product was bought to cover a shortfall;
        // since its candies were just credited, Purchase is retried for the original product,
        // which can now take the candy path.
        if (TypeForProduct(pId) == ProductType.CANDIES && (productIdInPurchase != null && pId != productIdInPurchase)) {
            Purchase(productIdInPurchase);
        } else {
            if (purchaseComplete != null) {
                purchaseComplete();
                productIdInPurchase = null;
            }
        }

        // The purchase counter is incremented for every completed store purchase, including a
        // candy pack bought on the way to another product.
        Managers.GameWatches.incrementWatch(GameWatch.SHOP_PURCHASES_COUNT, 1);
        Managers.GameWatches.SaveWatches();

        ComputeBuyableProductNumber();
    }

    /// <summary>
    /// Cancellation is also sent to the purchase-tracking service before listeners are told.
    /// </summary>
    private void OnPurchaseCancelled(string pId) {
        TrackPlayHavenPurchase(pId, PlayHaven.PurchaseResolution.CANCELLED);
        Debug.Log("OnPurchaseCancelled");
        if (purchaseCanceled != null) {
            purchaseCanceled();
        }
    }

    private void OnPurchaseFailed(string pId) {
        Debug.Log("OnPurchaseFailed");
        if (purchaseFailed != null) {
            purchaseFailed();
        }
    }

    // Update is called once per frame
    void Update() {
    }
    #endregion
    #region Getter tools

    /// <summary>
    /// Checks the type lists in a fixed order and returns the first match; a promo-code id counts
    /// as BONUS even if absent from every list, and anything else is NONE.
    /// </summary>
    public ProductType TypeForProduct(string productId) {
        if (((ArrayList)productsPerTypes["Upgrade"]).Contains(productId)) {
            return ProductType.UPGRADE;
        } else if (((ArrayList)productsPerTypes["Consumables"]).Contains(productId)) {
            return ProductType.CONSUMABLE;
        } else if (((ArrayList)productsPerTypes["NonConsumables"]).Contains(productId)) {
            return ProductType.NONCONSUMABLE;
        } else if (((ArrayList)productsPerTypes["Candies"]).Contains(productId)) {
            return ProductType.CANDIES;
        } else if (((ArrayList)productsPerTypes["Bonus"]).Contains(productId) || ProductIsPromoCode(productId)) {
            return ProductType.BONUS;
        }
        return ProductType.NONE;
    }

    /// <summary>
    /// Looks up the current price at index 1 of the full id's entry, so an upgrade is priced at its
    /// next level; unknown ids cost 0, which also makes them affordable.
    /// </summary>
    public int PriceForProduct(string productId) {
        string fullId = FullProductId(productId);
        if (prices.ContainsKey(fullId)) {
            ArrayList tmpArray = (ArrayList)prices[fullId];
            return int.Parse(tmpArray.ToArray()[1].ToString());
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as PriceForProduct but reads index 0, the old price shown beside a promotion.
    /// </summary>
    public int OldPriceForProduct(string productId) {
        string fullId = FullProductId(productId);
        if (prices.ContainsKey(fullId)) {
            ArrayList tmpArray = (ArrayList)prices[fullId];
            return int.Parse(tmpArray.ToArray()[0].ToString());
        }
        return 0;
    }

    /// <summary>
    /// Upgrades gain one level, 0 once at the cap; non-consumables give 1 until owned; everything
    /// else reads index 1 of the consumable amounts, and 0 when missing. Example: a product with
    /// amounts entry [100, 150] returns 150.
    /// </summary>
    public int WatchIncrementForProduct(string productId) {
        ProductType type = TypeForProduct(productId);
        if (type == ProductType.UPGRADE) {
            return (NextUpgradeForProduct(productId) - CurrentUpgradeForProduct(productId));
        } else if (type == ProductType.NONCONSUMABLE) {
            return Unlocked(productId) ? 0 : 1;
        }
        string fullId = FullProductId(productId);
        if (consumablesAmounts.ContainsKey(fullId)) {
            ArrayList tmpArray = (ArrayList)consumablesAmounts[fullId];
            return int.Parse(tmpArray.ToArray()[1].ToString());
        }
        return 0;
    }

    /// <summary>
    /// Mirrors WatchIncrementForProduct but reads index 0 of the amounts entry, the old amount
    /// shown beside a promotion.
    /// </summary>
    public int OldWatchIncrementForProduct(string productId) {
        ProductType type = TypeForProduct(productId);
        if (type == ProductType.UPGRADE) {
            return (NextUpgradeForProduct(productId) - CurrentUpgradeForProduct(productId));
        } else if (type == ProductType.NONCONSUMABLE) {
            return Unlocked(productId) ? 0 : 1;
        }
        string fullId = FullProductId(productId);
        if (consumablesAmounts.ContainsKey(fullId)) {
            ArrayList tmpArray = (ArrayList)consumablesAmounts[fullId];
            return int.Parse(tmpArray.ToArray()[0].ToString());
        }
        return 0;
    }

    /// <summary>
    /// Virtual products show their candy price as a bare number; non-virtual ones use the store's
    /// formatted price text.
    /// </summary>
    public string PriceTextForProduct(string productId) {
        if (VirtualProduct(productId)) {
            return string.Format("{0}", PriceForProduct(productId));
        }
        return TorlevikStore.Instance.FormattedPrice(productId);
    }

    public string OldPriceTextForProduct(string productId) {
        return string.Format("{0}", OldPriceForProduct(productId));
    }

    /// <summary>
    /// Turns the stored zero-based level into a one-based display level capped at
    /// MaxUpgradeLevelForProduct. Example: watch 0 gives 1; watch 4 or more gives 5. Non-upgrades
    /// give 0.
    /// </summary>
    public int CurrentUpgradeForProduct(string productId) {
        ProductType type = TypeForProduct(productId);
        if (type == ProductType.UPGRADE) {
            GameWatch w = watchesCorrespondance[productId];
            return (int)Mathf.Min((int)Managers.GameWatches.getWatch(w,true) + 1, MaxUpgradeLevelForProduct(productId));
        } else {
            return 0;
        }
    }

    /// <summary>
    /// With the cap at 5, current 2 gives next 3, and current 5 gives next 5, so the upgrade
    /// increment becomes 0 at the cap.
    /// </summary>
    public int NextUpgradeForProduct(string productId) {
        return (int)Mathf.Min((CurrentUpgradeForProduct(productId) + 1), MaxUpgradeLevelForProduct(productId));
    }

    /// <summary>
    /// Upgrades are upgradable below the cap and non-consumables until owned; every other type
    /// returns true, so consumables and candy packs never block a purchase here.
    /// </summary>
    public bool ProductIsUpgradable(string productId) {
        ProductType type = TypeForProduct(productId);
        if (type == ProductType.UPGRADE) {
            return !(CurrentUpgradeForProduct(productId) == MaxUpgradeLevelForProduct(productId));
        } else if (type == ProductType.NONCONSUMABLE) {
            return !Unlocked(productId);
        }
        return true;
    }

    /// <summary>
    /// For consumables this is the current stock held in the product's watch, such as the battery
    /// count; other types return 0.
    /// </summary>
    public int QuantityForProduct(string productId) {
        ProductType type = TypeForProduct(productId);
        if (type == ProductType.CONSUMABLE) {
            GameWatch w = watchesCorrespondance[productId];
            return (int)Managers.GameWatches.getWatch(w, true);
        } else {
            return 0;
        }
    }

    /// <summary>
    /// A product is under promotion when it has a promotion text and either has no time window or
    /// is inside its window.
    /// </summary>
    public bool ProductUnderPromo(string productId) {
        return promotions.ContainsKey(FullProductId(productId)) && (!ProductUnderLimitedPromo(productId) || LimitedPromoAvailable(productId));
    }

    public bool ConsumableUnderPromo(string productId) {
        return consumablesPromotionsEndDates.ContainsKey(FullProductId(productId));
    }

    public string PromoForProduct(string productId) {
        if (ProductUnderPromo(productId)) {
            return promotions[FullProductId(productId)].ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// Either end-date table marks a product as time-limited; a start date alone does not.
    /// </summary>
    public bool ProductUnderLimitedPromo(string productId) {
        return promotionsEndDates.ContainsKey(FullProductId(productId)) || consumablesPromotionsEndDates.ContainsKey(FullProductId(productId));
    }
    /// <summary>
    /// Products listed as non-virtual are paid with real money through the store; every other id is
    /// paid in candies.
    /// </summary>
    public bool VirtualProduct(string productId) {
        return !nonVirtuals.Contains(FullProductId(productId));
    }

    public bool ConsumableLimitedPromo(string productId) {
        if (!ProductUnderLimitedPromo(productId)) {
            return false;
        }

        return consumablesPromotionsEndDates.ContainsKey(FullProductId(productId));
    }

    /// <summary>
    /// Uses the consumable date tables when the product has a consumable end date, the general ones
    /// otherwise. A start date is optional and blocks the promotion before it; the end date must
    /// exist and the promotion ends once local time reaches it.
    /// </summary>
    public bool LimitedPromoAvailable(string productId) {
        if (!ProductUnderLimitedPromo(productId)) {
            return false;
        }

        Dictionary<string, System.DateTime> startDatesDict = ConsumableLimitedPromo(productId) ? consumablesPromotionsStartDates : promotionsStartDates;
        Dictionary<string, System.DateTime> endDatesDict = ConsumableLimitedPromo(productId) ? consumablesPromotionsEndDates : promotionsEndDates;

        if (startDatesDict.ContainsKey(FullProductId(productId))) {
            System.DateTime startDate = startDatesDict[FullProductId(productId)];
            System.TimeSpan startedSpan = System.DateTime.Now.Subtract(startDate);
            if (startedSpan < System.TimeSpan.Zero) {
                return false;
            }
        }
        System.DateTime endDate = endDatesDict[FullProductId(productId)];
        System.TimeSpan span = endDate.Subtract(System.DateTime.Now);
        return span > System.TimeSpan.Zero;
    }

    /// <summary>
    /// Returns the time left until the end date, or zero whenever the promotion is not running, so
    /// callers never get a negative span.
    /// </summary>
    public System.TimeSpan LimitedPromoRemaining(string productId) {
        if (!LimitedPromoAvailable(productId)) {
            return System.TimeSpan.Zero;
        }
        Dictionary<string, System.DateTime> endDatesDict = ConsumableLimitedPromo(productId) ? consumablesPromotionsEndDates : promotionsEndDates;

        System.DateTime endDate = endDatesDict[FullProductId(productId)];
        return endDate.Subtract(System.DateTime.Now);
    }

    /// <summary>
    /// Announcements follow the same rule as promotions: present in the table and either unlimited
    /// or inside the time window.
    /// </summary>
    public bool ProductUnderAnnouncement(string productId) {
        return announcement.ContainsKey(FullProductId(productId)) && (!ProductUnderLimitedPromo(productId) || LimitedPromoAvailable(productId));
    }

    public string AnnouncementForProduct(string productId) {
        if (ProductUnderAnnouncement(productId)) {
            return announcement[FullProductId(productId)].ToString();
        }
        return string.Empty;
    }

    public int MaxUpgradeLevelForProduct(string productId) {
        return 5;
    }

    #endregion

    #region Naming tools
    /// <summary>
    /// Upgrade ids get their next level appended, so their price, promotion and text keys belong to
    /// the level about to be bought. Example: slingshot with watch 1 has current level 2, next
    /// level 3, and becomes slingshot_3.
    /// </summary>
    public string FullProductId(string productId) {
        if (TypeForProduct(productId) == ProductType.UPGRADE) {
            return string.Format("{0}_{1}", productId, NextUpgradeForProduct(productId));
        } else {
            return productId;
        }
    }

    /// <summary>
    /// Uppercases the full id, so the example above yields SLINGSHOT_3, and DescForProduct gives
    /// SLINGSHOT_3_DESC.
    /// </summary>
    public string TitleForProduct(string productId) {
        return FullProductId(productId).ToUpper();
    }

    public string DescForProduct(string productId) {
        return TitleForProduct(productId) + "_DESC";
    }

    /// <summary>
    /// Works on a clone so the configuration's list stays intact, and iterates the original so
    /// removing from the clone does not disturb the loop; the two share bonuses are never listed.
    /// </summary>
    public ArrayList ProductsForCategory(string catName) {
        ArrayList categoryProducts = (ArrayList)shopCategories[catName];
        ArrayList retval = (ArrayList)categoryProducts.Clone();
        foreach (string s in categoryProducts) {
            if ((s == "bonus_share_facebook" || s == "bonus_share_twitter")) {
                retval.Remove(s);
            }
        }
        return retval;
    }

    /// <summary>
    /// Counts the unfiltered category lists, so a category containing the removed share bonuses
    /// reports more items than ProductsForCategory returns.
    /// </summary>
    public int MaxItemsInOneCategory() {
        int maxItems = 0;
        foreach (ArrayList a in shopCategories.Values) {
            maxItems = System.Math.Max(maxItems, a.ToArray().Length);
        }
        return maxItems;
    }

    /// <summary>
    /// A product counts once even when it has both a promotion and an announcement.
    /// </summary>
    public int PromosInCategory(string catName) {
        int promos = 0;
        foreach (string s in ProductsForCategory(catName)) {
            if (ProductUnderPromo(s) || ProductUnderAnnouncement(s)) {
                promos++;
            }
        }
        return promos;
    }

    public int PromoInShop() {
        int promos = 0;
        foreach (string s in shopCategories.Keys) {
            promos += PromosInCategory(s);
        }
        return promos;
    }

    /// <summary>
    /// Only non-consumables can be unlocked, meaning their watch is non-zero; every other type
    /// returns false, which lets Purchase proceed for them.
    /// </summary>
    public bool Unlocked(string productId) {
        ProductType type = TypeForProduct(productId);
        if (type == ProductType.NONCONSUMABLE) {
            GameWatch w = watchesCorrespondance[productId];
            return !((int)Managers.GameWatches.getWatch(w, true) == 0);
        }
        return false;
    }

    public bool ProductIsGadget(string productId) {
        return gadgetsCorrespondance.ContainsKey(productId);
    }

    public bool GadgetIsEquiped(string productId) {
        if (!ProductIsGadget(productId)) {
            return false;
        }
        Gadget correspondingGadget = gadgetsCorrespondance[productId];
        return Managers.Game.equipedGadget == correspondingGadget;
    }

    /// <summary>
    /// Toggles the gadget: if it is not currently equipped the watch gets the gadget's numeric
    /// value, otherwise it is set to 0.
    /// </summary>
    public void EquipGadget(string productId) {
        if (!ProductIsGadget(productId)) {
            return;
        }
        bool gadgetState = !GadgetIsEquiped(productId);
        Gadget correspondingGadget = gadgetsCorrespondance[productId];
        Managers.GameWatches.setWatchValue(GameWatch.EQUIPED_GADGET, gadgetState ? (int)correspondingGadget : 0);
    }
    public bool ProductIsPromoCode(string productId) {
        return productId != null && productId.Equals("bonus_promocode");
    }
    #endregion
    #region Logic tools

    /// <summary>
    /// Non-virtual products always count as affordable because the store charges for them; virtual
    /// ones need at least their current price in candies.
    /// </summary>
    private bool CanAfford(string productId) {
        return !VirtualProduct(productId) || PriceForProduct(productId) <= Managers.GameWatches.getWatch(GameWatch.CURRENT_CANDIES, true);
    }

    /// <summary>
    /// Moves the current price from the candy balance to the spent counter; it does not check the
    /// balance, so callers must check CanAfford first.
    /// </summary>
    private void DecreaseMoneyForProduct(string productId) {
        Managers.GameWatches.incrementWatch(GameWatch.CURRENT_CANDIES, -1 * PriceForProduct(productId));
        Managers.GameWatches.incrementWatch(GameWatch.SHOP_CANDIES_SPENT, PriceForProduct(productId));
    }

    /// <summary>
    /// Picks a pack from the product's full price, not from the shortfall, so a player short by a
    /// few candies is offered a pack covering the whole price.
    /// </summary>
    private string DeterminePackToBuyProduct(string productId) {
        int candiesNeeded = PriceForProduct(productId);
        return DeterminePackToSpendCandies(candiesNeeded);
    }

    /// <summary>
    /// Returns the smallest-numbered pack among the five whose amount covers the request, falling
    /// back to the largest. Example: if pack 1 gives 100 and pack 2 gives 500, a need of 300
    /// returns pack_candies_2.
    /// </summary>
    public string DeterminePackToSpendCandies(int candyCount) {
        for (int i = 1; i < 6; i++) {
            string productId = string.Format("pack_candies_{0}", i);
            if (WatchIncrementForProduct(productId) >= candyCount) {
                return productId;
            }
        }
        return "pack_candies_5";
    }

    /// <summary>
    /// Same search over the four battery packs, falling back to pack_battery_4 when none is large
    /// enough.
    /// </summary>
    public string DetermineBatteryProduct(int batteryCount) {
        for (int i = 1; i < 5; i++) {
            string productId = string.Format("pack_battery_{0}", i);
            if (WatchIncrementForProduct(productId) >= batteryCount) {
                return productId;
            }
        }
        return "pack_battery_4";
    }

    /// <summary>
    /// Credits the product's increment to its mapped watch and saves; any product that yields a
    /// positive increment must appear in watchesCorrespondance or the lookup throws
    /// KeyNotFoundException.
    /// </summary>
    private void UpdateWatchIfNeeded(string productId) {
        int incrementValue = WatchIncrementForProduct(productId);
        if (incrementValue > 0) {
            if (TypeForProduct(productId) == ProductType.UPGRADE) {
                Managers.GameWatches.incrementWatch(GameWatch.SHOP_UPGRADES_COUNT, 1);
            }
            GameWatch w = watchesCorrespondance[productId];
            Managers.GameWatches.incrementWatch(w, incrementValue);
            Managers.GameWatches.SaveWatches();
        }
    }

    /// <summary>
    /// Confirm callback of the candy popup opened by PurchaseCandies; it buys the stored pack
    /// through the store, and OnPurchaseComplete then finds pId equal to the pending id and
    /// completes normally.
    /// </summary>
    private void candiesPurchased() {
        TorlevikStore.Instance.Purchase(productIdInPurchase);
    }

    public void PurchaseCandies(int neededCandies) {
        productIdInPurchase = DeterminePackToSpendCandies(neededCandies);
        Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_BUY_CANDIES, candiesPurchased, null, productIdInPurchase);
    }

    /// <summary>
    /// Owned non-consumables fail at once; an unaffordable virtual product becomes the pending id
    /// and opens the candy-pack popup; an affordable virtual one is charged, counted, saved and
    /// credited here; non-virtual ones go to the store, whose callbacks finish the flow.
    /// </summary>
    public void Purchase(string productId) {
        if (Unlocked(productId)) {
            if (purchaseFailed != null) {
                purchaseFailed();
            }
            return;
        }

        if (!CanAfford(productId)) {
            productIdInPurchase = productId;
            PopupCandiesPackPurchase();
            return;
        } else {
            if (VirtualProduct(productId)) {
                Dictionary<string, string> purchaseEventParams = new Dictionary<string, string>();
                purchaseEventParams["PRODUCT"] = productId;
                TrackingManager.SendEvent("SHOP_BUY_VIRTUAL", purchaseEventParams);
                DecreaseMoneyForProduct(productId);
                Managers.GameWatches.incrementWatch(GameWatch.SHOP_PURCHASES_COUNT, 1);
                Managers.GameWatches.SaveWatches();
                // The candy deduction is saved before the product's watch is credited, and
                // UpdateWatchIfNeeded saves again after crediting.
                UpdateWatchIfNeeded(productId);

                if (purchaseComplete != null) {
                    purchaseComplete();
                    productIdInPurchase = null;
                }
            } else {
                TorlevikStore.Instance.Purchase(productId);
            }
        }
    }

    /// <summary>
    /// Stores the product as pending so the popup's confirm callback, which takes no argument, can
    /// pass it back to Purchase.
    /// </summary>
    public void PopupProductPurchase(string productId) {
        productIdInPurchase = productId;
        Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_BUY_ITEM, ConfirmProductPurchase, DismissProductPurchase, productIdInPurchase);
    }

    public void ConfirmProductPurchase() {
        Purchase(productIdInPurchase);
    }

    public void DismissProductPurchase() {
        if (purchaseCanceled != null) {
            purchaseCanceled();
        }
    }

    /// <summary>
    /// Must run after productIdInPurchase is set, since the offered pack is derived from the
    /// pending product's price.
    /// </summary>
    public void PopupCandiesPackPurchase() {
        Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_BUY_CANDIES, ConfirmCandiesPackPurchase, DismissCandiesPackPurchase, DeterminePackToBuyProduct(productIdInPurchase));
    }

    /// <summary>
    /// Purchases the pack, not the pending product; the pending id stays set so OnPurchaseComplete
    /// can retry the original product once the pack arrives.
    /// </summary>
    public void ConfirmCandiesPackPurchase() {
        Purchase(DeterminePackToBuyProduct(productIdInPurchase));
    }

    public void DismissCandiesPackPurchase() {
    }

    #endregion

    #region Promo handling
    /// <summary>
    /// Redemption is kept in PlayerPrefs under BONUSCODE_ plus the promo id and saved at once;
    /// IsPromoCodeUnlocked reads it with the default 0, so an unknown id counts as not redeemed.
    /// </summary>
    public void SetPromoCodeUnlocked(string pid) {
        PlayerPrefs.SetInt("BONUSCODE_" + pid, 1);
        PlayerPrefs.Save();
    }

    public bool IsPromoCodeUnlocked(string pid) {
        return PlayerPrefs.GetInt("BONUSCODE_" + pid) != 0;
    }

    /// <summary>
    /// Sends the entered code to the server together with every promo id not yet redeemed on this
    /// device; interactions stay disabled until PromoCheckFinished or RequestFailed re-enables
    /// them.
    /// </summary>
    public void CheckPromoCode(string code) {
        List<string> codesToBeChecked = new List<string>();
        foreach (Hashtable h in promocodes) {
            if (!IsPromoCodeUnlocked((string)h["pId"])) {
                codesToBeChecked.Add((string)h["pId"]);
            }
        }
        if (codesToBeChecked.Count > 0) {
            ServerUtils.SetPromoCode(code, codesToBeChecked);
            Managers.DisableInteractions();
            TorlevikResponseParser.promoCodeCheckFinished += PromoCheckFinished;
        }else {
            // With nothing left to redeem, no request is made and the parser's completion delegate
            // is invoked directly with the empty list.
            TorlevikResponseParser.promoCodeCheckFinished(codesToBeChecked);
        }
    }

    /// <summary>
    /// Unsubscribes itself first so each request credits rewards only once, then adds each valid
    /// code's battery or candy count and marks it redeemed so it is not checked again.
    /// </summary>
    public void PromoCheckFinished(List<string> validCodes) {
        TorlevikResponseParser.promoCodeCheckFinished -= PromoCheckFinished;
        Managers.EnableInteractions();
        foreach (string s in validCodes) {
            GameWatch wCount = (GameWatch)(GetRewardForPromo(s) == "Batteries" ? GameWatch.BATTERY_COUNT : GameWatch.CURRENT_CANDIES);
            int count = GetCountForPromo(s);
            Managers.GameWatches.incrementWatch(wCount, count);
            SetPromoCodeUnlocked(s);
        }
        Managers.GameWatches.SaveWatches();
    }

    /// <summary>
    /// True when at least one promo id is still unredeemed; an empty list gives false.
    /// </summary>
    public bool PromoCodesAvailable() {
        bool b = false;
        foreach (Hashtable h in promocodes) {
            b |= !IsPromoCodeUnlocked((string)h["pId"]);
        }
        return b;
    }

    /// <summary>
    /// Each promo entry holds a pId and either a Batteries or a Candies count; Batteries takes
    /// precedence when both are present, and an unknown id gives null, which PromoCheckFinished
    /// treats as candies.
    /// </summary>
    public string GetRewardForPromo(string pid) {
        foreach (Hashtable h in promocodes) {
            if ((string)h["pId"] == pid) {
                return h.ContainsKey("Batteries") ? "Batteries" : "Candies";
            }
        }
        return null;
    }

    /// <summary>
    /// Counts are stored as strings and parsed here; an unknown id gives 0, so nothing is credited
    /// for it.
    /// </summary>
    public int GetCountForPromo(string pid) {
        foreach (Hashtable h in promocodes) {
            if ((string)h["pId"] == pid) {
                return h.ContainsKey("Batteries") ? int.Parse((string)h["Batteries"]) : int.Parse((string)h["Candies"]);
            }
        }
        return 0;
    }
    #endregion

    #region Video handling

    /// <summary>
    /// Requests free candies from the ad manager, then fires purchaseCanceled as dismissing does.
    /// </summary>
    public void ConfirmWatchVideo() {
        Managers.AdManager.FreeCandies();
        if (purchaseCanceled != null) {
            purchaseCanceled();
        }
    }

    public void DismissWatchVideo() {
        if (purchaseCanceled != null) {
            purchaseCanceled();
        }
    }

    public void LaunchVideo() {
    }
    #endregion

    #region Transaction restoration
    public void RestoreTransactions() {
        TorlevikStore.Instance.Restore();
    }
    #endregion

    /// <summary>
    /// Counts virtual products that are affordable and still upgradable, across upgrades,
    /// consumables and non-consumables; upgrades must also belong to an unlocked projectile, and
    /// candy packs are never counted.
    /// </summary>
    public void ComputeBuyableProductNumber() {
        buyableProductNumber = 0;
        if (productsPerTypes == null) {
            return;
        }
        foreach (string productId in (ArrayList)productsPerTypes["Upgrade"]) {
            if (CanAfford(productId) && VirtualProduct(productId) && ProductIsUpgradable(productId) && ProjectileIsUnlocked(productId)) {
                buyableProductNumber++;
            }
        }
        foreach (string productId in (ArrayList)productsPerTypes["Consumables"]) {
            if (CanAfford(productId) && VirtualProduct(productId) && ProductIsUpgradable(productId)) {
                buyableProductNumber++;
            }
        }
        foreach (string productId in (ArrayList)productsPerTypes["NonConsumables"]) {
            if (CanAfford(productId) && VirtualProduct(productId) && ProductIsUpgradable(productId)) {
                buyableProductNumber++;
            }
        }
    }

    /// <summary>
    /// Ids with no projectile type in the mission manager, such as gadgets or packs, are treated as
    /// unlocked.
    /// </summary>
    private bool ProjectileIsUnlocked(string productId) {
        if (Managers.MissionManager.projTypes.ContainsKey(productId)) {
            ProjectileType t = Managers.MissionManager.projTypes[productId];
            return Managers.MissionManager.getUnlockedProjectiles().Contains(t);
        }
        return true;
    }

    /// <summary>
    /// Picks at random among products that are affordable and still upgradable, falling back to the
    /// rest, and returns an empty string when no product is listed. Upgrades for locked projectiles
    /// are left out of both lists; non-virtual products count as affordable.
    /// </summary>
    public string GetRandomPurchasableProduct() {
        List<string> purchasableProducts = new List<string>();
        List<string> remainingProducts = new List<string>();

        foreach (string productId in (ArrayList)productsPerTypes["Upgrade"]) {
            if (ProjectileIsUnlocked(productId)) {
                if (CanAfford(productId) && ProductIsUpgradable(productId)) {
                    purchasableProducts.Add(productId);
                } else {
                    remainingProducts.Add(productId);
                }
            }
        }
        foreach (string productId in (ArrayList)productsPerTypes["Consumables"]) {
            if (CanAfford(productId) && ProductIsUpgradable(productId)) {
                purchasableProducts.Add(productId);
            } else {
                remainingProducts.Add(productId);
            }
        }
        foreach (string productId in (ArrayList)productsPerTypes["NonConsumables"]) {
            if (CanAfford(productId) && ProductIsUpgradable(productId)) {
                purchasableProducts.Add(productId);
            } else {
                remainingProducts.Add(productId);
            }
        }
        foreach (string productId in (ArrayList)productsPerTypes["Candies"]) {
            if (CanAfford(productId) && ProductIsUpgradable(productId)) {
                purchasableProducts.Add(productId);
            } else {
                remainingProducts.Add(productId);
            }
        }
        if (purchasableProducts.Count > 0) {
            // Random.Range with integer bounds excludes the upper bound, so every index in the
            // list can be chosen and none beyond it.
            return purchasableProducts[Random.Range(0, purchasableProducts.Count)];
        } else if (remainingProducts.Count > 0) {
            return remainingProducts[Random.Range(0, remainingProducts.Count)];
        } else {
            return string.Empty;
        }
    }
}
