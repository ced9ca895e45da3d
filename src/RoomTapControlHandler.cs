/*
 * Turns a tap on a room into the matching menu, ignoring taps while dragging or while a menu is
 * open. The tapped floor and the Mini Hospital type are stored as the global selection before any
 * menu opens. A construction room opens the build-floor popup and an occupied room opens the
 * status menu. Any other room opens the build-room menu with the bottom menu hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using BitBenderGames;

public class RoomTapControlHandler : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private FloorBuilderHandler floorBuilderHandler;
    [SerializeField] private FloorDataHandler floorDataHandler;
    public RoomUpgradeHandler roomUpgradeHandler;

    private RoomDataHandler roomDataHandler;

    private void Start()
    {
        roomDataHandler = GetComponent<RoomDataHandler>();
        floorBuilderHandler = GetComponentInParent<FloorBuilderHandler>();
        floorDataHandler = GetComponentInParent<FloorDataHandler>();
        roomUpgradeHandler = GetComponentInParent<RoomUpgradeHandler>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!TouchInputController.isDragging && !TouchInputController.isInMenu)
        {
            ExtendAndBuildEmptyFloorOrOpenRoomMenuCanvas();
        }
    }

    private void ExtendAndBuildEmptyFloorOrOpenRoomMenuCanvas()
    {
        RoomSO room = roomDataHandler.room;

        // Set before branching so whichever menu opens reads this floor; the object name must
        // parse as an integer.
        FloorDataHandler.currentFloorSelected = int.Parse(gameObject.name);
        FloorDataHandler.currentHospitalTypeSelected = HospitalType.MiniHospital;
        Room roomData = floorDataHandler.saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

        //If Clicking To Build New Floor
        if (room.roomName == "Construction")
        {
            floorDataHandler.OpenBuildFloorPopupCanvas();
        }
        else if (roomData.isOccupied)
        {
            // If any child of the building holder has this floor's name, the tap does nothing and
            // no menu opens.
            var buildingCount = floorBuilderHandler.GetRoomBuildingHolder().transform.childCount;
            if (buildingCount > 0)
            {
                for (int child = 0; child < buildingCount; child++)
                {
                    Transform roomBuilding = floorBuilderHandler.GetRoomBuildingHolder().transform.GetChild(child);
                    if (roomBuilding.name == this.gameObject.name)
                    {
                        return;
                    }
                }
            }
            // The status menu receives the RoomSO name and the saved rank.
            floorBuilderHandler.OpenRoomStatusMenuCanvas(room.roomName, roomData.rank);
        }
        else
        {
            floorBuilderHandler.OpenBuildRoomMenuCanvas();
            floorBuilderHandler.bottomMenuCanvas.SetActive(false);
        }
    }
}
