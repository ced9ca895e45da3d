/*
 * Raises the selected floor's room rank by one and, for new ranks 2 to 5, places the furniture
 * piece tied to that rank. The new rank is read from saved player data rather than held here.
 * Ranks 2, 3, 4 and 5 map to FurniturePosition First to Fourth, whose integer values index both
 * the room's furniture template array and the saved furniture array. FurnitureBuilderHandler
 * places the piece and the saved entry is marked built; then the rank is written and saved, and
 * the room's star icon is refreshed. The handler components are fetched in Start, so upgrades must
 * come after Start has run.
 */
using UnityEngine;

/// <summary>
/// This class is responsible for upgrading the room level and build furniture if corresponding
/// </summary>
public class RoomUpgradeHandler : MonoBehaviour
{
    private FurnitureBuilderHandler furnitureBuilderHandler;
    private FloorBuilderHandler floorBuilderHandler;
    private FloorDataHandler floorDataHandler;

    [SerializeField]
    private SaveLoadData saveLoadData;

    private void Start()
    {
        furnitureBuilderHandler = GetComponent<FurnitureBuilderHandler>();
        floorBuilderHandler = GetComponent<FloorBuilderHandler>();
        floorDataHandler = GetComponent<FloorDataHandler>();
    }
    public void UpgradeRoomLevel()
    {
        UpgradeRoomLevelAndBuildFurniture();
    }
    private void UpgradeRoomLevelAndBuildFurniture() 
    {
        // A new rank outside 2 to 5 does nothing. For example, a saved rank of 5 becomes 6, falls
        // to the default case, and is never written back, so the saved rank stays at 5.
        int newRoomRank = IncreaseOneRoomLevel();
        switch (newRoomRank) 
        {
            case 2:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.First, newRoomRank);
                break;
            case 3:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.Second, newRoomRank);
                break;
            case 4:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.Third, newRoomRank);
                break;
            case 5:
                BuildFurnitureAndUpgradeRoomRank(FurniturePosition.Fourth, newRoomRank);
                break;
            default:
                break;
        }
    }

    private void BuildFurnitureAndUpgradeRoomRank(FurniturePosition newFurniturePosition, int newRoomRank) 
    {
        if (newFurniturePosition != FurniturePosition.None) 
        {
            BuildFurniture(newFurniturePosition);
        }
        // Runs after furniture placement, so the rank is stored only after the piece has been
        // placed.
        UpdateRoomLevelTextAndSaveFile(newRoomRank);
        // rooms is indexed by the same floor index as the saved floors, so the two lists must be
        // ordered alike.
        floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStarIcon();
    }

    private void UpdateRoomLevelTextAndSaveFile(int newRoomRank) 
    {
        saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank = newRoomRank;
        saveLoadData.SaveData();
    }

    private int IncreaseOneRoomLevel() 
    {
        // Only reads the rank; the increment stays local until it is saved. For example, a saved
        // rank of 2 returns 3, which selects FurniturePosition.Second.
        int roomRank = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;
        roomRank++;
        return roomRank;
    }

    private void BuildFurniture(FurniturePosition newFurniturePosition) 
    {
        // The enum's integer value is passed both as the name argument and, through the position,
        // as the array index.
        CallFurnitureBuilderHandlerToDeployFurniture(newFurniturePosition, (int)newFurniturePosition);
    }

    private void CallFurnitureBuilderHandlerToDeployFurniture(FurniturePosition newFurniturePosition, int name) 
    {
        int floorNumber = FloorDataHandler.currentFloorSelected;
        GameObject roomGO = floorDataHandler.rooms[floorNumber];
        // The same index reads the room template here and the saved furniture below, so both
        // arrays must list positions in the same order.
        Vector2 spawnPoint = roomGO.GetComponent<RoomDataHandler>().room.furnitures[(int)newFurniturePosition].spawnPoint;
        Sprite furnitureSprite = roomGO.GetComponent<RoomDataHandler>().room.furnitures[(int)newFurniturePosition].furnitureSprite;
        furnitureBuilderHandler.PlaceFurnitureGOPlaceholder(name, spawnPoint, furnitureSprite, newFurniturePosition, roomGO);
        Furniture currentFurniture = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.furnitures[(int)newFurniturePosition];
        currentFurniture.isBuild = true;
    }
}
