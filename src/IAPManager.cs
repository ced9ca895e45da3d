/*
 * Sets up in-app purchasing through Unity IAP and hands each store result back to the game. Start
 * registers ten consumable product IDs and initializes purchasing with this object as the
 * listener. OnInitialized then keeps the controller, and every Buy method passes its ID to that
 * controller. When the store reports a paid purchase, ProcessPurchase hides the loading
 * background, calls the matching grant on the shop handler and confirms the purchase as complete.
 * On failure, OnPurchaseFailed hides the background and shows an error popup. Other code reaches
 * the component through the static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Assigned in Awake, so if a scene holds more than one IAPManager, the last one to wake is the
    /// one stored here.
    /// </summary>
    public static IAPManager Instance;

    [SerializeField] private ShopMenuControlHandler shopMenuControlHandler;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private GameObject iapLoadingBG;    // shown by the shop while the store answers

    /// <summary>
    /// Stays null until OnInitialized runs; Start relies on that to initialize only once, and every
    /// purchase goes through it.
    /// </summary>
    private IStoreController storeController;

    // Product IDs in the store
    private const string patientBooster = "patient_booster";
    /// <summary>
    /// Each ID here must match a product set up in the store, and ProcessPurchase switches on the
    /// same constants, so a new product needs an entry in InitializePurchasing and a case in the
    /// switch.
    /// </summary>
    private const string marketingBooster = "marketing_booster";
    private const string comboPack = "combo_pack";
    private const string gems250 = "gems_250";
    private const string gems1500 = "gems_1500";
    private const string gems7500 = "gems_7500";
    private const string gems25000 = "gems_25000";
    private const string venus = "venus";
    private const string ultimateBreakRoom = "ultimate_break_room";
    private const string computerRoom = "computer_room";

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (storeController == null)
        {
            InitializePurchasing();
        }
    }

    private void InitializePurchasing()
    {
        // Every product is registered as Consumable, so the store lets the player buy the same ID
        // again and again.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(patientBooster, ProductType.Consumable);
        builder.AddProduct(marketingBooster, ProductType.Consumable);
        builder.AddProduct(comboPack, ProductType.Consumable);
        builder.AddProduct(gems250, ProductType.Consumable);
        builder.AddProduct(gems1500, ProductType.Consumable);
        builder.AddProduct(gems7500, ProductType.Consumable);
        builder.AddProduct(gems25000, ProductType.Consumable);
        builder.AddProduct(venus, ProductType.Consumable);
        builder.AddProduct(ultimateBreakRoom, ProductType.Consumable);
        builder.AddProduct(computerRoom, ProductType.Consumable);

        // Initialization is asynchronous: the store calls OnInitialized when it is ready, and
        // storeController stays null until then.
        UnityPurchasing.Initialize(this, builder);
    }

    #region Buy
    public void BuyPatientBooster() { BuyProductID(patientBooster); }
    public void BuyMarketingBooster() { BuyProductID(marketingBooster); }
    public void BuyComboPack() { BuyProductID(comboPack); }
    public void Buy250Gems() { BuyProductID(gems250); }
    public void Buy1500Gems() { BuyProductID(gems1500); }
    public void Buy7500Gems() { BuyProductID(gems7500); }
    public void Buy25000Gems() { BuyProductID(gems25000); }
    public void BuyVenus() { BuyProductID(venus); }
    public void BuyUltimateBreakRoom() { BuyProductID(ultimateBreakRoom); }
    public void BuyComputerRoom() { BuyProductID(computerRoom); }

    /// <summary>
    /// Only starts the purchase; the result comes back later through ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId)
    {
        storeController.InitiatePurchase(productId);
    }
    #endregion

    #region Store answers
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Kept so that BuyProductID can start purchases through it.
        storeController = controller;
    }

    // Paid: the shop grants the goods
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Hidden before the switch, so the loading background clears whatever product arrives.
        iapLoadingBG.SetActive(false);

        // Picks the grant by product ID; an ID missing from the cases grants nothing but is still
        // confirmed below.
        switch (args.purchasedProduct.definition.id)
        {
            case patientBooster:
                shopMenuControlHandler.CompletePurchasePatientBooster();
                break;
            case marketingBooster:
                shopMenuControlHandler.CompletePurchaseMarketingBooster();
                break;
            case comboPack:
                shopMenuControlHandler.CompleteComboPack();
                break;
            case gems250:
                shopMenuControlHandler.CompletePurchase250Gems();
                break;
            case gems1500:
                shopMenuControlHandler.CompletePurchase1500Gems();
                break;
            case gems7500:
                shopMenuControlHandler.CompletePurchase7500Gems();
                break;
            case gems25000:
                shopMenuControlHandler.CompletePurchase25000Gems();
                break;
            case venus:
                shopMenuControlHandler.CompletePurchaseVenus();
                break;
            case ultimateBreakRoom:
                shopMenuControlHandler.CompletePurchaseUltimateBreakRoom();
                break;
            case computerRoom:
                shopMenuControlHandler.CompletePurchaseComputerRoom();
                break;
            default:
                break;
        }

        // Complete tells the store the goods were granted, so it does not deliver this purchase
        // again.
        return PurchaseProcessingResult.Complete;
    }

    // Not paid: tell the player, grant nothing
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Hidden just as on success. The failure reason goes into both the log and the popup text,
        // e.g. "Purchase failed (UserCancelled)".
        iapLoadingBG.SetActive(false);
        Debug.Log("Purchase failed: " + product.definition.id + " (" + failureReason + ")");
        popupCanvasManager.ActivatePopupErrorBoxCanvas("Purchase failed (" + failureReason + ")");
    }
    #endregion
}
