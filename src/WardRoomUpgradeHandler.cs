using UnityEngine;

public class WardRoomUpgradeHandler : MonoBehaviour
{
    private WardFurnitureBuilderHandler wardFurnitureBuilderHandler;
    private WardDataHandler wardDataHandler;
    [SerializeField]
    private WardSaveLoadData wardSaveLoadData;

    // Start is called before the first frame update
    void Start()
    {
        wardFurnitureBuilderHandler = GetComponent<WardFurnitureBuilderHandler>();
        wardDataHandler = GetComponent<WardDataHandler>();
    }
    /// <summary>
    /// To call when Upgrade button is clicked
    /// </summary>
    public void UpgradeRoomLevel()
    {
        UpgradeRoomLevelAndBuildFurniture();
    }
    /// <summary>
    /// To increase the room rank and build the furniture that belongs to the new rank
    /// </summary>
    private void UpgradeRoomLevelAndBuildFurniture()
    {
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
        }
    }
    /// <summary>
    /// To Call Build Furniture GameObject unless NewFurniturePosition is None, then update the room rank
    /// </summary>
    /// <param name="newFurniturePosition"></param>
    /// <param name="newRoomRank"></param>
    private void BuildFurnitureAndUpgradeRoomRank(FurniturePosition newFurniturePosition, int newRoomRank)
    {
        if (newFurniturePosition != FurniturePosition.None)
        {
            BuildFurniture(newFurniturePosition);
        }

        UpdateRoomLevelTextAndSaveFile(newRoomRank);
        wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().EnableOrDisableStarIcon();
    }
    /// <summary>
    /// To write the new Rank number of the room into the SaveFile
    /// </summary>
    /// <param name="newRoomRank"></param>
    private void UpdateRoomLevelTextAndSaveFile(int newRoomRank)
    {
        wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank = newRoomRank;
        wardSaveLoadData.SaveWardData();
    }
    /// <summary>
    /// To Increase One Room Level
    /// </summary>
    /// <returns></returns>
    private int IncreaseOneRoomLevel()
    {
        int currRoomLevel = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank;
        currRoomLevel++;

        return currRoomLevel;
    }
    /// <summary>
    /// To Call Function Furniture Builder Handler's Build Furniture
    /// </summary>
    /// <param name="newFurniturePosition"></param>
    private void BuildFurniture(FurniturePosition newFurniturePosition)
    {
        CallFurnitureBuilderHandlerToDeployFurniture(newFurniturePosition, (int)newFurniturePosition);
    }
    /// <summary>
    /// Build Furniture that is attached to this selected room
    /// </summary>
    private void CallFurnitureBuilderHandlerToDeployFurniture(FurniturePosition newFurniturePosition, int name)
    {
        int currentWardFloorSelectedIndex = FloorDataHandler.currentFloorSelected;
        GameObject roomSelected = wardDataHandler.rooms[currentWardFloorSelectedIndex];

        //Position
        Vector2 newSpawnPoint = roomSelected.GetComponent<WardRoomDataHandler>().room.furnitures[(int)newFurniturePosition].spawnPoint;
        //Sprite
        Sprite furnituresprite = roomSelected.GetComponent<WardRoomDataHandler>().room.furnitures[(int)newFurniturePosition].furnitureSprite;

        wardFurnitureBuilderHandler.PlaceFurnitureGOPlaceholder(name, newSpawnPoint, furnituresprite, newFurniturePosition, roomSelected);

        //Set furniture isBuild to true
        Furniture roomFurniture = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].furnitures[(int)newFurniturePosition];
        roomFurniture.isBuild = true;
    }
}
