/*
 * Drives the skin shop for the roof, escalator and lift, and applies the equipped skin of each
 * type to the building. Start first paints the equipped skins into the scene, then builds each tab
 * by pairing the holder's child slots, by object name, with SkinCollection entries of that type.
 * Clicking a slot either equips an unlocked skin or, if affordable, opens a confirmation whose
 * confirm button deducts the price and unlocks it. All state lives in the shared
 * SkinCollectionSaveLoadData object, which is saved after every unlock or equip, while prices and
 * sprites are looked up by name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkinsControlHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private FloorDataHandler floorDataHandler;

    [SerializeField]
    private SOCacheLoader cacheLoader;

    [SerializeField]
    private SkinCollectionSaveLoadData skinCollectionSaveLoadData;

    [SerializeField]
    private GameObject rooftopGO;

    [SerializeField]
    private SoundManager soundManager;

    [SerializeField]
    private PopupCanvasManager popupCanvasManger;

    [SerializeField]
    private CurrencyManager currencyManager;



    [SerializeField]
    private GameObject roofCanvas;
    [SerializeField]
    private GameObject escalatorCanvas;
    [SerializeField]
    private GameObject liftCanvas;

    [SerializeField]
    private GameObject roofButton;
    [SerializeField]
    private GameObject escalatorButton;
    [SerializeField]
    private GameObject liftButton;

    [SerializeField]
    private GameObject skinAttachCanvas;
    [SerializeField]
    private Image skinAttachIcon;
    [SerializeField]
    private TextMeshProUGUI skinAttachText;
    [SerializeField]
    private TextMeshProUGUI skinAttachTitle;



    
    [Header("Roof")]
    [SerializeField]
    private GameObject roofPanelHolder;
    [SerializeField]
    private GameObject roofPurchaseConfirmationCanvas;
    [SerializeField]
    private Image roofPurchaseIcon;
    [SerializeField]
    private TextMeshProUGUI roofPurchaseText;
    /// <summary>
    /// Filled in Start from the holder's children; it must start empty, since slot i is read back
    /// at index i right after being added.
    /// </summary>
    public List<GameObject> roofPanelSlots;
    /// <summary>
    /// Set on every slot click so ConfirmPurchaseRoofButton knows which roofList entry the open
    /// confirmation refers to.
    /// </summary>
    private int roofIndexSelected;




    [Header("Escalator")]
    [SerializeField]
    private GameObject escalatorPanelHolder;
    [SerializeField]
    private GameObject escalatorPurchaseConfirmationCanvas;
    [SerializeField]
    private Image escalatorPurchaseIcon;
    [SerializeField]
    private TextMeshProUGUI escalatorPurchaseText;
    public List<GameObject> escalatorPanelSlots;
    private int escalatorIndexSelected;



    
    [Header("Lift")]
    [SerializeField]
    private GameObject liftPanelHolder;
    [SerializeField]
    private GameObject liftPurchaseConfirmationCanvas;
    [SerializeField]
    private Image liftPurchaseIcon;
    [SerializeField]
    private TextMeshProUGUI liftPurchaseText;
    [SerializeField]
    private LiftReSkinAnimation liftReSkinAnimation;
    public List<GameObject> liftPanelSlots;
    private int liftIndexSelected;



    [Header("Sprites")]
    [SerializeField]
    private Sprite notInUseBoxSprite;
    [SerializeField]
    private Sprite inUseBoxSprite;

    [SerializeField]
    private Sprite skinTabButton;
    [SerializeField]
    private Sprite skinTabButtonPressed;



    /// <summary>
    /// Per-type views of the shared collection in the same order as the panel slots; they hold the
    /// same SkinCollection objects, so an unlock or equip made through either is seen by both.
    /// </summary>
    private List<SkinCollection> roofList = new List<SkinCollection>();
    private List<SkinCollection> escalatorList = new List<SkinCollection>();
    private List<SkinCollection> liftList = new List<SkinCollection>();

    /// <summary>
    /// Relies on SkinCollectionSaveLoadData.OnEnable having loaded or created the data, which Unity
    /// runs before any Start for objects enabled at scene load; scene sprites are set before each
    /// tab's slots are built.
    /// </summary>
    void Start()
    {
        InitializeRooftopPosition();
        InitializeRoofShopMenu();

        UpdateEscalatorSpritesInEachRoom();
        InitializeEscalatorShopMenu();

        UpdateLiftReSkinSprites();
        InitializeLiftShopMenu();
    }

    public void InitializeSkinShopMenu()
    {

    }

    /// <summary>
    /// The sound plays only when switching to a tab that isn't already open; ResetSkinShopMenu must
    /// run before ChangeSelectedButton, since it greys every tab and would otherwise undo the
    /// highlight.
    /// </summary>
    public void RoofButton()
    {
        if (!roofCanvas.activeSelf)
        {
            soundManager.PlaySelectMenuSFX();
        }
        ResetSkinShopMenu();
        ChangeSelectedButton(roofButton);
        roofCanvas.SetActive(true);
    }

    public void EscalatorButton()
    {
        if (!escalatorCanvas.activeSelf)
        {
            soundManager.PlaySelectMenuSFX();
        }
        ResetSkinShopMenu();
        ChangeSelectedButton(escalatorButton);
        escalatorCanvas.SetActive(true);
    }

    public void LiftButton()
    {
        if (!liftCanvas.activeSelf)
        {
            soundManager.PlaySelectMenuSFX();
        }
        ResetSkinShopMenu();
        ChangeSelectedButton(liftButton);
        liftCanvas.SetActive(true);
    }

    /// <summary>
    /// Leaves every tab canvas hidden; each tab handler then activates its own.
    /// </summary>
    private void ResetSkinShopMenu()
    {
        roofButton.GetComponent<Image>().sprite = skinTabButton;
        escalatorButton.GetComponent<Image>().sprite = skinTabButton;
        liftButton.GetComponent<Image>().sprite = skinTabButton;

        // Child 0 of each tab button holds its label; mid-grey marks unselected tabs, and
        // ChangeSelectedButton sets the chosen one back to white.
        roofButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(0.5f, 0.5f, 0.5f);
        escalatorButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(0.5f, 0.5f, 0.5f);
        liftButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(0.5f, 0.5f, 0.5f);



        roofCanvas.SetActive(false);
        escalatorCanvas.SetActive(false);
        liftCanvas.SetActive(false);
    }

    private void ChangeSelectedButton(GameObject newButton)
    {
        newButton.GetComponent<Image>().sprite = skinTabButtonPressed;
        newButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1);
    }





    /// <summary>
    /// If more than one roof entry is flagged equipped, the last one in the list sets the sprite.
    /// </summary>
    private void InitializeRooftopPosition()
    {
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinType == SkinType.Roof && skinCollections[i].isEquipped)
            {
                rooftopGO.GetComponent<SpriteRenderer>().sprite = GetSkinSprite(skinCollections[i].skinName);
            }
        }

        // Raises the roof from its scene position by (_totalFloor - 3) offsets and resets x to 0;
        // with _totalFloor of 5 it moves up two offsets.
        rooftopGO.transform.position = new Vector2(0, rooftopGO.transform.position.y + (ConstVariable._totalFloor - 3) * ConstVariable._newFloorYOffset);
    }

    public void UpdateNewFloorRooftopPosition()
    {
        // Adds one offset to the current height, so it must be called once per floor added after
        // InitializeRooftopPosition has run.
        rooftopGO.transform.position = new Vector2(0, rooftopGO.transform.position.y + ConstVariable._newFloorYOffset);
    }

    private void InitializeRoofShopMenu()
    {
        for (int i = 0; i < roofPanelHolder.transform.childCount; i++)
        {
            GameObject tempSkinGameObject = roofPanelHolder.transform.GetChild(i).gameObject;
            roofPanelSlots.Add(tempSkinGameObject);
            // Copy of the loop variable: a C# for loop shares one i across iterations, so
            // capturing i directly would give every listener its final value.
            int tempi = i;
            roofPanelSlots[i].GetComponent<Button>().onClick.AddListener(delegate { RoofTaskOnClick(tempi); });

            // If the slot's object name matches no roof entry, nothing is added here, and every
            // later slot pairs with the wrong entry or reads past the end of the list.
            AddSkinListBasedOnIndex(roofList, tempSkinGameObject.name, SkinType.Roof);
        }

        UpdateSkinSlots(roofPanelSlots, roofList);
    }

    private void RoofTaskOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();

        string skinName = roofList[i].skinName;
        roofIndexSelected = i;
        // Unlocked skins are equipped at once; locked ones open the confirmation only when
        // affordable, otherwise an error popup shows the price. Equipped slots are
        // non-interactable, so the skin already in use never reaches this.
        if (roofList[i].isUnlocked)
        {
            EnableSkinAttachedObatinedCanvas(roofList[i].skinName, SkinType.Roof, "attached");
            AttachSkin(skinName, SkinType.Roof);
        }
        else if(!roofList[i].isUnlocked)
        {
            if (CheckIfEnoughCurrencyToPurchase(skinName))
            {
                roofPurchaseIcon.sprite = GetSkinSprite(skinName);
                roofPurchaseText.text = "Purchase " + skinName + " for " + GetSkinCurrencyString(skinName) + "?";
                roofPurchaseConfirmationCanvas.SetActive(true);
            }
            else if(!CheckIfEnoughCurrencyToPurchase(skinName))
            {
                popupCanvasManger.ActivatePopupErrorBoxCanvas("Requires " + GetSkinCurrencyString(skinName));
            }
        }
    }

    public void CloseRoofPurchaseCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        roofPurchaseConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Unlocks but doesn't equip the bought skin; refreshing the slots switches it to the unlocked
    /// look, so a second click attaches it.
    /// </summary>
    public void ConfirmPurchaseRoofButton()
    {
        soundManager.PlaySelectMenuSFX();
        roofPurchaseConfirmationCanvas.SetActive(false);

        string skinName = roofList[roofIndexSelected].skinName;
        DeductCurrencyAndUpdateSkinData(skinName);
        EnableSkinAttachedObatinedCanvas(skinName, SkinType.Roof, "obtained");
        UpdateSkinSlots(roofPanelSlots, roofList);
    }



    /// <summary>
    /// Same slot-to-entry pairing as InitializeRoofShopMenu, for escalator skins.
    /// </summary>
    private void InitializeEscalatorShopMenu()
    {
        for (int i = 0; i < escalatorPanelHolder.transform.childCount; i++)
        {
            GameObject tempSkinGameObject = escalatorPanelHolder.transform.GetChild(i).gameObject;
            escalatorPanelSlots.Add(tempSkinGameObject);
            int tempi = i;
            escalatorPanelSlots[i].GetComponent<Button>().onClick.AddListener(delegate { EscalatorTaskOnClick(tempi); });

            AddSkinListBasedOnIndex(escalatorList, tempSkinGameObject.name, SkinType.Escalator);
        }

        UpdateSkinSlots(escalatorPanelSlots, escalatorList);
    }

    private void EscalatorTaskOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();

        string skinName = escalatorList[i].skinName;
        escalatorIndexSelected = i;
        if (escalatorList[i].isUnlocked)
        {
            EnableSkinAttachedObatinedCanvas(escalatorList[i].skinName, SkinType.Escalator, "attached");
            AttachSkin(skinName, SkinType.Escalator);
        }
        else if(!escalatorList[i].isUnlocked)
        {
            if (CheckIfEnoughCurrencyToPurchase(skinName))
            {
                escalatorPurchaseIcon.sprite = GetSkinSprite(skinName);
                escalatorPurchaseText.text = "Purchase " + skinName + " for " + GetSkinCurrencyString(skinName) + "?";
                escalatorPurchaseConfirmationCanvas.SetActive(true);
            }
            else if (!CheckIfEnoughCurrencyToPurchase(skinName))
            {
                popupCanvasManger.ActivatePopupErrorBoxCanvas("Requires " + GetSkinCurrencyString(skinName));
            }
        }
    }

    /// <summary>
    /// Uses escalatorIndexSelected, set by the last EscalatorTaskOnClick.
    /// </summary>
    public void ConfirmPurchaseEscalatorButton()
    {
        soundManager.PlaySelectMenuSFX();
        escalatorPurchaseConfirmationCanvas.SetActive(false);

        string skinName = escalatorList[escalatorIndexSelected].skinName;
        DeductCurrencyAndUpdateSkinData(skinName);
        EnableSkinAttachedObatinedCanvas(skinName, SkinType.Escalator, "obtained");
        UpdateSkinSlots(escalatorPanelSlots, escalatorList);
    }

    public void CloseEscalatorPurchaseCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        escalatorPurchaseConfirmationCanvas.SetActive(false);
    }

    /// <summary>
    /// Sprite 0 goes to the first room, sprite 1 to every room between the first and the last, and
    /// sprite 2 to the room at _totalFloor - 1, each through the renderer on child 6; with 4 rooms,
    /// rooms 1 and 2 get sprite 1.
    /// </summary>
    private void UpdateEscalatorSpritesInEachRoom()
    {
        // The same middle and top sprites are also handed to floorDataHandler.
        floorDataHandler.UpdateTopAndOtherFloorEscalator(GetEscalatorSprite(1), GetEscalatorSprite(2));

        floorDataHandler.rooms[0].transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = GetEscalatorSprite(0);
        for(int i = 1; i < floorDataHandler.rooms.Count - 1; i++)
        {
            floorDataHandler.rooms[i].transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = GetEscalatorSprite(1);
        }
        floorDataHandler.rooms[ConstVariable._totalFloor - 1].transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = GetEscalatorSprite(2);
    }

    /// <summary>
    /// Takes the name of the last equipped escalator entry, then returns that asset's sprite at the
    /// given index; returns null when nothing is equipped or no cached asset matches.
    /// </summary>
    private Sprite GetEscalatorSprite(int escalatorTypeIndex)
    {
        string equippedEscalatorSkinName = string.Empty;
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for(int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].isEquipped && skinCollections[i].skinType == SkinType.Escalator)
            {
                equippedEscalatorSkinName = skinCollections[i].skinName;
            }
        }

        SkinSO[] skinSos = cacheLoader.skinsSoCache;
        for(int i = 0; i < skinSos.Length; i++)
        {
            if(skinSos[i].skinName == equippedEscalatorSkinName)
            {
                return skinSos[i].escalatorSprites[escalatorTypeIndex];
            }
        }

        return null;
    }


    /// <summary>
    /// Same slot-to-entry pairing as InitializeRoofShopMenu, for lift skins.
    /// </summary>
    private void InitializeLiftShopMenu()
    {
        for (int i = 0; i < liftPanelHolder.transform.childCount; i++)
        {
            GameObject tempSkinGameObject = liftPanelHolder.transform.GetChild(i).gameObject;
            liftPanelSlots.Add(tempSkinGameObject);
            int tempi = i;
            liftPanelSlots[i].GetComponent<Button>().onClick.AddListener(delegate { LiftTaskOnClick(tempi); });

            AddSkinListBasedOnIndex(liftList, tempSkinGameObject.name, SkinType.Lift);
        }

        UpdateSkinSlots(liftPanelSlots, liftList);
    }

    private void LiftTaskOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();

        string skinName = liftList[i].skinName;
        liftIndexSelected = i;
        if (liftList[i].isUnlocked)
        {
            EnableSkinAttachedObatinedCanvas(liftList[i].skinName, SkinType.Lift, "attached");
            AttachSkin(skinName, SkinType.Lift);
        }
        else if(!liftList[i].isUnlocked)
        {
            if (CheckIfEnoughCurrencyToPurchase(skinName))
            {
                liftPurchaseIcon.sprite = GetSkinSprite(skinName);
                liftPurchaseText.text = "Purchase " + skinName + " for " + GetSkinCurrencyString(skinName) + "?";
                liftPurchaseConfirmationCanvas.SetActive(true);
            }
            else if (!CheckIfEnoughCurrencyToPurchase(skinName))
            {
                popupCanvasManger.ActivatePopupErrorBoxCanvas("Requires " + GetSkinCurrencyString(skinName));
            }
        }
    }

    public void CloseLiftPurchaseCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        liftPurchaseConfirmationCanvas.SetActive(false);
    }

    public void ConfirmPurchaseLiftButton()
    {
        soundManager.PlaySelectMenuSFX();
        liftPurchaseConfirmationCanvas.SetActive(false);

        string skinName = liftList[liftIndexSelected].skinName;
        DeductCurrencyAndUpdateSkinData(skinName);
        EnableSkinAttachedObatinedCanvas(skinName, SkinType.Lift, "obtained");
        UpdateSkinSlots(liftPanelSlots, liftList);
    }

    /// <summary>
    /// Unlike GetEscalatorSprite, stops at the first equipped lift entry; if none is equipped or no
    /// asset matches, the lift animation is left unchanged.
    /// </summary>
    private void UpdateLiftReSkinSprites()
    {
        string equippedLiftSkinName = string.Empty;
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].isEquipped && skinCollections[i].skinType == SkinType.Lift)
            {
                equippedLiftSkinName = skinCollections[i].skinName;
                break;
            }
        }

        SkinSO[] skinSos = cacheLoader.skinsSoCache;
        for (int i = 0; i < skinSos.Length; i++)
        {
            if (skinSos[i].skinName == equippedLiftSkinName)
            {
                liftReSkinAnimation.InsertNewLiftSprites(skinSos[i].liftSprites);
                break;
            }
        }
    }




    /// <summary>
    /// Appends the first entry matching both name and type, and adds nothing if there is none.
    /// </summary>
    private void AddSkinListBasedOnIndex(List<SkinCollection> newSkinList, string newSkinName, SkinType newSkinType)
    {
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinName == newSkinName && skinCollections[i].skinType == newSkinType)
            {
                newSkinList.Add(skinCollections[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Looks the name up in the cached assets and returns null when none has it.
    /// </summary>
    private Sprite GetSkinSprite(string newSkinName)
    {
        SkinSO[] skinSos = cacheLoader.skinsSoCache;
        for (int i = 0; i < skinSos.Length; i++)
        {
            if (skinSos[i].skinName == newSkinName)
            {
                return skinSos[i].skinSprite;
            }
        }

        return null;
    }

    private List<Sprite> GetLiftSprites(string newSkinName)
    {
        SkinSO[] skinSos = cacheLoader.skinsSoCache;
        for (int i = 0; i < skinSos.Length; i++)
        {
            if (skinSos[i].skinName == newSkinName)
            {
                return skinSos[i].liftSprites;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the first nonzero cost in the order money, gems, VIP cards, so a skin priced in several
    /// currencies shows money only; gemCost 250 with no money cost gives "250 gems". Matches by
    /// name only and returns an empty string when no entry has a nonzero cost.
    /// </summary>
    private string GetSkinCurrencyString(string newSkinName)
    {
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinName == newSkinName)
            {
                if (skinCollections[i].moneyCost != 0)
                {
                    return "$" + FormatNumber(skinCollections[i].moneyCost);
                }
                else if (skinCollections[i].gemCost != 0)
                {
                    return FormatNumber(skinCollections[i].gemCost) + " gems";
                }
                else if (skinCollections[i].vipCardCost != 0)
                {
                    return FormatNumber(skinCollections[i].vipCardCost) + " VIP cards";
                }
            }
        }

        return "";
    }

    /// <summary>
    /// Tests the same currency that GetSkinCurrencyString shows and DeductCurrencyAndUpdateSkinData
    /// charges; a skin with all costs zero, or an unknown name, counts as unaffordable.
    /// </summary>
    private bool CheckIfEnoughCurrencyToPurchase(string newSkinName)
    {
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinName == newSkinName)
            {
                if (skinCollections[i].moneyCost != 0)
                {
                    if(saveLoadData.playerData.money >= skinCollections[i].moneyCost)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (skinCollections[i].gemCost != 0)
                {
                    if (saveLoadData.playerData.gem >= skinCollections[i].gemCost)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (skinCollections[i].vipCardCost != 0)
                {
                    if (saveLoadData.playerData.vipCard >= skinCollections[i].vipCardCost)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Charges the first nonzero cost through currencyManager, marks the entry unlocked and saves;
    /// the balance is checked only when the slot is clicked, not here.
    /// </summary>
    private void DeductCurrencyAndUpdateSkinData(string newSkinName)
    {
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinName == newSkinName)
            {
                if (skinCollections[i].moneyCost != 0)
                {
                    currencyManager.DeductMoney(skinCollections[i].moneyCost);
                }
                else if (skinCollections[i].gemCost != 0)
                {
                    currencyManager.DeductGem(skinCollections[i].gemCost);
                }
                else if (skinCollections[i].vipCardCost != 0)
                {
                    currencyManager.DeductVIPCard(skinCollections[i].vipCardCost);
                }

                skinCollections[i].isUnlocked = true;
                skinCollectionSaveLoadData.SaveSkinCollectionData();
                break;
            }
        }
    }

    /// <summary>
    /// Icon size and position differ per type; the last argument goes into the message, so "Dino"
    /// with "obtained" reads "Dino obtained!".
    /// </summary>
    private void EnableSkinAttachedObatinedCanvas(string newSkinName, SkinType newSkinType, string obtainedOrAttached)
    {
        skinAttachIcon.sprite = GetSkinSprite(newSkinName);
        switch (newSkinType)
        {
            case SkinType.Escalator:
                skinAttachTitle.text = "Escalator";
                skinAttachIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(64, 108);
                skinAttachIcon.GetComponent<RectTransform>().localPosition = new Vector2(0, 40);
                break;
            case SkinType.Roof:
                skinAttachTitle.text = "Roof";
                skinAttachIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(187.5f, 131);
                skinAttachIcon.GetComponent<RectTransform>().localPosition = new Vector2(0, 60);
                break;
            case SkinType.Lift:
                skinAttachTitle.text = "Lift";
                skinAttachIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(56, 114);
                skinAttachIcon.GetComponent<RectTransform>().localPosition = new Vector2(0, 40);
                break;
        }
        skinAttachText.text = newSkinName + " " + obtainedOrAttached + "!";
        skinAttachCanvas.SetActive(true);
    }

    /// <summary>
    /// Clears isEquipped on every entry of the type before setting it on the named one, keeping a
    /// single equipped skin per type; the save and scene refresh run only if the name is found, so
    /// an unknown name leaves the type with nothing equipped in memory.
    /// </summary>
    private void AttachSkin(string newSkinName, SkinType newSkinType)
    {
        List<SkinCollection> skinCollections = skinCollectionSaveLoadData.skinCollectionData.skinCollections;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinType == newSkinType)
            {
                skinCollections[i].isEquipped = false;
            }
        }

        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinName == newSkinName)
            {
                skinCollections[i].isEquipped = true;
                skinCollectionSaveLoadData.SaveSkinCollectionData();

                // Escalator skins repaint every room, roof skins swap the rooftop sprite, and lift
                // skins hand their sprite list to the lift animation.
                switch (newSkinType)
                {
                    case SkinType.Escalator:
                        UpdateEscalatorSpritesInEachRoom();
                        UpdateSkinSlots(escalatorPanelSlots, escalatorList);
                        break;
                    case SkinType.Roof:
                        rooftopGO.GetComponent<SpriteRenderer>().sprite = GetSkinSprite(newSkinName);
                        UpdateSkinSlots(roofPanelSlots, roofList);
                        break;
                    case SkinType.Lift:
                        // GetLiftSprites returns null for a name with no cached asset, and that
                        // null is passed on as is.
                        liftReSkinAnimation.InsertNewLiftSprites(GetLiftSprites(newSkinName));
                        UpdateSkinSlots(liftPanelSlots, liftList);
                        break;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Reads skinList[i] for slot i, so the list needs at least as many entries as there are slots,
    /// in the same order. Equipped slots lose interactivity and hide children 2 to 4, unlocked ones
    /// show only child 3, and locked ones show children 2 and 4.
    /// </summary>
    private void UpdateSkinSlots(List<GameObject> skinPanelSlots, List<SkinCollection> skinList)
    {
        for (int i = 0; i < skinPanelSlots.Count; i++)
        {
            if (skinList[i].isEquipped)
            {
                skinPanelSlots[i].GetComponent<Button>().interactable = false;
                skinPanelSlots[i].GetComponent<Image>().sprite = inUseBoxSprite;
                skinPanelSlots[i].transform.GetChild(2).gameObject.SetActive(false);
                skinPanelSlots[i].transform.GetChild(3).gameObject.SetActive(false);
                skinPanelSlots[i].transform.GetChild(4).gameObject.SetActive(false);
            }
            else if (!skinList[i].isEquipped && skinList[i].isUnlocked)
            {
                skinPanelSlots[i].GetComponent<Button>().interactable = true;
                skinPanelSlots[i].GetComponent<Image>().sprite = notInUseBoxSprite;
                skinPanelSlots[i].transform.GetChild(2).gameObject.SetActive(false);
                skinPanelSlots[i].transform.GetChild(3).gameObject.SetActive(true);
                skinPanelSlots[i].transform.GetChild(4).gameObject.SetActive(false);
            }
            else if (!skinList[i].isUnlocked)
            {
                skinPanelSlots[i].GetComponent<Button>().interactable = true;
                skinPanelSlots[i].GetComponent<Image>().sprite = notInUseBoxSprite;
                skinPanelSlots[i].transform.GetChild(2).gameObject.SetActive(true);
                skinPanelSlots[i].transform.GetChild(3).gameObject.SetActive(false);
                skinPanelSlots[i].transform.GetChild(4).gameObject.SetActive(true);
            }
        }
    }

    public void CloseSkinAttachedCanvas()
    {
        soundManager.PlayCancelMenuSFX();
        skinAttachCanvas.SetActive(false);
    }

    /// <summary>
    /// Values of 100,000 or more are divided by 1000 with truncation and formatted again, so 150999
    /// gives "150K" and 2500000 gives "2,500K"; smaller values get the current culture's group
    /// separators, as 99999 gives "99,999".
    /// </summary>
    private string FormatNumber(int num)
    {
        if (num >= 100000)
        {
            return FormatNumber(num / 1000) + "K";
        }

        return num.ToString("#,0");
    }
}
