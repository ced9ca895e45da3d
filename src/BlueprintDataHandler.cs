/*
 * Sells blueprint draws: each confirm handler closes its popup, takes the price and draws from a
 * pool that GetBlueprintPool builds out of the player's roomBlueprint list. DrawBlueprint rolls a
 * rarity, picks a blueprint of that rarity, raises its blueprintAmount in place and unlocks its
 * collection entry; the caller then saves the player data and shows the result. Ticket draws use
 * the roomType and specialRoomType set beforehand through SetRoomType and SetSpecialRoomType. The
 * real-money packs skip the draw and add straight to one named blueprint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The blueprint draws sold in the shop: 1 for money or gems, 9 for gems, 1 of a room type for
// blueprint tickets, and the 5-blueprint packs bought for real money.
public class BlueprintDataHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private BlueprintCollectionSaveLoadData blueprintCollectionSaveLoadData;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private SoundManager soundManager;

    [Header("Canvas")]
    [SerializeField] private GameObject blueprintPopupConfirmationCanvas;
    [SerializeField] private GameObject blueprint500GemsPopupConfirmationCanvas;
    [SerializeField] private GameObject blueprintTicketPopupConfirmationCanvas;
    [SerializeField] private GameObject blueprint9AnimHolder;
    [SerializeField] private GameObject blueprint9ObtainedCanvas;

    // Pool of the ticket purchase, set by the shop before its confirmation opens
    private RoomType roomType;
    /// <summary>
    /// With MaintenanceRoom a ticket pool keeps only the four maintenance rooms, with None it drops
    /// them; any other value filters by room type alone.
    /// </summary>
    private SpecialRoomType specialRoomType;

    public void SetRoomType(RoomType newRoomType)
    {
        roomType = newRoomType;
    }

    public void SetSpecialRoomType(SpecialRoomType newSpecialRoomType)
    {
        specialRoomType = newSpecialRoomType;
    }

    #region 1 Blueprint
    public void Confirm1BlueprintMoneyButton()
    {
        soundManager.PlaySelectMenuSFX();
        blueprintPopupConfirmationCanvas.SetActive(false);

        // The money draw costs 10000 and uses the shop pool, which ignores room type.
        currencyManager.DeductMoney(10000);
        Generate1Blueprint(GetBlueprintPool(false));
    }

    public void Cancel1BlueprintMoneyButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprintPopupConfirmationCanvas.SetActive(false);
    }

    public void Confirm1BlueprintGemButton()
    {
        soundManager.PlaySelectMenuSFX();
        blueprint500GemsPopupConfirmationCanvas.SetActive(false);

        // The gem draw costs 50 gems and uses the same shop pool.
        currencyManager.DeductGem(50);
        Generate1Blueprint(GetBlueprintPool(false));
    }

    public void Cancel1BlueprintGemButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprint500GemsPopupConfirmationCanvas.SetActive(false);
    }

    public void ConfirmBlueprintTicketButton()
    {
        soundManager.PlaySelectMenuSFX();
        blueprintTicketPopupConfirmationCanvas.SetActive(false);

        // Tickets are changed in player data directly rather than through CurrencyManager, so the
        // top bar is refreshed here; the save happens in Generate1Blueprint.
        saveLoadData.playerData.blueprintTicket -= 5;
        topMenuControlHandler.UpdateTopUIValueText();
        Generate1Blueprint(GetBlueprintPool(true));
    }

    public void CancelBlueprintTicketButton()
    {
        soundManager.PlayCancelMenuSFX();
        blueprintTicketPopupConfirmationCanvas.SetActive(false);
    }

    private void Generate1Blueprint(List<RoomBlueprint> blueprintPool)
    {
        // Random.Range on ints leaves out the upper bound, so the rarity roll runs 0 to 99.
        RoomBlueprint blueprint = DrawBlueprint(blueprintPool, Random.Range(0, 100));
        // DrawBlueprint has already raised the count in player data, so this save stores it.
        saveLoadData.SaveData();

        popupCanvasManager.ActivateCurrencyReceivedPopup("1x " + blueprint.blueprintName + " blueprint", CurrencyType.Blueprint);
    }
    #endregion

    #region 9 Blueprint
    public void Generate9Blueprint(int gemCost)
    {
        currencyManager.DeductGem(gemCost);

        List<RoomBlueprint> blueprintPool = GetBlueprintPool(false);
        List<RoomBlueprint> blueprintsDrawn = new List<RoomBlueprint>();

        // Nine independent rolls on one pool; the same blueprint can come up more than once, and
        // its count rises each time.
        for (int i = 0; i < 9; i++)
        {
            blueprintsDrawn.Add(DrawBlueprint(blueprintPool, Random.Range(0, 100)));
        }

        // One save covers all nine draws.
        saveLoadData.SaveData();

        blueprint9AnimHolder.SetActive(true);
        Update9BlueprintObtainedUI(blueprintsDrawn);
    }

    // Slot i of the canvas's child 1 shows the i-th blueprint: child 0 its portrait, child 1 its name
    private void Update9BlueprintObtainedUI(List<RoomBlueprint> blueprintsDrawn)
    {
        blueprint9ObtainedCanvas.SetActive(true);

        Transform blueprintHolder = blueprint9ObtainedCanvas.transform.GetChild(1);

        // Slot i reads blueprintsDrawn[i], so the holder must not have more slots than the nine
        // draws.
        for (int i = 0; i < blueprintHolder.childCount; i++)
        {
            string blueprintName = blueprintsDrawn[i].blueprintName;
            // The portrait comes from a RoomSO asset named exactly like the blueprint.
            RoomSO roomSO = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + blueprintName);

            blueprintHolder.GetChild(i).GetChild(0).GetComponent<Image>().sprite = roomSO.blueprintPotrait;
            blueprintHolder.GetChild(i).GetChild(1).GetComponent<TextMeshProUGUI>().text = blueprintName;
        }
    }
    #endregion

    #region 5 Blueprint (real money)
    public void Generate5UltimateBreakRoom()
    {
        GenerateBlueprintPack("Ultimate Break Room", 5);
    }

    public void Generate5ComputerRoom()
    {
        GenerateBlueprintPack("Computer Room", 5);
    }

    /// <summary>
    /// Adds amount to the first blueprint named blueprintName, unlocks it in the collection, saves
    /// and shows the popup; with no such name nothing changes and nothing is shown.
    /// </summary>
    private void GenerateBlueprintPack(string blueprintName, int amount)
    {
        List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;

        for (int i = 0; i < roomBlueprints.Count; i++)
        {
            if (roomBlueprints[i].blueprintName == blueprintName)
            {
                roomBlueprints[i].blueprintAmount += amount;
                UpdateBlueprintCollection(blueprintName);
                saveLoadData.SaveData();

                popupCanvasManager.ActivateCurrencyReceivedPopup(amount + "x " + blueprintName + " blueprints", CurrencyType.Blueprint);
                break;
            }
        }
    }
    #endregion

    #region Draw
    // The shop's draws hold every room but the Reception and the two rooms sold for real money;
    // a ticket draw holds the rooms of its type, maintenance rooms having a ticket of their own.
    private List<RoomBlueprint> GetBlueprintPool(bool isTicket)
    {
        List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;
        List<RoomBlueprint> blueprintPool = new List<RoomBlueprint>();

        for (int i = 0; i < roomBlueprints.Count; i++)
        {
            string blueprintName = roomBlueprints[i].blueprintName;

            // These three are left out of every pool, shop or ticket.
            if (blueprintName == "Reception" || blueprintName == "Ultimate Break Room" || blueprintName == "Computer Room")
            {
                continue;
            }

            if (isTicket)
            {
                bool isMaintenanceRoom = IsMaintenanceRoom(blueprintName);

                // A ticket pool keeps only blueprints of the room type set by SetRoomType.
                if (roomBlueprints[i].roomType != roomType)
                {
                    continue;
                }
                if (specialRoomType == SpecialRoomType.MaintenanceRoom && !isMaintenanceRoom)
                {
                    continue;
                }
                if (specialRoomType == SpecialRoomType.None && isMaintenanceRoom)
                {
                    continue;
                }
            }

            blueprintPool.Add(roomBlueprints[i]);
        }

        return blueprintPool;
    }

    /// <summary>
    /// Only these four names count as maintenance rooms for ticket pools.
    /// </summary>
    private bool IsMaintenanceRoom(string roomName)
    {
        return roomName == "Janitors Room" || roomName == "Accounting Room" || roomName == "Laundry Room" || roomName == "Security Room";
    }

    // rarityRan 0-99: below 70 bronze, below 95 silver, else gold
    private RoomBlueprint DrawBlueprint(List<RoomBlueprint> blueprintPool, int rarityRan)
    {
        // Odds are 70 percent bronze, 25 silver and 5 gold: a roll of 72 fails the 95 test, passes
        // 70 and gives Silver, while 69 stays Bronze.
        RoomRarity rarity = RoomRarity.Bronze;
        if (rarityRan >= 95)
        {
            rarity = RoomRarity.Gold;
        }
        else if (rarityRan >= 70)
        {
            rarity = RoomRarity.Silver;
        }

        List<RoomBlueprint> candidates = new List<RoomBlueprint>();
        for (int i = 0; i < blueprintPool.Count; i++)
        {
            if (blueprintPool[i].roomRarity == rarity)
            {
                candidates.Add(blueprintPool[i]);
            }
        }

        // A pool with none of that rarity draws from all of it
        if (candidates.Count == 0)
        {
            candidates = blueprintPool;
        }

        RoomBlueprint blueprint = candidates[Random.Range(0, candidates.Count)];
        // The pool holds the same objects as playerData.roomBlueprint, so this raises the player's
        // own count.
        blueprint.blueprintAmount++;
        UpdateBlueprintCollection(blueprint.blueprintName);

        return blueprint;
    }

    /// <summary>
    /// Unlocks the first collection entry with that name and saves the collection only when it
    /// changes; an unknown name is ignored.
    /// </summary>
    public void UpdateBlueprintCollection(string blueprintName)
    {
        List<BlueprintCollection> blueprintCollections = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;

        for (int i = 0; i < blueprintCollections.Count; i++)
        {
            if (blueprintCollections[i].blueprintName == blueprintName)
            {
                if (!blueprintCollections[i].isUnlocked)
                {
                    blueprintCollections[i].isUnlocked = true;
                    blueprintCollectionSaveLoadData.SaveBlueprintCollectionData();
                }
                return;
            }
        }
    }
    #endregion
}
