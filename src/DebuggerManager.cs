/*
 * Holds the developer-panel actions that grant large amounts of money, gems, tickets, VIP cards
 * and blueprints, and each one confirms with a message on the debugger popup. The currency grants
 * go through CurrencyManager. The blueprint grant edits the saved lists directly and saves both
 * data sets itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebuggerManager : MonoBehaviour
{
    #region SerializeFields

    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private BlueprintCollectionSaveLoadData blueprintCollectionSaveLoadData;

    [SerializeField]
    private CurrencyManager currencyManager;

    [SerializeField]
    private PopupCanvasManager popupCanvasManager;

    [SerializeField]
    private SpriteRenderer sceneryBG;

    [Header("Sprites")]
    [SerializeField]
    private Sprite dayBG;

    [SerializeField]
    private Sprite nightBG;

    [SerializeField]
    private Sprite dayBGX;

    [SerializeField]
    private Sprite nightBGX;

    #endregion

    public void Add10MButton()
    {
        currencyManager.AddMoney(10000000);
        popupCanvasManager.ActivateDebuggerCanvas("$10,000,000 added!");
    }

    public void Add100KGems()
    {
        currencyManager.AddGem(100000);
        popupCanvasManager.ActivateDebuggerCanvas("100K gems added!");
    }
    /// <summary>
    /// Adds 100 to every room blueprint starting at index 1, so the entry at index 0 is left
    /// unchanged, and saves the player data. It then unlocks every blueprint collection and saves
    /// that data separately, with the popup shown between the two saves.
    /// </summary>
    public void Add100Blueprints()
    {
        List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;
        for (int i = 1; i < roomBlueprints.Count; i++)
        {
            roomBlueprints[i].blueprintAmount += 100;
        }
        saveLoadData.SaveData();
        popupCanvasManager.ActivateDebuggerCanvas("100 blueprints added!");
        List<BlueprintCollection> blueprintCollections = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;
        for (int i = 0; i < blueprintCollections.Count; i++)
        {
            blueprintCollections[i].isUnlocked = true;
        }
        blueprintCollectionSaveLoadData.SaveBlueprintCollectionData();
    }

    public void Add1000BlueprintTickets()
    {
        currencyManager.AddBlueprintTicket(1000);
        popupCanvasManager.ActivateDebuggerCanvas("1000 blueprint tickets added!");
    }

    public void Add1000StaffTickets()
    {
        currencyManager.AddStaffTicket(1000);
        popupCanvasManager.ActivateDebuggerCanvas("1000 staff tickets added!");
    }
    public void AddVIPCard()
    {
        currencyManager.AddVIPCard(100000);
        popupCanvasManager.ActivateDebuggerCanvas("100,000 VIP cards added!");
    }

    #region Sprites
    public void ChangeDayBG()
    {
        popupCanvasManager.ActivateDebuggerCanvas("day scenery changed");
    }

    public void ChangeNightBG()
    {
        popupCanvasManager.ActivateDebuggerCanvas("night scenery changed");
    }
    #endregion
}
