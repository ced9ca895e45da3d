/*
 * Builds and clears hospital floors and opens the build and room-status menus. A new floor is
 * created from a construction prefab placed above the existing ones and added to
 * floorDataHandler.rooms. Empty-floor room data is then written and the camera limit is widened.
 * BuildRoom and DestroyRoomOnFloor both act on the floor at the static
 * FloorDataHandler.currentFloorSelected. Destroying resets that floor's furniture, consumer goods,
 * maintenance staff slot and room components, then removes patients heading there from save data
 * and from the scene, along with delivery and consumer objects. The menu openers set static
 * isInMenu flags that block camera and touch input.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorBuilderHandler : MonoBehaviour
{
    // New Floor UI Reference
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private ConsumerGoodsSaveLoadData consumerGoodsSaveLoadData; 
    [SerializeField] private GameObject buildRoomMenuCanvas;
    [SerializeField] private BuildRoomMenuControlHandler buildRoomMenuControlHandler;
    [SerializeField] private GameObject tutorialCanvas;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private TutorialControlHandler tutorialControlHandler;
    [SerializeField] private GameObject roomBuildingGO, roomBuildingHolder;
    [SerializeField] private StaffMaintenanceRoomHandler staffMaintenanceRoomHandler;
    [SerializeField] private EventMenuControlHandler eventMenuControlHandler;
    [SerializeField] private SalesControlHandler salesControlHandler;
    public GameObject bottomMenuCanvas; 

    [Header("RoomStatus")]
    [SerializeField] private GameObject roomStatusCanvas;
    private FloorDataHandler floorDataHandler;

    [SerializeField] private GameObject staffConfirmationCanvas;
    [SerializeField] private TMPro.TextMeshProUGUI roomText;
    [SerializeField] private TMPro.TextMeshProUGUI roomInfoRoomText;
    [SerializeField] private RoomStatusStaffControlHandler roomStatusStaffControlHandler;
    [SerializeField] private RoomStatusControlHandler roomStatusControlHandler;
    [SerializeField] private StaffDisplayControlHandler staffDisplayControlHandler;
    [SerializeField] private PatientSelectionControlHandler patientSelectionControlHandler;
    [SerializeField] private SoundManager soundManager;

    [Header("MailAndQuest")]
    [SerializeField] private QuestDataHandler questDataHandler;
    [SerializeField] private GameObject mailIcons;
    [SerializeField] private GameObject questIcons;
    private void Start()
    {
        // Most methods here go through floorDataHandler, so they depend on Start having run; it
        // comes from a component on the same object.
        floorDataHandler = this.GetComponent<FloorDataHandler>();

        ExtendCameraHeight();

    }

    //Move the camera position farther if patient GO is higher based on the floor number
    private void ExtendCameraHeight()
    {
        // 5 is the initial camera position y-axis
        float cameraYPosition = 5f + ((ConstVariable._totalFloor - 3) * ConstVariable._newFloorYOffset);

        // Worked example: with _totalFloor 5 the upper limit is 5 + 2 × _newFloorYOffset; with 3
        // floors it stays at 5, and with fewer it drops below 5.
        BitBenderGames.MobileTouchCamera.SetCamPosMax(cameraYPosition);
    }

    public void ExtendAndBuildEmptyFloor()
    {
        // Order: the new floor is registered first, then empty-floor data is written to the floor
        // at currentFloorSelected, then the camera limit is recomputed.
        CreateNewConstructionFloorAndAssignToRoomsList();
        BuildRoom("EmptyFloor", RoomType.None, false);
        ExtendCameraHeight();
    }

    public void CreateNewConstructionFloorAndAssignToRoomsList()
    {
        GameObject newFloor = InstantiateAndAssignNewFloorToParent();
        // The new floor's index in rooms equals the previous rooms.Count, which is also the name
        // given to it.
        floorDataHandler.rooms.Add(newFloor);

        floorDataHandler.CreateNewFloor();

        newFloor.GetComponent<RoomDataHandler>().UpdateFloorUIValue("Construction");

        staffMaintenanceRoomHandler.AddStaffMaintenanceRoomSlotPanel();
    }

    private GameObject InstantiateAndAssignNewFloorToParent()
    {
        // Create a new gameobject map and set the position
        Vector3 position = new Vector3(ConstVariable._newFloorXCoord,
                                       ConstVariable._newFloorYOffset * floorDataHandler.rooms.Count - 3f,
                                       0f);
        // Y is _newFloorYOffset × rooms.Count − 3, read before the add, so each floor sits one
        // offset above the last; with 2 rooms the new floor (index 2) lands at 2 × offset − 3.
        GameObject newFloor = Instantiate(floorDataHandler.GetConstructionFloorPrefab(), position, Quaternion.identity);

        // Name the new game object with the floor number
        newFloor.name = floorDataHandler.rooms.Count.ToString();

        // Assign the new game object become child of floor layout object
        newFloor.transform.parent = this.gameObject.transform;

        return newFloor;
    }

    public void BuildRoom(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        SearchListAndChangeRoomData(newRoomName, newRoomType, newIsOccupied);
    }

    private void SearchListAndChangeRoomData(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        // Static selection; callers must set it to the target floor before building or destroying.
        int floorIndex = FloorDataHandler.currentFloorSelected;
        RoomDataHandler roomDataHandler = floorDataHandler.rooms[floorIndex].GetComponent<RoomDataHandler>();
        roomDataHandler.UpdateRoomDataDuringGameRunning(newRoomName, newRoomType, newIsOccupied);
        // Only consumer rooms get a goods record, keyed by the floor index.
        if (newRoomType == RoomType.ConsumerRoom){
            salesControlHandler.CreateNewConsumerGoodsData(floorIndex);
        }
        // Empty floors skip the building animation, so new and cleared floors appear without it.
        if (newRoomName != "EmptyFloor")
        {
            InstantiateRoomBuildingAnimation();
        }
    }

    //instantiate roomBuildingGO on the specific location based on the floor number
    private void InstantiateRoomBuildingAnimation()
    {
        // Create a new gameobject roomBuildingGO and set the position
        Vector3 position = new Vector3(ConstVariable._newFloorXCoord,
                                       ConstVariable._newFloorYOffset * FloorDataHandler.currentFloorSelected - 3f,
                                       0f);
        // Uses the same Y formula as the floor itself, so the animation overlays floor
        // currentFloorSelected; it is named with that index as text.
        GameObject newRoomBuildingGO = Instantiate(roomBuildingGO, position, Quaternion.identity);

        // Name the new game object with the floor number
        newRoomBuildingGO.name = FloorDataHandler.currentFloorSelected.ToString();

        // Assign the new game object become child of floor layout object
        newRoomBuildingGO.transform.parent = roomBuildingHolder.transform;
    }

    public GameObject GetRoomBuildingHolder()
    {
        return roomBuildingHolder;
    }

    public void OpenBuildRoomMenuCanvas()
    {
        soundManager.PlaySelectMenuSFX();

        buildRoomMenuControlHandler.EnableOrDisableBuildRoomButtonTutorial();

        buildRoomMenuCanvas.SetActive(true);
        eventMenuControlHandler.EnableOrDisableEventButton();

        // These static flags stay set until other code clears them.
        CameraHandler.isInMenu = true;
        BitBenderGames.TouchInputController.isInMenu = true;

        mailIcons.SetActive(false);
        questIcons.SetActive(false);
    }

    /*Code for Feature Home Tab Destroy button */

    public void DestroyRoomOnFloor()
    {
        int floorIndex = FloorDataHandler.currentFloorSelected;
        Room floorData = saveLoadData.playerData.floors[floorIndex].room;
        ResetFurnitureDataToFalse(floorData);
        RemoveFurnitureGOOn(floorIndex);
        // Rank returns to 1 after the furniture flags and objects are cleared.
        floorData.rank = 1;

        // Remove data from save file
        List<ConsumerGoods> consumerGoodsList = consumerGoodsSaveLoadData.consumerGoodsData.consumerGoods;
        // Stops at the first match, so at most one goods record is removed per floor; the list is
        // saved even when nothing matched.
        for (int i = 0; i < consumerGoodsList.Count; i++)
        {
            if (consumerGoodsList[i].floorNumber == floorIndex)
            {
                // Remove the corresponding goods data
                consumerGoodsSaveLoadData.consumerGoodsData.consumerGoods.RemoveAt(i);
                break;
            }
        }
        consumerGoodsSaveLoadData.SaveConsumerGoodsData();

        // Clears the maintenance-room staff slot before BuildRoom overwrites the room as an empty
        // floor.
        floorData.staffID_MaintenanceRoom = 0;

        BuildRoom("EmptyFloor", RoomType.None, false);

        // At most one of these components is removed: the stamina counter if present, otherwise
        // the teaching-room handler.
        if (floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>() != null)
        {
            Destroy(floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>());
        }
        else if (floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<TeachingRoomDataHandler>() != null)
        {
            Destroy(floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<TeachingRoomDataHandler>());
        }

        floorDataHandler.TurnOnOrOffFloorLight(FloorDataHandler.currentFloorSelected, isOn: true);

        List<Patient> patientDataList = floorDataHandler.patientSaveLoadData.patientData.patients;

        List<int> patientIDRemovedList = new List<int>();
        // Collects IDs of saved patients heading to this floor; RemoveAllPatientInTBDOn then adds
        // IDs of scene patients heading there, so the list can hold the same ID twice.
        for (int i = 0; i < patientDataList.Count; i++)
        {
            if (patientDataList[i].goingToFloorNumber == floorIndex)
                patientIDRemovedList.Add(patientDataList[i].patientID);
        }
        RemoveAllPatientInTBDOn(floorIndex, patientIDRemovedList);

        // Each collected ID is removed from the saved patient list, with a save after every
        // removal.
        for (int i = 0; i < patientIDRemovedList.Count; i++)
        {
            for (int j = 0; j < patientDataList.Count; j++)
            {
                if (patientIDRemovedList[i] == patientDataList[j].patientID)
                {
                    patientDataList.RemoveAt(j);
                    floorDataHandler.patientSaveLoadData.SavePatientData();
                }
            }
        }

        //Removing patient GO from RCC
        Room RCCRoomData = floorDataHandler.saveLoadData.playerData.floors[0].room;
        // Floor 0's room keeps patients in a fixed array; matching slots are set to 0 rather than
        // removed, so the array length stays the same.
        for (int i = 0; i < patientIDRemovedList.Count; i++)
        {
            for (int j = 0; j < RCCRoomData.patientID.Length; j++)
            {
                if (patientIDRemovedList[i] == RCCRoomData.patientID[j])
                {
                    RCCRoomData.patientID[j] = 0;
                    floorDataHandler.saveLoadData.SaveData();
                }
            }
        }

        // Child 3 of floor 0 holds patient objects; each one whose PatientDataHolder targets this
        // floor is destroyed.
        Transform RCCChildTransform = floorDataHandler.rooms[0].transform.GetChild(3);
        for (int i = 0; i < RCCChildTransform.childCount; i++)
        {
            if (RCCChildTransform.transform.GetChild(i).GetComponent<PatientDataHolder>().goingToFloorNumber == floorIndex)
            {
                Destroy(RCCChildTransform.transform.GetChild(i).gameObject);
            }
        }

        // Delivery and consumer objects are matched by name, which is the floor index as text.
        RemoveAllDeliveryManAndBoxInTBDOn(floorIndex);
        RemoveAllConsumerOn(floorIndex);
    }

    private void RemoveFurnitureGOOn(int floorIndex)
    {
        // Child 1 of the floor holds the furniture objects; every child under it is destroyed.
        for (int i = 0; i < floorDataHandler.rooms[floorIndex].transform.GetChild(1).childCount; i++)
        {
            Destroy(floorDataHandler.rooms[floorIndex].transform.GetChild(1).transform.GetChild(i).gameObject);
        }
    }

    private static void ResetFurnitureDataToFalse(Room roomData)
    {
        Furniture[] furnitureData = roomData.furnitures;
        for(int i = 0; i < furnitureData.Length; i++)
        {
            // Only the isBuild flag changes; the furniture array itself is kept.
            furnitureData[i].isBuild = false;
        }
    }

    /// <summary>
    /// Appends to the caller's list as well as destroying objects, so these IDs are also removed
    /// from save data afterwards.
    /// </summary>
    private void RemoveAllPatientInTBDOn(int floorIndex, List<int> patientIDRemovedList)
    {
        for (int i = 0; i < floorDataHandler.TBDPatientHolder.transform.childCount; i++)
        {
            if (floorDataHandler.TBDPatientHolder.transform.GetChild(i).GetComponent<PatientDataHolder>().goingToFloorNumber == floorIndex)
            {
                try
                {
                    patientIDRemovedList.Add(floorDataHandler.TBDPatientHolder.transform.GetChild(i).GetComponent<PatientDataHolder>().patientID);
                    Destroy(floorDataHandler.TBDPatientHolder.transform.GetChild(i).gameObject);
                }
                catch
                {
                    print("Patient GO already been removed from game");
                }
                
            }
        }
    }

    private void RemoveAllDeliveryManAndBoxInTBDOn(int floorIndex)
    {
        for (int i = 0; i < floorDataHandler.TBDDeliveryManHolder.transform.childCount; i++)
        {
            // Name comparison: floor 3 matches children named "3".
            if (floorDataHandler.TBDDeliveryManHolder.transform.GetChild(i).name == floorIndex.ToString())
            {
                try
                {
                    Destroy(floorDataHandler.TBDDeliveryManHolder.transform.GetChild(i).gameObject);
                }
                catch
                {
                    print("Delivery GO already been removed from game");
                }
            }
        }
    }

    private void RemoveAllConsumerOn(int floorIndex)
    {
        for (int i = 0; i < floorDataHandler.TBDConsumerHolder.transform.childCount; i++)
        {
            // Same name match as for delivery objects, applied to the consumer holder.
            if (floorDataHandler.TBDConsumerHolder.transform.GetChild(i).name == floorIndex.ToString())
            {
                try
                {
                    Destroy(floorDataHandler.TBDConsumerHolder.transform.GetChild(i).gameObject);
                }
                catch
                {
                    print("Delivery GO already been removed from game");
                }
            }
        }
    }

    public void OpenRoomStatusMenuCanvas(string roomName, int roomLevel)
    {
        // Until the final basic-tutorial speech flag is set, both panels are shifted 75 units
        // down; after that they sit at the origin.
        if (!milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial)
        {
            roomStatusCanvas.GetComponentInParent<RectTransform>().localPosition = new Vector2(0f, -75f);
            staffConfirmationCanvas.GetComponent<RectTransform>().localPosition = new Vector2(0f, -75f);
        }
        else
        {
            roomStatusCanvas.GetComponentInParent<RectTransform>().localPosition = new Vector2(0f, 0f);
            staffConfirmationCanvas.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0f);
        }

        soundManager.PlayOpenDoorSFX();

        CameraHandler.isInMenu = true;
        BitBenderGames.TouchInputController.isInMenu = true;

        roomStatusCanvas.SetActive(true);


        // Only this room name is shown in a shorter form; every other name is shown as passed.
        if (roomName == "Ultrasound Scan Room")
        {
            roomText.text = "Ultrasound Room";
            roomInfoRoomText.text = "Ultrasound Room";
        }
        else
        {
            roomText.text = roomName;
            roomInfoRoomText.text = roomName;
        }

        // Staff, room and quest UI are refreshed only for the mini hospital; other hospital types
        // get just the title and the tutorial finger.
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            // Staff data for a selected room
            staffDisplayControlHandler.UpdateRoomStatusStaffUI(isUpdating:false);

            roomStatusControlHandler.UpdateRoomStatusRoomUI();

            questDataHandler.UpdateQuestItemIconRoomStatus();
        }


        tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
    }
}
