/*
 * Drives a three-tab library menu (staff, blueprints, milestones) by switching page objects on and
 * off and restyling the tab buttons. The blueprint and milestone grids are built from the children
 * of their scroll holders, so each slot's position in blueprintPanelSlots or milestonePanelSlots
 * must line up with the same index in the saved blueprint and milestone lists. A blueprint slot
 * click records blueprintSlotSelectedIndex, and the info and sell buttons later read it to pick
 * the owned blueprint. Selling lowers the saved blueprint count, saves, and grants blueprint
 * tickets scaled by rarity and a perk multiplier. Milestone clicks fill an info canvas from cached
 * milestone data.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LibraryMenuControlHandler : MonoBehaviour
{

    [SerializeField]
    SOCacheLoader soCacheLoader;
    [SerializeField]
    GameObject blueprintSelectedButton;
    [SerializeField]
    SaveLoadData saveLoadData;
    [SerializeField]
    GameObject blueprintTicketCanvas;
    [SerializeField]
    PopupCanvasManager popupCanvasManager;
    [SerializeField]
    CurrencyManager currencyManager;
    [SerializeField]
    SoundManager soundManager;
    [SerializeField]
    PerksControlHandler perksControlHandler;

    [Header("Blueprint")]
    [SerializeField]
    BlueprintCollectionSaveLoadData blueprintCollectionSaveLoadData;
    [SerializeField]
    GameObject blueprintPage;
    [SerializeField]
    Button blueprintButton;
    [SerializeField]
    RectTransform blueprintTab;
    [SerializeField]
    ScrollRect blueprintHolder;
    [SerializeField]
    GameObject blueprintTooltipCanvas;
    public GameObject blueprintInfoCanvas;
    [SerializeField]
    BlueprintInfoHandler blueprintInfoHandler;

    /// <summary>
    /// Index of the last unlocked blueprint slot the player tapped, shared by the info and sell
    /// handlers; it starts at 0, so those handlers act on slot 0 before any tap.
    /// </summary>
    int blueprintSlotSelectedIndex;
    /// <summary>
    /// Quantity chosen on the sell canvas, kept between 1 and the owned amount by the left and
    /// right buttons and reset to 1 each time the canvas opens.
    /// </summary>
    private int amountBlueprintToSell = 1;

    [Header("Staff")]
    [SerializeField]
    StaffCollectionSaveLoadData staffCollectionSaveLoadData;
    [SerializeField]
    GameObject staffPage;
    [SerializeField]
    Button staffButton;
    [SerializeField]
    RectTransform staffTab;
    [SerializeField]
    TextMeshProUGUI staffTitle;
    [SerializeField]
    GameObject allStaffPage;

    [Header("Milestone")]
    [SerializeField]
    MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField]
    GameObject milestoneHolder;
    [SerializeField]
    GameObject milestonePage;
    [SerializeField]
    Button milestoneButton;
    [SerializeField]
    RectTransform milestoneTab;
    [SerializeField]
    GameObject milestoneInfoCanvas;
    [SerializeField]
    GameObject milestoneInfoBG;
    [SerializeField]
    GameObject milestoneInfoAchievedIcon;
    [SerializeField]
    GameObject milestoneInfoAchievedStar;
    [SerializeField]
    TextMeshProUGUI milestoneInfoTitle;
    [SerializeField]
    TextMeshProUGUI milestoneDescText;
    [SerializeField]
    TextMeshProUGUI milestoneRewardText;
    /// <summary>
    /// Filled at runtime by InitializeMilestonePage in child order; index i must match milestone i
    /// in the saved milestone list.
    /// </summary>
    public List<GameObject> milestonePanelSlots;

    [Header("Sell Blueprint")]
    [SerializeField]
    GameObject sellBlueprintCanvas;
    [SerializeField]
    Image blueprintToSellIcon;
    [SerializeField]
    Image blueprintToSellRarityIcon;
    [SerializeField]
    TextMeshProUGUI blueprintToSellAmount;
    [SerializeField]
    TextMeshProUGUI blueprintToSellNameText;

    [Header("Sprite")]
    [SerializeField]
    Sprite milestoneAchievedBGSprite;
    [SerializeField]
    Sprite milestoneNotAchievedBGSprite;
    [SerializeField]
    Sprite milestoneAchievedIconSprite;
    [SerializeField]
    Sprite milestoneNotAchievedIconSprite;
    [SerializeField]
    Sprite buttonTapSprite;
    [SerializeField]
    Sprite buttonNotTapSprite;
    [SerializeField]
    Sprite bronzeDroplet;
    [SerializeField]
    Sprite silverDroplet;
    [SerializeField]
    Sprite goldDroplet;

    string blueprintSelectedName;

    /// <summary>
    /// Filled at Start by InitializeBlueprintPage in child order; index i is used against both the
    /// saved blueprint collection and the player's owned blueprint list, so all three must share
    /// ordering.
    /// </summary>
    public List<GameObject> blueprintPanelSlots;

    /// <summary>
    /// Only the blueprint grid is built here; the staff and milestone pages are built by their
    /// public init methods, which must run before UpdateStaffPage or UpdateMilestoneAchievementIcon
    /// can match or index their slots.
    /// </summary>
    private void Start()
    {
        InitializeBlueprintPage();
    }
    /// <summary>
    /// Returns the menu to its default state with the staff tab shown and raised, and hides the
    /// blueprint selection marker and milestone info canvas so no stale selection remains visible.
    /// </summary>
    public void ResetLibraryPage()
    {
        staffPage.SetActive(true);
        blueprintPage.SetActive(false);
        milestonePage.SetActive(false);

        // Reset must come before PlayButtonTabAnimation, otherwise the reset would immediately
        // undo the raised tab and tapped sprite.
        ResetButtonTabAnimation();

        blueprintSelectedButton.SetActive(false);
        milestoneInfoCanvas.SetActive(false);

        PlayButtonTabAnimation(staffTab, staffButton);
    }
    public void StaffTabButton()
    {
        soundManager.PlayTabSelectSFX();

        blueprintPage.SetActive(false);
        staffPage.SetActive(true);
        milestonePage.SetActive(false);

        ResetButtonTabAnimation();

        PlayButtonTabAnimation(staffTab, staffButton);

        blueprintSelectedButton.SetActive(false);
        milestoneInfoCanvas.SetActive(false);
    }

    public void BlueprintTabButton()
    {
        soundManager.PlayTabSelectSFX();

        blueprintPage.SetActive(true);
        staffPage.SetActive(false);
        milestonePage.SetActive(false);

        ResetButtonTabAnimation();

        PlayButtonTabAnimation(blueprintTab, blueprintButton);

        // Counts and locks are refreshed every time the blueprint tab opens, so changes from
        // selling or unlocking since the last visit are shown.
        UpdateLibraryBlueprintPanel();

        milestoneInfoCanvas.SetActive(false);
    }

    public void MilestoneTabButton()
    {
        soundManager.PlayTabSelectSFX();

        milestonePage.SetActive(true);

        blueprintPage.SetActive(false);
        staffPage.SetActive(false);

        ResetButtonTabAnimation();

        PlayButtonTabAnimation(milestoneTab, milestoneButton);

        blueprintSelectedButton.SetActive(false);
        milestoneInfoCanvas.SetActive(false);
    }

    /// <summary>
    /// Marks a tab as active by lifting its rect 14 units above the resting position of 0 and
    /// giving its button the tapped sprite.
    /// </summary>
    void PlayButtonTabAnimation(RectTransform buttonRect, Button buttonImage)
    {
        buttonRect.localPosition = new Vector2(0, 14);
        buttonImage.GetComponent<Image>().sprite = buttonTapSprite;
    }
    /// <summary>
    /// Puts all three tabs back at their resting position and untapped sprite, so only the tab
    /// styled afterward looks selected.
    /// </summary>
    void ResetButtonTabAnimation()
    {
        blueprintButton.GetComponent<Image>().sprite = buttonNotTapSprite;
        staffButton.GetComponent<Image>().sprite = buttonNotTapSprite;
        milestoneButton.GetComponent<Image>().sprite = buttonNotTapSprite;

        blueprintTab.localPosition = new Vector2(0, 0);
        staffTab.localPosition = new Vector3(0, 0);
        milestoneTab.localPosition = new Vector3(0, 0);
    }

    #region Staff
    /// <summary>
    /// Fills the staff grid: every child except the last takes the sprite and name from the same
    /// index in allSoCache, and the last child is reserved for the first entry of
    /// specialStaffSOCache. With 6 children, indices 0 to 4 come from allSoCache and child 5 from
    /// the special cache. Child names are set here because UpdateStaffPage matches on them.
    /// </summary>
    public void InitiateStaffPageLibrary()
    {
        Transform adminHolder = allStaffPage.transform.GetChild(0);
        for (int i = 0; i < adminHolder.childCount - 1; i++)
        {
            adminHolder.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().sprite = soCacheLoader.allSoCache[i].sprite;
            adminHolder.transform.GetChild(i).name = soCacheLoader.allSoCache[i].staffName;
        }

        adminHolder.transform.GetChild(adminHolder.childCount - 1).transform.GetChild(0).GetComponent<Image>().sprite = soCacheLoader.specialStaffSOCache[0].sprite;
        adminHolder.transform.GetChild(adminHolder.childCount - 1).name = soCacheLoader.specialStaffSOCache[0].staffName;
    }

    /// <summary>
    /// Tints each staff portrait by unlock state, full white when unlocked and dimmed to 0.4 grey
    /// when locked, by comparing every slot name with every saved staff entry. Slots with no
    /// matching name keep their current colour, and this depends on InitiateStaffPageLibrary having
    /// named the slots first.
    /// </summary>
    public void UpdateStaffPage()
    {
        Transform adminHolder = allStaffPage.transform.GetChild(0);
        List<StaffCollection> staffCollections = staffCollectionSaveLoadData.staffCollectionData.staffCollections;
        for (int i = 0; i < adminHolder.childCount; i++)
        {
            for (int j = 0; j < staffCollections.Count; j++)
            {
                if (adminHolder.GetChild(i).name == staffCollections[j].staffName)
                {
                    if (staffCollections[j].isUnlocked)
                    {
                        adminHolder.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1);
                    }
                    else if (!staffCollections[j].isUnlocked)
                    {
                        adminHolder.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                    }
                }
            }
        }
    }
    #endregion

    #region Blueprint
    /// <summary>
    /// Registers each blueprint slot, wires its button to BlueprintTaskOnClick with its own index,
    /// and then dresses the first N slots, where N is the number of owned blueprints, with that
    /// blueprint's name, portrait and rarity droplet.
    /// </summary>
    void InitializeBlueprintPage()
    {
        Transform blueprintAdminHolder = blueprintHolder.transform.GetChild(0);
        for (int i = 0; i < blueprintAdminHolder.childCount; i++)
        {
            GameObject tempBlueprintGO = blueprintAdminHolder.GetChild(i).gameObject;
            blueprintPanelSlots.Add(tempBlueprintGO);

            // A per-iteration copy is captured so each listener keeps its own slot index rather
            // than sharing the loop variable.
            int temp = i;
            blueprintPanelSlots[i].GetComponent<Button>().onClick.AddListener(() => BlueprintTaskOnClick(temp));

            // Blueprint panel name
            blueprintPanelSlots[i].name = i.ToString();
        }

        // Slots beyond the owned list keep their numeric index names from the first loop; slots
        // within it are renamed to the blueprint name, which OpenBlueprintInfoButton later passes
        // to the info handler.
        List<RoomBlueprint> roomBlueprintOwnedByPlayer = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprintOwnedByPlayer.Count; i++)
        {
            // Blueprint panel name
            string blueprintName = roomBlueprintOwnedByPlayer[i].blueprintName;
            blueprintPanelSlots[i].name = blueprintName;

            // The portrait is loaded from Resources using the room path plus the blueprint name,
            // so the saved name must exactly match a RoomSO asset name.
            blueprintPanelSlots[i].GetComponent<Image>().sprite = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + blueprintName).blueprintCountPotrait;
            blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = blueprintName;
            // Two stored names are swapped for display text only; the slot's object name keeps the
            // stored form for asset and info lookups.
            if (blueprintName == "Doctors Lounge")
            {
                blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Doctor's Lounge";
            }
            if (blueprintName == "XRay Room")
            {
                blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "X-Ray\nRoom";
            }
            blueprintPanelSlots[i].transform.GetChild(2).GetComponent<Image>().sprite = GetBlueprintDroplet(roomBlueprintOwnedByPlayer[i].costToBuild);
        }
    }

    /// <summary>
    /// Maps build cost to a droplet sprite: 3 gives bronze, 4 silver, 5 gold, and any other cost
    /// returns null.
    /// </summary>
    private Sprite GetBlueprintDroplet(int costToBuild)
    {
        switch (costToBuild)
        {
            case 3:
                return bronzeDroplet;
            case 4:
                return silverDroplet;
            case 5:
                return goldDroplet;
            default:
                return null;
        }
    }

    /// <summary>
    /// Taps on locked blueprints are ignored entirely: no sound, no marker move, and the selected
    /// index stays on the previous slot.
    /// </summary>
    void BlueprintTaskOnClick(int i)
    {
        List<BlueprintCollection> blueprintCollections = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;
        if (blueprintCollections[i].isUnlocked)
        {
            soundManager.PlayBlueprintSelectSFX();
            MoveBlueprintSelectedButton(i);
            blueprintSlotSelectedIndex = i;
        }
    }

    /// <summary>
    /// Reparents the selection marker into the slot container so it shares the slots' local
    /// coordinate space, then offsets it 1 unit right and 40 down from the slot; a slot at (100,
    /// 200) puts the marker at (101, 160).
    /// </summary>
    void MoveBlueprintSelectedButton(int slotPanelIndex)
    {
        blueprintSelectedButton.transform.parent = blueprintHolder.transform.GetChild(0);
        Vector3 locationPos = blueprintPanelSlots[slotPanelIndex].GetComponent<RectTransform>().localPosition;
        blueprintSelectedButton.GetComponent<RectTransform>().localPosition = new Vector2(locationPos.x + 1, locationPos.y - 40);
        // Toggling off then on makes the marker go through Unity's disable and enable cycle even
        // when it was already visible, so enable-time behaviour on it runs again for each new
        // selection.
        blueprintSelectedButton.SetActive(false);
        blueprintSelectedButton.SetActive(true);
    }

    /// <summary>
    /// For each blueprint in the saved collection, hides the slot's fourth child once unlocked and
    /// writes owned amount over build cost, for example 2/4. Nothing here shows that child again,
    /// and both saved lists are read by the same index.
    /// </summary>
    void UpdateLibraryBlueprintPanel()
    {
        List<RoomBlueprint> roomBlueprintsOwned = saveLoadData.playerData.roomBlueprint;
        List<BlueprintCollection> blueprintCol = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;
        for (int i = 0; i < blueprintCol.Count; i++)
        {
            if (blueprintCol[i].isUnlocked)
            {
                blueprintPanelSlots[i].transform.GetChild(3).gameObject.SetActive(false);
            }
            blueprintPanelSlots[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = roomBlueprintsOwned[i].blueprintAmount.ToString() + "/" + roomBlueprintsOwned[i].costToBuild;
        }
    }

    /// <summary>
    /// Opens the info canvas for the selected slot using the slot's object name, which is the
    /// blueprint name for owned slots.
    /// </summary>
    public void OpenBlueprintInfoButton()
    {
        soundManager.PlaySelectMenuSFX();

        blueprintInfoHandler.UpdateBlueprintInfoCanvas(blueprintPanelSlots[blueprintSlotSelectedIndex].name);
        blueprintInfoCanvas.SetActive(true);
    }

    public void CloseBlueprintInfoButton()
    {
        soundManager.PlayCancelMenuSFX();

        blueprintInfoCanvas.SetActive(false);
    }

    /// <summary>
    /// Opens the sell dialog only when at least one copy of the selected blueprint is owned;
    /// otherwise an error popup names the blueprint and the dialog stays closed.
    /// </summary>
    public void OpenSellBlueprintButton()
    {
        RoomBlueprint roomBlueprintOwned = saveLoadData.playerData.roomBlueprint[blueprintSlotSelectedIndex];

        if (roomBlueprintOwned.blueprintAmount != 0)
        {
            soundManager.PlaySelectMenuSFX();

            sellBlueprintCanvas.SetActive(true);
            blueprintToSellNameText.text = roomBlueprintOwned.blueprintName;
            blueprintToSellIcon.sprite = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomBlueprintOwned.blueprintName).blueprintPotrait;
            amountBlueprintToSell = 1;
            blueprintToSellAmount.text = amountBlueprintToSell.ToString();

            // A rarity of None leaves the rarity icon showing whatever sprite it had from the
            // previous opening.
            switch (roomBlueprintOwned.roomRarity)
            {
                case RoomRarity.None:
                    break;
                case RoomRarity.Bronze:
                    blueprintToSellRarityIcon.sprite = bronzeDroplet;
                    break;
                case RoomRarity.Silver:
                    blueprintToSellRarityIcon.sprite = silverDroplet;
                    break;
                case RoomRarity.Gold:
                    blueprintToSellRarityIcon.sprite = goldDroplet;
                    break;
                default:
                    break;
            }
        }
        else
        {
            popupCanvasManager.ActivatePopupError("Need at least 1 " + roomBlueprintOwned.blueprintName + " blueprint");
        }
    }

    public void CloseSellBlueprintButton()
    {
        soundManager.PlayCancelMenuSFX();

        sellBlueprintCanvas.SetActive(false);
    }

    /// <summary>
    /// Lowers the sell quantity by one, stopping at 1.
    /// </summary>
    public void LeftSellBlueprintButton()
    {
        if (amountBlueprintToSell > 1)
        {
            amountBlueprintToSell--;
            blueprintToSellAmount.text = amountBlueprintToSell.ToString();
        }
    }

    /// <summary>
    /// Raises the sell quantity by one, stopping at the currently owned amount of the selected
    /// blueprint.
    /// </summary>
    public void RightSellBlueprintButton()
    {
        RoomBlueprint roomBlueprintOwned = saveLoadData.playerData.roomBlueprint[blueprintSlotSelectedIndex];
        if (amountBlueprintToSell < roomBlueprintOwned.blueprintAmount)
        {
            amountBlueprintToSell++;
            blueprintToSellAmount.text = amountBlueprintToSell.ToString();
        }
    }

    /// <summary>
    /// Removes the chosen quantity from the owned blueprint, saves, refreshes that slot's count
    /// text, then awards tickets. Tickets equal quantity times 1, 2 or 3 for bronze, silver or
    /// gold, times the perk multiplier, rounded by Mathf.RoundToInt; selling 3 silver with a
    /// multiplier of 1.2 gives 3 × 2 × 1.2 = 7.2, so 7 tickets. None rarity awards 0.
    /// </summary>
    public void ConfirmSellBlueprintButton()
    {
        soundManager.PlaySelectMenuSFX();

        // Update blueprint amount and UI
        RoomBlueprint roomBlueprintOwned = saveLoadData.playerData.roomBlueprint[blueprintSlotSelectedIndex];
        roomBlueprintOwned.blueprintAmount -= amountBlueprintToSell;
        // The save happens right after the amount is lowered, before the ticket grant below.
        saveLoadData.SaveData();
        blueprintPanelSlots[blueprintSlotSelectedIndex].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = roomBlueprintOwned.blueprintAmount.ToString() + "/" + roomBlueprintOwned.costToBuild;

        // Update blueprint ticket
        int blueprintTicketToGain = 0;
        switch (roomBlueprintOwned.roomRarity)
        {
            case RoomRarity.None:
                break;
            case RoomRarity.Bronze:
                blueprintTicketToGain = Mathf.RoundToInt((amountBlueprintToSell * 1) * perksControlHandler.GetBlueprintI());
                break;
            case RoomRarity.Silver:
                blueprintTicketToGain = Mathf.RoundToInt((amountBlueprintToSell * 2) * perksControlHandler.GetBlueprintI());
                break;
            case RoomRarity.Gold:
                blueprintTicketToGain = Mathf.RoundToInt((amountBlueprintToSell * 3) * perksControlHandler.GetBlueprintI());
                break;
            default:
                break;
        }
        currencyManager.AddBlueprintTicket(blueprintTicketToGain);
        sellBlueprintCanvas.SetActive(false);


        // Singular wording is used only for exactly 1 ticket; 0 and every larger count read as
        // plural.
        string displayMessage = string.Empty;
        if (blueprintTicketToGain == 1)
        {
            displayMessage = blueprintTicketToGain + " blueprint ticket";
        }
        else
        {
            displayMessage = blueprintTicketToGain + " blueprint tickets";
        }
        popupCanvasManager.ActivateCurrencyReceivedPopup(displayMessage, CurrencyType.BlueprintTicket);
    }

    public void OpenBlueprintTooltipCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();

        blueprintTooltipCanvas.SetActive(true);
    }

    public void CloseBlueprintTooltipCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();

        blueprintTooltipCanvas.SetActive(false);
    }
    #endregion

    #region Milestones
    /// <summary>
    /// Collects each milestone slot in child order and wires its button to MilestoneTaskOnClick
    /// with its own index, then paints the achieved icons. Each call appends to milestonePanelSlots
    /// and adds a listener, so list index equals child index only on the first call.
    /// </summary>
    public void InitializeMilestonePage()
    {
        Transform milestoneHolderPanel = milestoneHolder.transform.GetChild(0);

        for (int i = 0; i < milestoneHolderPanel.childCount; i++)
        {
            GameObject tempMilestoneGO = milestoneHolderPanel.GetChild(i).gameObject;
            milestonePanelSlots.Add(tempMilestoneGO);

            int temp = i;
            milestonePanelSlots[i].GetComponent<Button>().onClick.AddListener(() => MilestoneTaskOnClick(temp));

        }

        UpdateMilestoneAchievementIcon();
    }

    /// <summary>
    /// Shows the info canvas for milestone i, switching the background sprite and making the
    /// achieved icon and star fully opaque when achieved or fully transparent when not, then fills
    /// the title, description and reward from the milestone name.
    /// </summary>
    void MilestoneTaskOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();

        List<Milestone> milestoneCol = milestoneSaveLoadData.milestoneData.milestones;

        milestoneInfoCanvas.SetActive(true);
        if (milestoneCol[i].isAchieved)
        {
            milestoneInfoBG.GetComponent<Image>().sprite = milestoneAchievedBGSprite;
            milestoneInfoAchievedIcon.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            milestoneInfoAchievedStar.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else if (!milestoneCol[i].isAchieved)
        {
            milestoneInfoBG.GetComponent<Image>().sprite = milestoneNotAchievedBGSprite;
            milestoneInfoAchievedIcon.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            milestoneInfoAchievedStar.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        milestoneInfoTitle.text = milestoneCol[i].milestoneName;
        SetMilestoneDescriptionText(milestoneCol[i].milestoneName);
    }

    /// <summary>
    /// Looks the milestone up by name across the player, room, staff and patient caches in that
    /// order and uses the first match. When no cache contains the name, the description and reward
    /// texts keep whatever they showed before.
    /// </summary>
    private void SetMilestoneDescriptionText(string newMilestoneName)
    {

        for (int i = 0; i < soCacheLoader.playerMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.playerMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.playerMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.playerMilestoneSoCache[i]);
                return;
            }
        }

        for (int i = 0; i < soCacheLoader.roomMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.roomMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.roomMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.roomMilestoneSoCache[i]);
                return;
            }
        }

        for (int i = 0; i < soCacheLoader.staffMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.staffMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.staffMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.staffMilestoneSoCache[i]);
                return;
            }
        }

        for (int i = 0; i < soCacheLoader.patientMilestoneSoCache.Length; i++)
        {
            if (soCacheLoader.patientMilestoneSoCache[i].milestoneName == newMilestoneName)
            {
                milestoneDescText.text = soCacheLoader.patientMilestoneSoCache[i].milestoneDescription;
                SetMilestoneRewards(soCacheLoader.patientMilestoneSoCache[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Shows a single reward line, choosing the first non-zero field in the order blueprint amount,
    /// blueprint tickets, staff tickets, money, gems. A reward with 2 blueprints and 500 gems shows
    /// only the blueprints; an all-zero reward leaves the previous text unchanged.
    /// </summary>
    void SetMilestoneRewards(MilestoneSO newMilestoneData)
    {
        Reward reward = newMilestoneData.reward;
        if (reward.blueprint.blueprintAmount != 0)
        {
            milestoneRewardText.text = "Reward: " + reward.blueprint.blueprintAmount + "x " + reward.blueprint.blueprintName + " blueprint";
        }
        else if (reward.blueprintTicket != 0)
        {
            milestoneRewardText.text = "Reward: " + reward.blueprintTicket + "x blueprint tickets";
        }
        else if (reward.staffTicket != 0)
        {
            milestoneRewardText.text = "Reward: " + reward.staffTicket + "x staff tickets";
        }
        else if (reward.money != 0)
        {
            // Money and gems pass through FormatNumber, so large values such as 250000 appear as
            // 250K.
            milestoneRewardText.text = "Reward: $" + FormatNumber(reward.money);
        }
        else if (reward.gem != 0)
        {
            milestoneRewardText.text = "Reward: " + FormatNumber(reward.gem) + " gems";
        }
    }

    /// <summary>
    /// Sets every milestone slot's icon to the achieved or not-achieved sprite and renames the slot
    /// to the milestone's name, using matching indices; milestonePanelSlots must already hold at
    /// least as many slots as there are saved milestones.
    /// </summary>
    public void UpdateMilestoneAchievementIcon()
    {
        List<Milestone> milestoneCol = milestoneSaveLoadData.milestoneData.milestones;
        for (int i = 0; i < milestoneCol.Count; i++)
        {
            if (milestoneCol[i].isAchieved)
            {
                milestonePanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = milestoneAchievedIconSprite;
            }
            else
            {
                milestonePanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = milestoneNotAchievedIconSprite;
            }

            milestonePanelSlots[i].name = milestoneCol[i].milestoneName;
        }        
    }

    public void CloseMilestoneInfoCanvas()
    {
        soundManager.PlayCancelMenuSFX();

        milestoneInfoCanvas.SetActive(false);
    }
    void UpdateMilestoneInfoCanvas(string milestoneName, string milestoneDescription, string rewardText)
    {
    }

    public void AGoodStart()
    {
        UpdateMilestoneInfoCanvas("A good start", "Construct a floor", "5 Break room blueprints");
    }
    #endregion

    /// <summary>
    /// Values of 100,000 or more are divided by 1000 (integer division) and formatted again with a
    /// K suffix; otherwise the number gets group separators. 1,234,567 becomes 1234 and then
    /// "1,234K", 99,999 stays "99,999", and 123,456,789 recurses twice to "123KK".
    /// </summary>
    string FormatNumber(int num)
    {
        if (num >= 100000)
        {
            return FormatNumber(num / 1000) + "K";
        }
        else
        {
            return num.ToString("#,0");
        }
    }
}
