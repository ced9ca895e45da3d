/*
 * Tracks real elapsed time through a web time service and rewards the player for time away. Times
 * arrive as Unix seconds, are cut to whole minutes and are kept in playerData.unixTime, where zero
 * means no time has been stored yet. On start and on resume, the gap from the stored minute drives
 * offline income, stamina recovery in rest rooms, stamina loss on working floors and minibook
 * posts, and then the new minute is saved. A coroutine refreshes the stored minute every two
 * minutes until a request fails.
 */
using System.Collections;
using System.Collections.Generic;
using BitBenderGames;
using LitJson;
using Proyecto26;
using RSG;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeManager : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;

    [SerializeField] private GameObject focusNotificationCanvas;
    [SerializeField] private MiniHospitalStatsControlHandler miniHospitalStatsControlHandler;
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private StaffDataHandler staffDataHandler;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private MiniBookControlHandler miniBookControlHandler;

    [SerializeField] private GameObject connectionLoadingCanvas;

    private const string path = "http://worldtimeapi.org/api/timezone/Asia/Kuala_Lumpur";

    private int unixTime;
    private bool isOnline;

    /// <summary>
    /// Offline income counts at most 160 minutes, each paying 5% of the hospital's average income;
    /// 160 is also where working-floor stamina loss switches to a flat 80.
    /// </summary>
    private const int maxTimeDifference = 160;
    private const float multiplierTimeDifference = 0.05f;
    private const int timeIntervalTimeUpdate = 120;

    private void Start() 
    {
        // Both checks read the stored minute before any refresh, so a returning player is paid for
        // the gap first, while a save with no time only has one stored.
        if(saveLoadData.playerData.unixTime != 0 && SystemDistributionController.isMobile)   
        { 
            ProcessPopupNotification();
        }

        if(saveLoadData.playerData.unixTime == 0)
        {
            InitUnixTimeData();
        }

        // Set before the coroutine starts, because its loop runs only while this is true.
        isOnline = true;
        StartCoroutine(UpdateServerTimeToPlayerData());  
    }

    private void OnApplicationPause(bool pause)
    {
        if(!pause && saveLoadData.playerData.unixTime != 0)
        {
            ProcessPopupNotification();
        }
    }

    private void InitUnixTimeData()
    {
        // On failure an error popup is shown and unixTime stays 0 until a later refresh or start
        // stores it.
        RestClient.Get(path).Then(response => {
            JsonData time = JsonMapper.ToObject(response.Text);
            int unixTime = int.Parse(time["unixtime"].ToString());

            // Stored in minutes: 600 seconds becomes 10.
            unixTime = Mathf.RoundToInt(ConvertSecondsToMinutes(unixTime));

            saveLoadData.playerData.unixTime = unixTime;
            saveLoadData.SaveData();
        }).Catch(err => {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("There was a problem connecting to the server");
        });
    }

        //Called  when player past the game to calculate the coin that received earlier.
    private void ProcessPopupNotification()
    {
        // The loading canvas covers the request and is hidden on both success and failure.
        connectionLoadingCanvas.SetActive(true);

        RestClient.Get(path).Then(response => {
            connectionLoadingCanvas.SetActive(false);

            PlayerData playerData = saveLoadData.playerData;
            JsonData jsonData = JsonMapper.ToObject(response.Text);

            int unixTime = int.Parse(jsonData["unixtime"].ToString());

            unixTime = Mathf.RoundToInt(ConvertSecondsToMinutes(unixTime));

            // Both values are whole minutes, so timePast is the number of minutes away; gaps of 2
            // or less change nothing and leave the stored time as it was.
            int timePast = unixTime - saveLoadData.playerData.unixTime;

            if(timePast > 2)
            {
                int income = 0;
                // Example with an average income of 20: 100 minutes away gives 20 × 100 × 0.05 =
                // 100, while 300 minutes is capped at 160 and gives 160.
                if(timePast >= maxTimeDifference)
                {
                    income = Mathf.RoundToInt(miniHospitalStatsControlHandler.GetHospitalAverageIncome() * maxTimeDifference * multiplierTimeDifference);
                }
                else
                {
                    income = Mathf.RoundToInt(miniHospitalStatsControlHandler.GetHospitalAverageIncome() * timePast * multiplierTimeDifference);
                }
                // Rest-room recovery happens for any gap over 2 minutes, but working-floor loss
                // and the notification follow only when the computed income is positive.
                AddStaffStaminaInBreakRoom(timePast);
                if(income <= 0)
                {
                }
                else
                {
                    MinusStaffStaminaInWorkingRoom(timePast);
                    TouchInputController.isInMenu = true;
                    soundManager.PlaySelectMenuSFX();
                    focusNotificationCanvas.SetActive(true);
                    // Child 4 of the canvas must hold the TextMeshProUGUI message; isInMenu stays
                    // set until CloseFocusNotification clears it.
                    focusNotificationCanvas.transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = "While you were away your hospital earned <color=#EDAB50FF>$" + FormatNumber(income) + "</color>";
                    currencyManager.AddMoney(income);
                }
                // Minibook posts need a gap of more than 5 minutes.
                if(timePast > 5)
                {
                    miniBookControlHandler.ProcessMinibookPostGeneration();
                }

                //Update new player time.
                playerData.unixTime = unixTime;
                saveLoadData.SaveData();
            }
        }).Catch(err => {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Error connecting to server");
            connectionLoadingCanvas.SetActive(false);
        });
    }

    private IEnumerator UpdateServerTimeToPlayerData()
    {
        // The request is sent without waiting for its reply, so after a failure clears isOnline
        // the loop ends at its next check.
        while(isOnline)
        {
            yield return new WaitForSeconds(timeIntervalTimeUpdate);

            RestClient.Get(path).Then(response => {
                JsonData time = JsonMapper.ToObject(response.Text);
                int unixTime = int.Parse(time["unixtime"].ToString());

                unixTime = Mathf.RoundToInt(ConvertSecondsToMinutes(unixTime));

                saveLoadData.playerData.unixTime = unixTime;
                saveLoadData.SaveData();
            }).Catch(err => {
                isOnline = false;
            });
        }    
    }

    /// <summary>
    /// Undoes what the offline-income popup set up: hides the canvas and takes input out of menu
    /// mode.
    /// </summary>
    public void CloseFocusNotification()
    {
        soundManager.PlayCancelMenuSFX();
        focusNotificationCanvas.SetActive(false);
        TouchInputController.isInMenu = false;
    }

    private void AddStaffStaminaInBreakRoom(int staminaToAdd)
    {
        // =======================================
        //Search employee 1 by 1, and add the stamina for whose on brakify system. and add stamina by (x) amount.
        // =======================================
        List<Staff> staff = staffSaveLoadData.staffData.staff;
        for(int i = 0; i < staff.Count; i++)
        {
            if(staff[i].roomName == "Break Room" || staff[i].roomName == "Ultimate Break Room" || staff[i].roomName == "Doctors Lounge" || staff[i].roomName == "Nurse Station")
            {
                if(staff[i].staffName != "Venus")
                {
                    staff[i].stamina += staminaToAdd;

                    // Only overshoot triggers removal: adding 30 to 90 of a 100 maximum clamps to
                    // 100 and removes the staff object, while landing exactly on 100 leaves it in
                    // place.
                    if(staff[i].stamina > staff[i].staffStats.maxStamina)
                    {
                        staff[i].stamina = staff[i].staffStats.maxStamina;
                        RemoveStaffGOFromGame(staff[i].floorNumber, staff[i].staffID);
                    }
                }
            }
        }
        saveLoadData.SaveData();
        staffSaveLoadData.SaveEmployeeData();
        floorDataHandler.UpdateRoomAndFurnitureSpriteLighting();
    }
    private void MinusStaffStaminaInWorkingRoom(int staminaToMinus)
    {
        // =======================================
        //Search floor 1 by 1, and reduce the stamina of the staff on every floor that is not a utility room.
        // =======================================
        List<Floor> floors = saveLoadData.playerData.floors;

        for(int j = 0; j < floors.Count; j++)
        {
            // Floor index j is passed as the floor number and matched against Staff.floorNumber in
            // MinusStaffStaminaFromFloor.
            if(floors[j].room.roomType != RoomType.UtilityRoom)
            {
                MinusStaffStaminaFromFloor(j, staminaToMinus);
            }
        }
        
        staffSaveLoadData.SaveEmployeeData();
        saveLoadData.SaveData();
        floorDataHandler.UpdateRoomAndFurnitureSpriteLighting();
        topMenuControlHandler.EnableOrDisableReceptionWarningButton();
    }

    private void MinusStaffStaminaFromFloor(int newFloorNumber, int staminaToMinus)
    {
        List<Staff> staff = staffSaveLoadData.staffData.staff;
        for(int i = 0; i < staff.Count; i++)
        {
            if(staff[i].floorNumber == newFloorNumber && staff[i].staffName != "Venus")
            {
                // Over 160 minutes the loss is a flat 80; otherwise it is half the minutes,
                // rounded down by integer division, so 75 minutes costs 37.
                if(staminaToMinus > maxTimeDifference)
                {
                    staff[i].stamina -= 80;
                }
                else
                {
                    staff[i].stamina -= Mathf.RoundToInt(staminaToMinus / 2);
                }

                // Staff driven to zero or below are set to 0 and removed from the floor's scene.
                if(staff[i].stamina <= 0)
                {
                    staff[i].stamina = 0;
                    RemoveStaffGOFromGame(newFloorNumber, staff[i].staffID);
                }
            }
        }
    }

    private void RemoveStaffGOFromGame(int newFloorNumber, int newStaffID)
    {
        // The floor's room object must carry a StaffSpawnerHandler on child 2. The staff's index
        // in the player file is looked up before the spawner removes the employee and updates the
        // player and staff data with it, and the room's staff icon is refreshed last.
        StaffSpawnerHandler staffSpawnerHandler = floorDataHandler.rooms[newFloorNumber].transform.GetChild(2).GetComponent<StaffSpawnerHandler>();
        int indexStaff = staffDataHandler.FindStaffIndexInPlayerFile(newFloorNumber, newStaffID);
        staffSpawnerHandler.RemoveEmployeeOnFloor(newStaffID);
        staffSpawnerHandler.ProcessPlayerDataAndStaffData(newStaffID, indexStaff, newFloorNumber, false);
        floorDataHandler.rooms[newFloorNumber].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
    }

    private float ConvertSecondsToMinutes(int seconds)
    {
        // Integer division drops partial minutes, so 119 seconds gives 1.
        return seconds/60;
    }

    private string FormatNumber(int num)
    {
        // Values from 100000 up are divided by 1000 and suffixed K through recursion: 250000 gives
        // 250K and 1234567 gives 1,234K, while smaller values only get digit grouping, so 99999
        // gives 99,999.
        if (num >= 100000)
        {
           return FormatNumber(num/1000) + "K";
        }

        return num.ToString("#,0");
    }
}
