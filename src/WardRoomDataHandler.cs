using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WardRoomDataHandler : MonoBehaviour
{
    public RoomSO room;
    private WardSaveLoadData wardSaveLoadData;
    private SaveLoadData saveLoadData;

    [SerializeField]
    private GameObject starHolder;
    public TextMeshProUGUI roomNameText;

    [Header("Staff Icon")]
    [SerializeField]
    private GameObject staffInfo;
    [SerializeField]
    private Image leftPotrait;
    [SerializeField]
    private Image rightPotrait;

    [Header("Staff Requirement")]
    public List<JobTitle> staffRequired;
    SpriteRenderer spriteRenderer;
    WardDataHandler wardDataHandler;

    // Start is called before the first frame update
    void Start()
    {
        try
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        catch
        {

        }
        
        wardDataHandler = GetComponentInParent<WardDataHandler>();

        wardSaveLoadData = GetComponentInParent<WardDataHandler>().wardSaveLoadData;
        saveLoadData = GetComponentInParent<WardDataHandler>().saveLoadData;

        EnableOrDisableStarIcon();
        EnableOrDisableStaffIcon();

    }

    #region UpdateRoom
    /// <summary>
    /// To update the value of RoomData (RoomName,RoomType & IsOccupied)
    /// </summary>
    /// <param name="newRoomName"></param>
    /// <param name="newRoomType"></param>
    /// <param name="newIsOccupied"></param>
    public void UpdateRoomDataDuringGameRunning(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        int currentWardFloorSelectedIndex = FloorDataHandler.currentFloorSelected;

        CheckIfAttachingHealthCounterHandler(newRoomName);

        UpdateRoomStatsData(currentWardFloorSelectedIndex, newRoomName, wardSaveLoadData, saveLoadData);

        wardSaveLoadData.SaveWardData(currentWardFloorSelectedIndex, newRoomName, newRoomType, newIsOccupied);
        UpdateRoomScriptableObject(newRoomName);

        UpdateRoomSpriteAndUI(newRoomName);
        EnableOrDisableStarIcon();
    }
    /// <summary>
    /// To attach a Health Counter Handler if the room on this floor is a Ward Room
    /// </summary>
    /// <param name="newRoomName"></param>
    private void CheckIfAttachingHealthCounterHandler(string newRoomName)
    {
        if (newRoomName == "Male Ward" || newRoomName == "Female Ward")
        {
            this.gameObject.AddComponent<WardHealthCounterHandler>();
        }
    }
    /// <summary>
    /// To enable or disable the rank UI 
    /// </summary>
    public void EnableOrDisableStarIcon()
    {
        int index = int.Parse(gameObject.name);
        string roomName = wardSaveLoadData.wardData.wards[index].roomName;
        int roomRank = wardSaveLoadData.wardData.wards[index].rank;

        if (roomName != "EmptyFloor" && roomName != "Construction")
        {
            switch (roomRank)
            {
                case 1:
                    EnableRoomStar(1);
                    break;

                case 2:
                    EnableRoomStar(2);
                    break;

                case 3:
                    EnableRoomStar(3);
                    break;

                case 4:
                    EnableRoomStar(4);
                    break;

                case 5:
                    EnableRoomStar(5);
                    break;
            }
        }
        else if(roomName == "EmptyFloor" || roomName == "Construction")
        {
            for (int i = 0; i < starHolder.transform.childCount; i++)
            {
                starHolder.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// To enable room rank
    /// </summary>
    /// <param name="starCount"></param>
    void EnableRoomStar(int starCount)
    {
        for (int i = 0; i < starCount; i++)
        {
            starHolder.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// To update the Sprite & UI Value
    /// </summary>
    /// <param name="roomName"></param>
    private void UpdateRoomSpriteAndUI(string roomName)
    {
        this.spriteRenderer.sprite = room.sprite;
        AttachRoomLightGraphic();

        UpdateFloorUIValue(roomName);

        int currentWardFloorSelectedIndex = int.Parse(gameObject.name);
        wardDataHandler.CheckRoomOccupancyForLightingSwitches(currentWardFloorSelectedIndex);
    }
    /// <summary>
    /// To set the Light Sprite graphic for the newly built Room
    /// </summary>
    public void AttachRoomLightGraphic()
    {
        transform.GetChild(transform.childCount - 1).GetComponent<SpriteRenderer>().sprite = room.lightSprite;
    }
    /// <summary>
    /// To update the Room Name UI Value
    /// </summary>
    /// <param name="roomName"></param>
    public void UpdateFloorUIValue(string roomName)
    {
        WardSaveLoadData wardSaveLoadData = FindObjectOfType<WardSaveLoadData>();
        int floorPrice = wardSaveLoadData.wardData.floorPrice;

        if (roomName == "Construction")
        {
            roomNameText.text = "Floor Cost $" + floorPrice.ToString();
            EnableOrDisableStaffInfo(false);
        }
        else if (roomName == "EmptyFloor")
        {
            roomNameText.text = string.Empty;
            EnableOrDisableStaffInfo(false);
        }
        else if (roomName != "EmptyFloor" && roomName != "Construction")
        {
            EnableOrDisableStaffInfo(true);
            roomNameText.text = roomName;

            if (roomName == "Male Ward")
            {
                roomNameText.text = "Male     Ward";
            }
        }
    }
    #endregion

    #region UPDATE ROOM STATS
    /// <summary>
    /// To Update Room Stats Data
    /// </summary>
    /// <param name="currentWardFloorSelected"></param>
    /// <param name="roomName"></param>
    /// <param name="newWardSaveLoadData"></param>
    /// <param name="newSaveLoadData"></param>
    public void UpdateRoomStatsData(int currentWardFloorSelected, string roomName, WardSaveLoadData newWardSaveLoadData, SaveLoadData newSaveLoadData)
    {
        if (roomName != "EmptyFloor" && roomName != "Construction")
        {
            Ward currentWard = newWardSaveLoadData.wardData.wards[currentWardFloorSelected];
            currentWard.roomStats = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName).roomStats[currentWard.rank - 1];

            UpdatHealthCounterForWardRoom(roomName, currentWard.roomStats);

            //Update Mini Hospital Fame
            List<Floor> currentFloors = newSaveLoadData.playerData.floors;
            newSaveLoadData.playerData.miniHospitalFame = 0;
            for (int i = 0; i < currentFloors.Count; i++)
            {
                newSaveLoadData.playerData.miniHospitalFame += currentFloors[i].room.roomStats.fame;
            }

            newSaveLoadData.SaveData();
            GetComponentInParent<WardDataHandler>().GetTopMenuControlHandler().UpdateFameTopUI();
        }
    }
    /// <summary>
    /// To update the Health Counter data for the ward room
    /// </summary>
    /// <param name="currentWardNameFloor"></param>
    /// <param name="newRoomStats"></param>
    private void UpdatHealthCounterForWardRoom(string currentWardNameFloor, RoomStats newRoomStats)
    {
        if (currentWardNameFloor == "Male Ward" || currentWardNameFloor == "Female Ward")
        {
            this.GetComponent<WardHealthCounterHandler>().patientHealthCounterCache = newRoomStats.plusHealthCounter;
        }
    }
    #endregion



    /// <summary>
    /// To Update the Room Scriptable Object data
    /// </summary>
    /// <param name="roomName"></param>
    private void UpdateRoomScriptableObject(string roomName)
    {
        room = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName);
        UpdateRoomJobRequired();
    }
    /// <summary>
    /// To set the Job Required when building new floor in game
    /// </summary>
    public void UpdateRoomJobRequired()
    {
        for (int i = 0; i < room.staffRequired.Length; i++)
        {
            staffRequired[i] = room.staffRequired[i];
        }
    }
    /// <summary>
    /// To set the staff icons on or off based on the assigned staff
    /// </summary>
    public void EnableOrDisableStaffIcon()
    {
        int currentWardFloorSelectedIndex = int.Parse(gameObject.name);
        int[] currentWardStaffID = wardSaveLoadData.wardData.wards[currentWardFloorSelectedIndex].staffID;

        //To Update Left Staff
        if (currentWardStaffID[0] == 0)
        {
            leftPotrait.sprite = wardDataHandler.staffOff;
        }
        else if (currentWardStaffID[0] != 0)
        {
            leftPotrait.sprite = wardDataHandler.staffOn;
        }

        //To Update Right Staff
        if (currentWardStaffID[1] == 0)
        {
            rightPotrait.sprite = wardDataHandler.staffOff;
        }
        else if (currentWardStaffID[1] != 0)
        {
            rightPotrait.sprite = wardDataHandler.staffOn;
        }
    }
    /// <summary>
    /// To enable or disable the StaffInformation GameObject
    /// </summary>
    /// <param name="isActive"></param>
    public void EnableOrDisableStaffInfo(bool isActive)
    {
        staffInfo.SetActive(isActive);
    }
}
