using BitBenderGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class WardTapControlHandler : MonoBehaviour, IPointerClickHandler
{
    private WardDataHandler wardDataHandler;

    // Start is called before the first frame update
    void Start()
    {
        wardDataHandler = GetComponentInParent<WardDataHandler>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!TouchInputController.isDragging && wardDataHandler.saveLoadData.playerData.wardsBought)
        {
            ExtendWardFloorOrOpenRoomMenuCanvas();
        }
    }

    /// <summary>
    /// To Enable that extends and attach new StatusRoom Menu UI
    /// </summary>
    private void ExtendWardFloorOrOpenRoomMenuCanvas()
    {
        List<GameObject> rooms = wardDataHandler.rooms;

        //Write into Class FloorDataHandler enum CurrentFloorSelected that also
        //store the HospitalType at the same time
        FloorDataHandler.currentFloorSelected = int.Parse(gameObject.name);
        FloorDataHandler.currentHospitalTypeSelected = HospitalType.PatientsWard;

        Ward currentSelectedFloorData = wardDataHandler.wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected];
        bool isOccupied = currentSelectedFloorData.isOccupied;

        if (currentSelectedFloorData.roomName == "Construction")
        {
            //To OPen The Floor Building Menu UI
            wardDataHandler.OpenBuildFloorPopupCanvas();
        }
        else if (isOccupied)
        {
            //To Open Room Status Menu UI for Room Building or Information
            GetComponentInParent<WardDataHandler>().floorBuilderHandler.OpenRoomStatusMenuCanvas(currentSelectedFloorData.roomName, currentSelectedFloorData.rank);
        }
        else
        {
            //To Open Post-Callback Builder to Select Room to Build
            wardDataHandler.OpenBuildWardCanvas();
        }
    }
}
