/*
 * Runs the shop screen. It switches between the shop, VIP deal and skins pages, and between the
 * money, gem, staff and blueprint item tabs. Most offers follow the same path: a Buy or Purchase
 * handler opens a confirmation canvas, then a Confirm or Cancel handler closes it. Offers paid
 * with in-game currency check the balance in saveLoadData.playerData, then spend it through
 * CurrencyManager or pass the cost to StaffDataHandler or BlueprintDataHandler. Store offers call
 * IAPManager.Instance, and a separate Complete method grants the reward. The staff and blueprint
 * tutorial boxes are driven by two visit flags in milestone data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopMenuControlHandler : MonoBehaviour
{
    /// <summary>
    /// Holds the milestone data that carries isStaffShopVisited and isBlueprintShopVisited. The
    /// tutorial logic reads it fresh on each evaluation and saves it whenever one of those flags
    /// turns true.
    /// </summary>
    [SerializeField] MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] CurrencyManager currencyManager;
    [SerializeField] PopupCanvasManager popupCanvasManager;
    /// <summary>
    /// Pressed and unpressed sprites for the four item tabs (money, gem, staff, blueprint), swapped
    /// by PlayButtonAnimation. The three page buttons use the sprites under the Sprites header
    /// instead.
    /// </summary>
    [SerializeField] Sprite buttonNotPressed, buttonPressed;
    [SerializeField] SoundManager soundManager;

    [SerializeField]GameObject shopCanvas;
    /// <summary>
    /// shopButtonTabAnimator must carry an Animator, because the page handlers fetch it with
    /// GetComponent and fire the "ShopPop", "VIPPop" or "SkinsPop" trigger on it.
    /// </summary>
    [SerializeField]GameObject vipDealCanvas, skinsCanvas, shopButtonTabAnimator;
    /// <summary>
    /// These three page buttons are reordered and toggled by ResetButtonSettings.
    /// InitializeShopMenu gives them their starting sprites and sizes.
    /// </summary>
    [SerializeField] GameObject vipDealsButton, shopButton, skinsButton;
    [SerializeField] SkinsControlHandler skinsControlHandler;

    [SerializeField] TopMenuControlHandler topMenuControlHandler; // when buying patient booster or marketing booster, the canvas counter must be updated.
    [SerializeField]FloorDataHandler floorDataHandler; // marketing booster and combo pack uses this to multiply the fame.

    //this is used in updating the menu state for tutorial. Enabling and disabling its box.
    [SerializeField] GameObject staffTutorialPopupBox;
    /// <summary>
    /// The two tutorial boxes are never both turned on: EnableOrDisableTutorialPopupBox shows at
    /// most one of them, and the VIP and skins pages hide both.
    /// </summary>
    [SerializeField] GameObject blueprintTutorialPopupBox;
    /// <summary>
    /// This class only activates this background, in the confirm handlers that start a store
    /// purchase through IAPManager.
    /// </summary>
    [SerializeField] GameObject iapLoadingBG;

    //used to transfer values onto the confirmation screen button
    SoCacheloader ticketJobType;

    [Header("Top Menu")]
    [SerializeField] GameObject staffTicketCanvas;
    [SerializeField] GameObject blueprintTicketCanvas;

    [Header("Data")]
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] StaffSaveLoadData staffSaveLoadData;
    /// <summary>
    /// Creates staff from the hire handlers. It receives the price, the currency label, a random
    /// value and, for ticket hires, the job type.
    /// </summary>
    [SerializeField] StaffDataHandler staffDataHandler;

    [Header("VIP Deals")]
    [SerializeField] GameObject purchase500MoneyConfirmationCanvas_VIPCard;
    [SerializeField] GameObject purchase28KMoneyConfirmationCanvas_VIPCard, purchase1StaffTicketConfirmationCanvas_VIPCard;
    [SerializeField] GameObject purchase1BlueprintTicketConfirmationCanvas_VIPCard, purchase10GemsConfirmationCanvas_VIPCard, purchase100GemsConfirmationCanvas_VIPCard; 

    [Header("Money")]
    [SerializeField] GameObject moneyItemsCanvas, moneyTabButton, moneyTabText;
    [SerializeField]GameObject purchase5kMoneyConfirmationCanvas, purchase10kMoneyConfirmationCanvas, purchase110kMoneyConfirmationCanvas;
    [SerializeField]GameObject purchase1200kMoneyConfirmationCanvas;
    [SerializeField]GameObject purchase12kMoneyConfirmationCanvas, purchase2XIncomePatientsConfirmationCanvas, purchaseMarketingBoosterConfirmationCanvas, purchaseComboPackConfirmationCanvas;
    /// <summary>
    /// Each info canvas is opened and closed by its own pair of handlers further down. None of them
    /// changes any data.
    /// </summary>
    [SerializeField]GameObject patientBoosterInfoCanvas, marketingBoosterInfoCanvas, ComboPackInfoCanvas;

    [Header("Gem")]
    [SerializeField] GameObject gemItemsCanvas, gemTabButton, gemTabText;
    [SerializeField] GameObject purchase250GemsConfirmationCanvas, purchase1500GemsConfirmationCanvas, purchase7500GemsConfirmationCanvas;
    [SerializeField] GameObject purchase25KGemsConfirmationCanvas, purchase15KGemsConfirmationCanvas;

    [Header("Staff")]
    [SerializeField] GameObject staffItemCanvas, staffTabButton, staffTabText;
    [SerializeField] GameObject hireStaffMoneyPopupConfirmationCanvas, hireStaffGemPopupConfirmationCanvas, hire9StaffGemPopupConfirmationCanvas;
    [SerializeField] GameObject hireStaffTicketPopupConfirmationCanvas;
    [SerializeField] GameObject hireVenusConfirmationCanvas;
    [SerializeField] GameObject venusInfoCanvas;

    [Header("Blueprint")]
    [SerializeField] BlueprintDataHandler blueprintDataHandler;
    [SerializeField] GameObject blueprintTicketPopupConfirmationCanvas, blueprint500GemsPopupConfirmationCanvas;
    [SerializeField] GameObject blueprintUltimateBreakRoomPopupConfirmationCanvas, blueprintUltimateBreakRoomInfoCanvas, blueprintComputerRoomPopupConfirmationCanvas, blueprintComputerRoomInfoCanvas;
    [SerializeField] GameObject blueprintItemCanvas, blueprintTabButton, blueprintTabText;
    /// <summary>
    /// blueprint9ObtainedCanvas is only closed in this class, by
    /// Close9BlueprintReceivedCanvasButton.
    /// </summary>
    [SerializeField] GameObject blueprint9ObtainedCanvas, blueprint9GemPopupConfirmationCanvas, blueprintPopupConfirmationCanvas;

    [Header("ItemObtained")]
    public GameObject staffObtainedCanvas;

    [Header("Daily Deal")]
    [SerializeField] GameObject dailyDealConfirmationCanvas, dailyDealReceivedCanvas;

    [Header("Rewards")]
    [SerializeField] GameObject moneyGemPopupConfirmationCanvas;
    /// <summary>
    /// moneyGemIcon and moneyGemText belong to the shared reward panel that
    /// UpdateMoneyGemReceivedUI fills for every money, gem and ticket reward.
    /// </summary>
    [SerializeField] Image moneyGemIcon;
    [SerializeField] TextMeshProUGUI moneyGemText;
    /// <summary>
    /// Icon per reward kind: moneyReceivedIcon for cash, gemReceivedIcon for store gem packs,
    /// gemIcon for gems bought with VIP cards, and the two ticket icons for VIP ticket deals.
    /// </summary>
    [SerializeField] Sprite moneyReceivedIcon, gemReceivedIcon, staffTicketIcon, blueprintTicketIcon, gemIcon;

    [Header("Sprites")]
    [SerializeField]Sprite shopButtonPressedSprite;
    /// <summary>
    /// shopButtonPressedSprite marks the shop page button as selected at start. The VIP and skins
    /// buttons get their own sprites at the smaller size.
    /// </summary>
    [SerializeField] Sprite vipDealButtonSprite, skinsButtonSprite;

    #region Initialization
    /// <summary>
    /// Puts the shop into its starting state: the tutorial box matches the saved flags, the shop
    /// page is the selected and visible one, the three page buttons get their default look, and the
    /// skins page picks its own button through SkinsControlHandler.
    /// </summary>
    public void InitializeShopMenu()
    {   
        // Runs before any page is shown, so the right tutorial box is already set from the
        // milestone flags when the shop page appears.
        EnableOrDisableTutorialPopupBox();
        ResetButtonSettings(shopButton);
        EnableShopCanvas(shopCanvas);

        //Resizing the size of the buttons for shop, vip deal and skins.
        shopButton.GetComponent<Image>().sprite = shopButtonPressedSprite;
        // The selected shop button is drawn larger, 124 by 46, against 109 by 34 for the other
        // two. ShopButton, VipDealButton and SkinsButton do not set these sprites or sizes again.
        shopButton.GetComponent<RectTransform>().sizeDelta = new Vector2(124, 46);

        vipDealsButton.GetComponent<Image>().sprite = vipDealButtonSprite;
        vipDealsButton.GetComponent<RectTransform>().sizeDelta = new Vector2(109, 34);

        skinsButton.GetComponent<Image>().sprite = skinsButtonSprite;
        skinsButton.GetComponent<RectTransform>().sizeDelta = new Vector2(109, 34);

        //initialize the buttons for skins. Basically to select the appropriate button.((divert to SkinsControlHandler))
        skinsControlHandler.InitializeSkinShopMenu();
    }
    #endregion

    #region Main Shop Menu
    /// <summary>
    /// Selects the shop page. The button is disabled and reordered on every call, but the sound,
    /// the "ShopPop" trigger and the canvas switch happen only when the shop canvas is not already
    /// active. Repeated clicks therefore do not replay the animation.
    /// </summary>
    public void ShopButton()
    {
        ResetButtonSettings(shopButton);

        if (!shopCanvas.activeSelf)
        {
            soundManager.PlayTabSelectSFX();
            shopButtonTabAnimator.GetComponent<Animator>().SetTrigger("ShopPop");
            EnableShopCanvas(shopCanvas);
        }

        //if the player is entering for the first time, it means this popupBox is not active and this button is not selected yet. So it should still be active.
        //if the user leaves the staff bar and hasn't clicked any, it will still retain its active box.
        //if the user clicks any item on the shopmenu, disable this method to ensure the box is not enabled(since we've already seen it once or twice)
        EnableOrDisableTutorialPopupBox();

    }

    /// <summary>
    /// Selects the VIP deal page the same way ShopButton selects the shop page, using the "VIPPop"
    /// trigger. It then hides both tutorial boxes, which belong to the shop page only.
    /// </summary>
    public void VipDealButton()
    {
        ResetButtonSettings(vipDealsButton);

        if (!vipDealCanvas.activeSelf)
        {
            soundManager.PlayTabSelectSFX();
            shopButtonTabAnimator.GetComponent<Animator>().SetTrigger("VIPPop");
            EnableShopCanvas(vipDealCanvas);
        }

        //this tutorial popup should not be active if we're already on the vip deal canvas. This prevents the event when user leaves the staff canvas, 
        staffTutorialPopupBox.SetActive(false);
        blueprintTutorialPopupBox.SetActive(false);
    }

    /// <summary>
    /// Selects the skins page the same way, using the "SkinsPop" trigger, and hides both tutorial
    /// boxes.
    /// </summary>
    public void SkinsButton()
    {
        ResetButtonSettings(skinsButton);

        if (!skinsCanvas.activeSelf)
        {
            soundManager.PlayTabSelectSFX();
            shopButtonTabAnimator.GetComponent<Animator>().SetTrigger("SkinsPop");
            EnableShopCanvas(skinsCanvas);
        }

        //this tutorial popup should not be active if we're already on the skins canvas. This prevents the event when user leaves the staff canvas, 
        staffTutorialPopupBox.SetActive(false);
        blueprintTutorialPopupBox.SetActive(false);
    }

    /// <summary>
    /// Turns all three page canvases off before turning the requested one on. When newCanvas is one
    /// of the three, exactly one page ends up visible; the order matters, since switching on first
    /// would be undone by the deactivation.
    /// </summary>
    void EnableShopCanvas(GameObject newCanvas)
    {
        shopCanvas.SetActive(false);
        vipDealCanvas.SetActive(false);
        skinsCanvas.SetActive(false);

        newCanvas.SetActive(true);
    }

    /// <summary>
    /// Makes every page button clickable again, then disables only the chosen one so the current
    /// page cannot be selected twice. SetSiblingIndex(2) moves the chosen button to sibling
    /// position 2. Unity UI draws later siblings on top, so the chosen button overlaps a neighbour
    /// placed before it.
    /// </summary>
    void ResetButtonSettings(GameObject newButton)
    {
        shopButton.GetComponent<Button>().interactable = true;
        vipDealsButton.GetComponent<Button>().interactable = true;
        skinsButton.GetComponent<Button>().interactable = true;
        newButton.GetComponent<Button>().interactable = false;
        newButton.transform.SetSiblingIndex(2);
    }

    #endregion

    #region Tab Buttons and Item Canvas

    /// <summary>
    /// Switches to the money item tab. The sound and tab animation play only when the tab is not
    /// already shown, while the canvas switch and the tutorial check run on every click.
    /// </summary>
    public void MoneyTabButton()
    {
        if (!moneyItemsCanvas.activeSelf)
        {
            soundManager.PlaySelectMenuSFX();
            PlayButtonAnimation(moneyTabButton, moneyTabText);
        }
        // Exactly one flag is true in each tab handler, so only the chosen item canvas stays
        // active.
        ProcessTabItemCanvas(true, false, false, false);
        // This must run after ProcessTabItemCanvas, because the tooltip logic reads
        // staffItemCanvas.activeSelf and blueprintItemCanvas.activeSelf to decide which tab counts
        // as visited.
        ProcessStaffAndBlueprintTooltip(); //this enables the popupBox if either or both conditions haven't met yet.
    }

    /// <summary>
    /// Switches to the gem item tab, following the same steps as MoneyTabButton.
    /// </summary>
    public void GemTabButton()
    {
        if (!gemItemsCanvas.activeSelf)
        {
            soundManager.PlaySelectMenuSFX();
            PlayButtonAnimation(gemTabButton, gemTabText);
        }
        ProcessTabItemCanvas(false, true, false, false);
        ProcessStaffAndBlueprintTooltip(); //this enables the popupBox if either or both conditions haven't met yet.
    }

    /// <summary>
    /// Switches to the staff item tab. On the player's first visit, the tooltip step below marks
    /// the staff shop as visited, because the staff canvas is active by then and neither flag is
    /// set yet.
    /// </summary>
    public void StaffTabButton()
    {
        if (!staffItemCanvas.activeSelf)
        {
            PlayButtonAnimation(staffTabButton, staffTabText);
            soundManager.PlaySelectMenuSFX();
        }
        ProcessTabItemCanvas(false, false, true, false);
        ProcessStaffAndBlueprintTooltip(); //this enables the popupBox if either or both conditions haven't met yet.
    }

    /// <summary>
    /// Switches to the blueprint item tab. Because the staff canvas is hidden first, the tooltip
    /// step can mark the blueprint shop as visited, but only if the staff shop was already visited.
    /// </summary>
    public void BlueprintTabButton()
    {
        if (!blueprintItemCanvas.activeSelf)
        {
            PlayButtonAnimation(blueprintTabButton, blueprintTabText);
            soundManager.PlaySelectMenuSFX();
        }
        ProcessTabItemCanvas(false, false, false, true);
        ProcessStaffAndBlueprintTooltip();
    }

    void ProcessTabItemCanvas(bool isMoneyItem, bool isGemItem, bool isStaffItem, bool isBlueprintItem)
    {
        moneyItemsCanvas.SetActive(isMoneyItem);
        gemItemsCanvas.SetActive(isGemItem);
        staffItemCanvas.SetActive(isStaffItem);
        blueprintItemCanvas.SetActive(isBlueprintItem);
    }

    /// <summary>
    /// Resets all four tabs to the unpressed sprite, drops each tab's first child to y = -2 and
    /// hides every label, then raises the chosen tab's first child to y = 16, gives it the pressed
    /// sprite and shows its label. Each tab button needs a first child with a RectTransform.
    /// </summary>
    void PlayButtonAnimation(GameObject newButton, GameObject newTextGO)
    {
        moneyTabButton.GetComponent<Image>().sprite = buttonNotPressed;
        gemTabButton.GetComponent<Image>().sprite = buttonNotPressed;
        staffTabButton.GetComponent<Image>().sprite = buttonNotPressed;
        blueprintTabButton.GetComponent<Image>().sprite = buttonNotPressed;

        moneyTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, -2);
        gemTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, -2);
        staffTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, -2);
        blueprintTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, -2);

        moneyTabText.SetActive(false);
        gemTabText.SetActive(false);
        staffTabText.SetActive(false);
        blueprintTabText.SetActive(false);

        newButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, 16);
        newButton.GetComponent<Image>().sprite = buttonPressed;
        newTextGO.SetActive(true);
    }

    /// <summary>
    /// Returns the item area to the staff tab and scrolls the staff and blueprint lists back to
    /// their left edge, since a horizontalNormalizedPosition of 0 is the start. It plays no sound
    /// and does not run the tutorial check. Both item canvases need a ScrollRect on their first
    /// child.
    /// </summary>
    public void ResetShopTabCanvas()
    {
        ProcessTabItemCanvas(false, false, true, false);
        PlayButtonAnimation(staffTabButton, staffTabText);

        staffItemCanvas.transform.GetChild(0).GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
        blueprintItemCanvas.transform.GetChild(0).GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
    }

    /// <summary>
    /// Records tutorial progress in a fixed order: the staff flag can only be set first, and the
    /// blueprint flag only once the staff flag is set. Visiting the blueprint tab before the staff
    /// tab therefore records nothing. Each flag is saved at most once, in the call where it flips.
    /// </summary>
    void ProcessStaffAndBlueprintTooltip()
    {
        // newData is the same object held by milestoneSaveLoadData, so the flag assignments below
        // change the data that SaveMilestoneData writes.
        MilestoneData newData = milestoneSaveLoadData.milestoneData;

        //process the logic for the visited property(make sure the viewers has seen the pages) Staff and Blueprints

        //saving the data after the process has been done.
        if (staffItemCanvas.activeSelf && !newData.isStaffShopVisited && !newData.isBlueprintShopVisited)
        {
            newData.isStaffShopVisited = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }
        else if(blueprintItemCanvas.activeSelf && newData.isStaffShopVisited && !newData.isBlueprintShopVisited)
        {
            newData.isBlueprintShopVisited = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }

        // Runs after any flag change, so a box hides in the same click that completes its step.
        EnableOrDisableTutorialPopupBox(); //this enables the popupBox if either or both conditions haven't met yet.

    }

    /// <summary>
    /// Picks a tutorial box from the two flags. Neither visited shows the staff box, staff only
    /// shows the blueprint box, and both visited hides both. Blueprint visited without staff
    /// visited matches no branch and leaves both boxes as they are; ProcessStaffAndBlueprintTooltip
    /// never sets that combination.
    /// </summary>
    void EnableOrDisableTutorialPopupBox()
    {
        MilestoneData newData = milestoneSaveLoadData.milestoneData;

     

        if(!newData.isStaffShopVisited && !newData.isBlueprintShopVisited) //if both conditions are false, the staff button should be checked first
        {
            staffTutorialPopupBox.SetActive(true);
            blueprintTutorialPopupBox.SetActive(false);
        }
        else if(newData.isStaffShopVisited && !newData.isBlueprintShopVisited) //if the staff has been visited but the blueprints are still not, the blueprint tips should appear.
        {
            staffTutorialPopupBox.SetActive(false);
            blueprintTutorialPopupBox.SetActive(true);
        }
        else if(newData.isStaffShopVisited && newData.isBlueprintShopVisited)
        {
            staffTutorialPopupBox.SetActive(false);
            blueprintTutorialPopupBox.SetActive(false);
        }
    }

    public void DailyDealButton()
    {
        dailyDealConfirmationCanvas.SetActive(true);
    }

    /// <summary>
    /// Grants the daily deal: two security guards from StaffDataHandler, plus blueprint stock added
    /// to the player's blueprint list, which is then saved. No currency is checked or spent here.
    /// </summary>
    public void ConfirmDailyDeal()
    {
        dailyDealConfirmationCanvas.SetActive(false);
        dailyDealReceivedCanvas.SetActive(true);

        staffDataHandler.GenerateSecurityGuard();
        staffDataHandler.GenerateSecurityGuard();

        //providing 15 security rooms for the daily deal
        List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;

        // Every entry whose blueprintName equals "Security Room" gets 15 added. If there is no
        // such entry, nothing is added; if there are two, each gets 15.
        for(int i = 0; i < roomBlueprints.Count; ++i)
        {
            if(roomBlueprints[i].blueprintName == "Security Room")
            {
                roomBlueprints[i].blueprintAmount += 15;
            }
        }

        // The blueprint amounts were changed in place on playerData, so this save persists them.
        saveLoadData.SaveData();

    }

    public void CloseDailyDealConfimration()
    {
        dailyDealConfirmationCanvas.SetActive(false);
    }

    public void CloseDailyDealReceivedCanvas()
    {
        dailyDealReceivedCanvas.SetActive(false);
    }
    #endregion

    #region VIPCardDeals
    /// <summary>
    /// VIP card deals share one pattern. The button opens a confirmation canvas; the confirm
    /// handler checks playerData.vipCard against the price, then either deducts cards, adds the
    /// item and fills the reward panel, or closes the dialog and shows an error.
    /// </summary>
    public void Purchase500MoneyVIPCardButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase500MoneyConfirmationCanvas_VIPCard.SetActive(true); 
    }
    public void ConfirmPurchase500MoneyVIPCard(){ 
        soundManager.PlayConfirmMenuSelectionSFX();

    // The check reads the balance straight from playerData, while the deduction goes through
    // CurrencyManager. With 0 cards this branch is skipped and the error popup is shown.
    if(saveLoadData.playerData.vipCard >= 1)
        {
            currencyManager.DeductVIPCard(1); 
            currencyManager.AddMoney(500); 
            purchase500MoneyConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$500", new Vector2(96, 37));
        }
        else
        {
            purchase500MoneyConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");

        }
    }
    public void CancelPurchase500MoneyVIPCard(){ 
        soundManager.PlayCancelMenuSFX();
        purchase500MoneyConfirmationCanvas_VIPCard.SetActive(false); 
    }


    public void Purchase28KMoneyVIPCardButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(true); 
    }

    public void ConfirmPurchase28KMoneyVIPCard(){ 
        soundManager.PlayConfirmMenuSelectionSFX();

        // Costs 50 cards for 28,000 money. For example, 49 cards fails the check, so the dialog
        // closes and "Not enough VIP card(s)" appears; 50 cards passes and is deducted.
        if (saveLoadData.playerData.vipCard >= 50)
        {
            currencyManager.DeductVIPCard(50); 
            currencyManager.AddMoney(28000); 
            purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$28,000", new Vector2(96, 37));
        }
        else
        {
            purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");
        }
    }

    public void CancelPurchase28KMoneyVIPCard(){
        soundManager.PlayCancelMenuSFX();
        purchase28KMoneyConfirmationCanvas_VIPCard.SetActive(false); 
    }


    public void Purchase1StaffTicketVIPCardButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(true); 
    }

    public void ConfirmPurchase1StaffTicketVIPCard(){ 
        soundManager.PlayConfirmMenuSelectionSFX();

        // The staff ticket and blueprint ticket deals each cost 10 cards for one ticket. Their
        // reward panel uses a square 198 by 198 icon size, unlike the wider money icon.
        if(saveLoadData.playerData.vipCard >= 10)
        {
            currencyManager.DeductVIPCard(10);
            currencyManager.AddStaffTicket(1);
            purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(staffTicketIcon, "1 Staff ticket", new Vector2(198, 198));
        }
        else
        {
            purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");
        }
    }
    public void CancelPurchase1StaffTicketVIPCard(){ 
        soundManager.PlayCancelMenuSFX();
        purchase1StaffTicketConfirmationCanvas_VIPCard.SetActive(false); 
    }

    public void Purchase1BlueprintTicketVIPCardButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(true);
    }

    public void ConfirmPurchase1BlueprintTicketVIPCard(){ 
        soundManager.PlayConfirmMenuSelectionSFX();

        if(saveLoadData.playerData.vipCard >= 10)
        {
            currencyManager.DeductVIPCard(10); 
            currencyManager.AddBlueprintTicket(1); 
            purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(blueprintTicketIcon, "1 Blueprint ticket", new Vector2(198, 198));
        }
        else
        {
            purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP card(s)");
        }
    }
    public void CancelPurchase1BlueprintTicketVIPCard(){ 
        soundManager.PlayCancelMenuSFX();
        purchase1BlueprintTicketConfirmationCanvas_VIPCard.SetActive(false); 
    }

    public void Purchase10GemsVIPCardButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase10GemsConfirmationCanvas_VIPCard.SetActive(true); 
    }
    public void ConfirmPurchase10GemsVIPCard(){ 
        soundManager.PlayConfirmMenuSelectionSFX();

        // Costs 10 cards for 10 gems, shown with gemIcon at 46 by 40.
        if(saveLoadData.playerData.vipCard >= 10)
        {
            currencyManager.DeductVIPCard(10); 
            currencyManager.AddGem(10); 
            purchase10GemsConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(gemIcon, "10 gems", new Vector2(46, 40));
        }
        else
        {
            purchase10GemsConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP cards");
        }
    }
    public void CancelPurchase10GemsVIPCard(){
        soundManager.PlayCancelMenuSFX();
        purchase10GemsConfirmationCanvas_VIPCard.SetActive(false); 
    }

    public void Purchase100GemsVIPCardButton(){ 
        purchase100GemsConfirmationCanvas_VIPCard.SetActive(true); 
    }

    /// <summary>
    /// Costs 100 cards for 100 gems. Here the confirm sound plays inside the success branch, after
    /// the reward panel is filled.
    /// </summary>
    public void ConfirmPurchase100GemsVIPCard()
    {
     if(saveLoadData.playerData.vipCard >= 100)
        {
            currencyManager.DeductVIPCard(100); 
            currencyManager.AddGem(100); 
            purchase100GemsConfirmationCanvas_VIPCard.SetActive(false);
            UpdateMoneyGemReceivedUI(gemIcon, "100 gems", new Vector2(46, 40));
            soundManager.PlayConfirmMenuSelectionSFX();
        }
        else
        {
            purchase100GemsConfirmationCanvas_VIPCard.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough VIP cards");
        }
    }
    public void CancelPurchase100GemsVIPCard(){ 
        purchase100GemsConfirmationCanvas_VIPCard.SetActive(false); 
    }
    #endregion

    #region MoneyDeals
    /// <summary>
    /// Money deals use the same confirm pattern as the VIP deals, but they check and deduct gems.
    /// The rates run from 50 gems for 5,000 money up to 10,000 gems for 1,200,000 money.
    /// </summary>
    public void Purchase5KMoneyButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase5kMoneyConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchase5kMoney(){ 
        // 50 gems buy 5,000 money, a rate of 100 money per gem. The same rate holds for the
        // 100-gem deal; the 1,000-gem and 10,000-gem deals give 110 and 120 money per gem.
        if(saveLoadData.playerData.gem >= 50)
        {
            currencyManager.DeductGem(50); 
            currencyManager.AddMoney(5000); 
            purchase5kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$5,000", new Vector2(96, 37));
        }
        else
        {
            purchase5kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }
    public void CancelPurchase5KMoney(){ 
        soundManager.PlayCancelMenuSFX();
        purchase5kMoneyConfirmationCanvas.SetActive(false); 
    }

    public void Purchase10KMoneyButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase10kMoneyConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchase10KMoney(){ 
        if(saveLoadData.playerData.gem >= 100)
        {
            currencyManager.DeductGem(100); 
            currencyManager.AddMoney(10000); 
            purchase10kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$10,000", new Vector2(96, 37));
        }
        else
        {
            purchase10kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }
    public void CancelPurchase10KMoney(){ 
        soundManager.PlayCancelMenuSFX();
        purchase10kMoneyConfirmationCanvas.SetActive(false); 
    }

    public void Purchase110KMoneyButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase110kMoneyConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchase110KMoney(){ 
        if(saveLoadData.playerData.gem >= 1000)
        {
            currencyManager.DeductGem(1000); 
            currencyManager.AddMoney(110000); 
            purchase110kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$110,000", new Vector2(96, 37));
        }
        else
        {
            purchase110kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }
    public void CancelPurchase110KMoney(){ 
        soundManager.PlayCancelMenuSFX();
        purchase110kMoneyConfirmationCanvas.SetActive(false); 
    }

    public void Purchase1200KMoneyButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase1200kMoneyConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchase1200KMoney(){ 
        if(saveLoadData.playerData.gem >= 10000)
        {
            currencyManager.DeductGem(10000); 
            currencyManager.AddMoney(1200000); 
            purchase1200kMoneyConfirmationCanvas.SetActive(false);
            UpdateMoneyGemReceivedUI(moneyReceivedIcon, "$1,200,000", new Vector2(96, 37));
        }
        else
        {
            purchase1200kMoneyConfirmationCanvas.SetActive(false);
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gem to purchase money.");
        }
    }
    public void CancelPurchase1200KMoney(){ 
        soundManager.PlayCancelMenuSFX();
        purchase1200kMoneyConfirmationCanvas.SetActive(false); 
    }

    //boosters are bought through IAP
    public void PurchasePatientsBooster(){ 
        purchase2XIncomePatientsConfirmationCanvas.SetActive(true); 
        soundManager.PlaySelectMenuSFX();
    }
    public void ConfirmPurchasePatientBooster(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.BuyPatientBooster();
    }
    public void CancelPurchasePatientBooster(){ 
        soundManager.PlayCancelMenuSFX();
        purchase2XIncomePatientsConfirmationCanvas.SetActive(false); 
    }
    /// <summary>
    /// Applies the patient booster by adding 100 to patientBoosterCounter, saving, and then
    /// refreshing the top menu counter so the displayed value matches the saved one.
    /// </summary>
    public void CompletePurchasePatientBooster()
    {
        purchase2XIncomePatientsConfirmationCanvas.SetActive(false);
        saveLoadData.playerData.patientBoosterCounter += 100;
        saveLoadData.SaveData();
        topMenuControlHandler.UpdatePatientBoosterCanvasCounter();
        popupCanvasManager.ActivateInfoCanvas("Patient Booster", "Patient Booster Purchased");
    }

    public void PatientBoosterInfoCanvasButton(){ 
        soundManager.PlaySelectMenuSFX();
        patientBoosterInfoCanvas.SetActive(true); 
    }
    public void ClosePatientBoosterInfoCanvasButton(){ 
        soundManager.PlayCancelMenuSFX();
        patientBoosterInfoCanvas.SetActive(false);
    }

    public void PurchaseMarketingBoosterButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchaseMarketingBoosterConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchaseMarketingBooster(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.BuyMarketingBooster();
    }
    public void CancelPurchaseMarketingBooster(){ 
        soundManager.PlayCancelMenuSFX();
        purchaseMarketingBoosterConfirmationCanvas.SetActive(false); 
    }
    /// <summary>
    /// Applies the marketing booster: adds 100 to marketingBoosterCounter, saves, refreshes the
    /// counter, and then calls AdjustFameStats after the counter has been raised.
    /// </summary>
    public void CompletePurchaseMarketingBooster()
    {
        purchaseMarketingBoosterConfirmationCanvas.SetActive(false);
        saveLoadData.playerData.marketingBoosterCounter += 100;
        saveLoadData.SaveData();
        topMenuControlHandler.UpdateMarketingBoosterCanvasCounter();
        popupCanvasManager.ActivateInfoCanvas("Marketing Booster", "Marketing Boost Purchased");
        floorDataHandler.AdjustFameStats();
    }

    public void MarketingBoosterInfoCanvasButton(){ 
        soundManager.PlaySelectMenuSFX();
        marketingBoosterInfoCanvas.SetActive(true); 
    }
    public void CloseMarketingBoosterInfoCanvasButton(){ 
        soundManager.PlayCancelMenuSFX();
        marketingBoosterInfoCanvas.SetActive(false);
    }

    public void PurchaseComboPackButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchaseComboPackConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchaseComboPack(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.BuyComboPack();
    }
    public void CancelPurchaseComboPack(){ 
        soundManager.PlayCancelMenuSFX();
        purchaseComboPackConfirmationCanvas.SetActive(false); 
    }
    /// <summary>
    /// Applies the combo pack: adds 300 to each booster counter, saves once, refreshes both top
    /// menu counters, and recalculates fame after both counters are updated.
    /// </summary>
    public void CompleteComboPack()
    {
        purchaseComboPackConfirmationCanvas.SetActive(false);
        saveLoadData.playerData.marketingBoosterCounter += 300;
        saveLoadData.playerData.patientBoosterCounter += 300;
        saveLoadData.SaveData();
        topMenuControlHandler.UpdateMarketingBoosterCanvasCounter();
        topMenuControlHandler.UpdatePatientBoosterCanvasCounter();
        popupCanvasManager.ActivateInfoCanvas("Combo Pack", "Combo Pack Purchased");
        floorDataHandler.AdjustFameStats();
    }

    public void ComboPackInfoCanvasButton(){ 
        soundManager.PlaySelectMenuSFX();
        ComboPackInfoCanvas.SetActive(true); 
    }
    public void CloseComboPackInfoCanvasButton(){ 
        soundManager.PlayCancelMenuSFX();
        ComboPackInfoCanvas.SetActive(false);
    }
    #endregion

    #region GemDeals
    public void Purchase250GemsButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase250GemsConfirmationCanvas.SetActive(true); 
    }
    /// <summary>
    /// Unlike the booster confirms, the gem confirms close their dialog right after starting the
    /// store purchase. CompletePurchase250Gems closes it again, which has no effect if it is
    /// already inactive.
    /// </summary>
    public void ConfirmPurchase250Gems(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy250Gems();
        purchase250GemsConfirmationCanvas.SetActive(false); 
    }
    /// <summary>
    /// Adds the 250 gems through CurrencyManager and shows them with gemReceivedIcon at 74 by 40.
    /// The other gem pack Complete handlers differ only in amount and label.
    /// </summary>
    public void CompletePurchase250Gems()
    {
        currencyManager.AddGem(250);
        purchase250GemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "250 gems", new Vector2(74, 40));
    }
    public void CancelPurchase250Gems(){ 
        soundManager.PlayCancelMenuSFX();
        purchase250GemsConfirmationCanvas.SetActive(false); 
    }

    public void Purchase1500GemsButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase1500GemsConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchase1500Gems(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy1500Gems();
        purchase1500GemsConfirmationCanvas.SetActive(false); 
    }
    public void CompletePurchase1500Gems()
    {
        currencyManager.AddGem(1500);
        purchase1500GemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "1,500 gems", new Vector2(74, 40));
    }
    public void CancelPurchase1500Gems(){ 
        soundManager.PlayCancelMenuSFX();
        purchase1500GemsConfirmationCanvas.SetActive(false); 
    }

    public void Purchase7500GemsButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase7500GemsConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchase7500Gems(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy7500Gems();
        purchase7500GemsConfirmationCanvas.SetActive(false); 
    }
    public void CompletePurchase7500Gems()
    {
        currencyManager.AddGem(7500);
        purchase7500GemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "7,500 gems", new Vector2(74, 40));
    }
    public void CancelPurchase7500Gems(){ 
        soundManager.PlayCancelMenuSFX();
        purchase7500GemsConfirmationCanvas.SetActive(false); 
    }

    public void Purchase25KGemsButton(){ 
        soundManager.PlaySelectMenuSFX();
        purchase25KGemsConfirmationCanvas.SetActive(true); 
    }
    public void ConfirmPurchase25KGems(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        IAPManager.Instance.Buy25000Gems();
        purchase25KGemsConfirmationCanvas.SetActive(false); 
    }
    /// <summary>
    /// The completion name uses 25000 while the button and confirm handlers use 25K; each must
    /// match whatever calls it.
    /// </summary>
    public void CompletePurchase25000Gems()
    {
        currencyManager.AddGem(25000);
        purchase25KGemsConfirmationCanvas.SetActive(false);
        UpdateMoneyGemReceivedUI(gemReceivedIcon, "25,000 gems", new Vector2(74, 40));
    }
    public void CancelPurchase25KGems(){ 
        soundManager.PlayCancelMenuSFX();
        purchase25KGemsConfirmationCanvas.SetActive(false); 
    }
    #endregion


    #region HireStaffDeal

    /// <summary>
    /// Checks the money balance when the button is pressed and opens the confirmation only if the
    /// player has at least 10,000. The two branches cover every balance, so one of them always
    /// runs.
    /// </summary>
    public void Buy1StaffMoneyButton(){ 
        soundManager.PlaySelectMenuSFX();

        if(saveLoadData.playerData.money >= 10000)
        {
            hireStaffMoneyPopupConfirmationCanvas.SetActive(true);
        }
        else if(saveLoadData.playerData.money < 10000)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough money to hire a staff!");
        }
    }
    public void Confirm1StaffMoneyButton(){ 
        soundManager.PlaySelectMenuSFX();

        hireStaffMoneyPopupConfirmationCanvas.SetActive(false); 
        // Passes the 10,000 price, the "Money" label and a random integer to StaffDataHandler.
        // UnityEngine.Random.Range with integers excludes the upper bound, so the value is 0 to
        // 49.
        staffDataHandler.GenerateStaff(10000, "Money", Random.Range(0, 50));

    }
    public void Cancel1StaffMoneyButton(){ 
        soundManager.PlayCancelMenuSFX();
        hireStaffMoneyPopupConfirmationCanvas.SetActive(false); 
    }

    public void Buy1StaffGemButton(){ 
        soundManager.PlaySelectMenuSFX();
        
        // The gem hire needs at least 100 gems. Its confirm passes Random.Range(0, 101), which
        // gives 0 to 100 inclusive.
        if(saveLoadData.playerData.gem >= 100)
        {
        hireStaffGemPopupConfirmationCanvas.SetActive(true); 
        }
        else if(saveLoadData.playerData.gem < 100)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to hire a staff!");
        }
    }

    public void Confirm1StaffGemButton(){ 
        soundManager.PlaySelectMenuSFX();
        hireStaffGemPopupConfirmationCanvas.SetActive(false); 
        staffDataHandler.GenerateStaff(100, "Gem", Random.Range(0, 101));
    }
    public void Cancel1StaffGemButton(){ 
        soundManager.PlayCancelMenuSFX();
        hireStaffGemPopupConfirmationCanvas.SetActive(false); 
    }

    #region HireStaffTicketDeal
    /// <summary>
    /// The four ticket buttons differ only in the job type they pass to ProcessStaffTicket.
    /// </summary>
    public void Buy1DoctorTicketButton(){
        ProcessStaffTicket(SoCacheloader.Doctor);
    }

    public void Buy1NurseTicketButton(){
        ProcessStaffTicket(SoCacheloader.Nurse);
    }

    public void Buy1SurgeonTicketButton(){
        ProcessStaffTicket(SoCacheloader.Surgeon);
    }

    public void Buy1MiscTicketButton(){
        ProcessStaffTicket(SoCacheloader.Misc);
    }

    /// <summary>
    /// Uses the job type saved by the last successful ProcessStaffTicket call, so a ticket button
    /// must run before this confirm. The 5 passed here matches the five-ticket check, and the
    /// random value is 0 to 89.
    /// </summary>
    public void Confirm1StaffTicketButton()
    {
        soundManager.PlaySelectMenuSFX();
        hireStaffTicketPopupConfirmationCanvas.SetActive(false);
        staffDataHandler.GenerateSpecificStaff(ticketJobType, 5, Random.Range(0,90));
    }

    public void Cancel1StaffTicketButton()
    {
        soundManager.PlayCancelMenuSFX();
        hireStaffTicketPopupConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Plays the select sound, then requires at least 5 staff tickets. On success it opens the
    /// confirmation and stores jobType for Confirm1StaffTicketButton. On failure ticketJobType
    /// keeps its previous value and only the error popup is shown.
    /// </summary>
    void ProcessStaffTicket(SoCacheloader jobType)
    {
        soundManager.PlaySelectMenuSFX();
        if(saveLoadData.playerData.staffTicket >= 5)
        {
            hireStaffTicketPopupConfirmationCanvas.SetActive(true);
            ticketJobType = jobType;
        }
        else{
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough tickets to hire a staff!");
        }
    }
    #endregion

    /// <summary>
    /// Opens the nine-staff confirmation only when the player has at least 1,000 gems.
    /// Confirm9StaffGemsButton then passes 1000 as the cost to Generate9Staff.
    /// </summary>
    public void Buy9StaffGemsButton(){ 
        
        soundManager.PlaySelectMenuSFX();
        if(saveLoadData.playerData.gem >= 1000)
        {
        hire9StaffGemPopupConfirmationCanvas.SetActive(true); 
        }
        else if(saveLoadData.playerData.gem < 1000)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to hire staff!");
        }
    }
    public void Confirm9StaffGemsButton(){ 
        soundManager.PlaySelectMenuSFX();
        staffDataHandler.Generate9Staff(1000);
        hire9StaffGemPopupConfirmationCanvas.SetActive(false);
    }
    public void Cancel9StaffGemsButton(){ 
        soundManager.PlayCancelMenuSFX();
        hire9StaffGemPopupConfirmationCanvas.SetActive(false); 
    }

    //gemstore page
    public void PurchaseVenusButton(){ 
        soundManager.PlaySelectMenuSFX();
        hireVenusConfirmationCanvas.SetActive(true); 
    }
    /// <summary>
    /// Starts the store purchase for the special staff member and closes the dialog right away. The
    /// staff member is created only in CompletePurchaseVenus.
    /// </summary>
    public void ConfirmPurchaseVenus(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlaySelectMenuSFX();
        //call the iap here.
        IAPManager.Instance.BuyVenus();

        hireVenusConfirmationCanvas.SetActive(false); 

    }

    /// <summary>
    /// Creates the special staff member by passing its name string to GenerateSpecialStaff, then
    /// makes sure the confirmation dialog is closed.
    /// </summary>
    public void CompletePurchaseVenus()
    {
        staffDataHandler.GenerateSpecialStaff(("Venus"));
        hireVenusConfirmationCanvas.SetActive(false); 
    }

    public void CancelPurchaseVenus(){ 
        soundManager.PlayCancelMenuSFX();
        hireVenusConfirmationCanvas.SetActive(false); 
    }

    public void VenusInfoCanvasButton(){ 
        soundManager.PlaySelectMenuSFX();
        venusInfoCanvas.SetActive(true); 
    }

    public void CloseVenusInfoCanvasButton(){ 
        soundManager.PlayCancelMenuSFX();
        venusInfoCanvas.SetActive(false);
    }
    #endregion

    #region Blueprint
    /// <summary>
    /// Opens the blueprint confirmation only when the player has at least 10,000 money; otherwise
    /// it shows an error. The confirm handler for this canvas is not part of this class.
    /// </summary>
    public void Buy1BlueprintMoneyButton(){ 
        
        soundManager.PlaySelectMenuSFX();
        if(saveLoadData.playerData.money >= 10000)
        {
            blueprintPopupConfirmationCanvas.SetActive(true);
        }
        else if(saveLoadData.playerData.money < 10000)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough money to purchase a blueprint!");
        }
    }

    /// <summary>
    /// The threshold tested here is 50 gems, and success opens
    /// blueprint500GemsPopupConfirmationCanvas.
    /// </summary>
    public void Buy1BlueprintGemButton(){ 
        soundManager.PlaySelectMenuSFX();
        if(saveLoadData.playerData.gem >= 50)
        {
            blueprint500GemsPopupConfirmationCanvas.SetActive(true);
        }
        else if (saveLoadData.playerData.gem < 50)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to purchase a blueprint!");
        }
        

    }

    /// <summary>
    /// Requires 500 gems before opening the nine-blueprint confirmation.
    /// Confirm9BlueprintGemsButton passes the same 500 to Generate9Blueprint.
    /// </summary>
    public void Buy9BlueprintButton(){ 
        
        soundManager.PlaySelectMenuSFX();
        if(saveLoadData.playerData.gem >= 500)
        {
             blueprint9GemPopupConfirmationCanvas.SetActive(true); 
        }
        else if (saveLoadData.playerData.gem < 500)
        {
        popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems to purchase blueprints!");
        }
    }
    public void Confirm9BlueprintGemsButton()
    { 
        soundManager.PlaySelectMenuSFX();
        blueprintDataHandler.Generate9Blueprint(500);
        blueprint9GemPopupConfirmationCanvas.SetActive(false);
    }
    public void Cancel9BlueprintGemsButton(){ 
        soundManager.PlayCancelMenuSFX();
        blueprint9GemPopupConfirmationCanvas.SetActive(false); 
    }

    public void Close9BlueprintReceivedCanvasButton(){ 
        soundManager.PlayCancelMenuSFX();
        blueprint9ObtainedCanvas.SetActive(false);
    }


    //gemstore pages
    public void BuyUltimateBreakRoomButton(){ 
        soundManager.PlaySelectMenuSFX();
        blueprintUltimateBreakRoomPopupConfirmationCanvas.SetActive(true); 
    }
    /// <summary>
    /// Starts the store purchase for the break room blueprints and closes the dialog.
    /// Generate5UltimateBreakRoom runs only when CompletePurchaseUltimateBreakRoom is called.
    /// </summary>
    public void ConfirmPurchaseUltimateBreakRoom(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlayConfirmMenuSelectionSFX();
        IAPManager.Instance.BuyUltimateBreakRoom();
        blueprintUltimateBreakRoomPopupConfirmationCanvas.SetActive(false);

    }
    public void CompletePurchaseUltimateBreakRoom(){
        blueprintDataHandler.Generate5UltimateBreakRoom();
        blueprintUltimateBreakRoomPopupConfirmationCanvas.SetActive(false);
    }
    public void CancelPurchaseUltimateBreakRoom(){ 
        soundManager.PlayCancelMenuSFX();
        blueprintUltimateBreakRoomPopupConfirmationCanvas.SetActive(false); 
    }

    public void UltimateBreakRoomInfoCanvasButton(){ 
        soundManager.PlaySelectMenuSFX();
        blueprintUltimateBreakRoomInfoCanvas.SetActive(true); 
    }
    public void CloseUltimateBreakRoomInfoCanvasButton(){ 
        soundManager.PlayCancelMenuSFX();
        blueprintUltimateBreakRoomInfoCanvas.SetActive(false);
    }

    public void BuyComputerRoomButton(){ 
        soundManager.PlaySelectMenuSFX();
        blueprintComputerRoomPopupConfirmationCanvas.SetActive(true); 
    }
    /// <summary>
    /// Follows the same split as the break room. The computer room blueprints are created only in
    /// CompletePurchaseComputerRoom, after the store purchase.
    /// </summary>
    public void ConfirmPurchaseComputerRoom(){ 
        iapLoadingBG.SetActive(true);
        soundManager.PlayConfirmMenuSelectionSFX();
        IAPManager.Instance.BuyComputerRoom();
        blueprintComputerRoomPopupConfirmationCanvas.SetActive(false);
    }

    public void CompletePurchaseComputerRoom()
    {
        blueprintDataHandler.Generate5ComputerRoom();
        blueprintComputerRoomPopupConfirmationCanvas.SetActive(false);
    }   

    public void CancelPurchaseComputerRoom(){ 
        soundManager.PlayCancelMenuSFX();
        blueprintComputerRoomPopupConfirmationCanvas.SetActive(false); 
    }

    public void ComputerRoomInfoCanvasButton(){ 
        soundManager.PlaySelectMenuSFX();
        blueprintComputerRoomInfoCanvas.SetActive(true); 
    }
    public void CloseComputerRoomInfoCanvasButton(){ 
        soundManager.PlayCancelMenuSFX();
        blueprintComputerRoomInfoCanvas.SetActive(false);
    }
    #endregion

    #region Blueprint Ticket Purchases
    /// <summary>
    /// Each ticket button sets a room type and special room type. Only the maintenance button uses
    /// a special type, and it pairs UtilityRoom with MaintenanceRoom, so the two values together
    /// tell it apart from the plain utility button.
    /// </summary>
    public void Buy1PatientRoomTicketButton()
    {
        ProcessBlueprintTicket(RoomType.MedicalFacility, SpecialRoomType.None);
    }

    public void Buy1ConsumerRoomTicketButton()
    {
        ProcessBlueprintTicket(RoomType.ConsumerRoom, SpecialRoomType.None);
    }

    public void Buy1UtilityRoomTicketButton()
    {
        ProcessBlueprintTicket(RoomType.UtilityRoom, SpecialRoomType.None);
    }

    public void Buy1MaintenanceRoomTicketButton()
    {
        ProcessBlueprintTicket(RoomType.UtilityRoom, SpecialRoomType.MaintenanceRoom);
    }

    /// <summary>
    /// Requires at least 5 blueprint tickets. On success it opens the confirmation and stores both
    /// room types on BlueprintDataHandler, where the ticket confirmation reads them. On failure the
    /// previous room types stay set.
    /// </summary>
    void ProcessBlueprintTicket(RoomType newRoomType, SpecialRoomType newSpecialRoomType)
    {
        soundManager.PlaySelectMenuSFX();
        if(saveLoadData.playerData.blueprintTicket >= 5)
        {
            blueprintTicketPopupConfirmationCanvas.SetActive(true);
            blueprintDataHandler.SetRoomType(newRoomType);
            blueprintDataHandler.SetSpecialRoomType(newSpecialRoomType);
        }
        else
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough tickets to purchase a blueprint!");
        }
    }
    #endregion

    #region Right-side Canvas for Rewards and InfoCanvas

        /// <summary>
        /// Fills and shows the shared reward panel. It plays the confirm sound, resizes the icon to
        /// newSize, swaps the sprite and writes the label. For example, the 5,000 money deal passes
        /// moneyReceivedIcon, "$5,000" and 96 by 37.
        /// </summary>
        void UpdateMoneyGemReceivedUI(Sprite newMoneyIcon, string newAmount, Vector2 newSize)
    {
        soundManager.PlayConfirmMenuSelectionSFX();
        moneyGemPopupConfirmationCanvas.SetActive(true);
        moneyGemIcon.GetComponent<RectTransform>().sizeDelta = newSize;
        moneyGemIcon.sprite = newMoneyIcon;
        moneyGemText.text = newAmount;
    }

    /// <summary>
    /// Closes the shared reward panel that UpdateMoneyGemReceivedUI opened, using the cancel sound.
    /// </summary>
    public void ConfirmMoneyGemItem()
    {
        soundManager.PlayCancelMenuSFX();
        moneyGemPopupConfirmationCanvas.SetActive(false);
    }
    #endregion
}
