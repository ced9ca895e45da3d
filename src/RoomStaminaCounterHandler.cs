/*
 * Refills stamina for staff resting on this room's floor, on an interval taken from the saved room
 * stats. Update counts the interval down. When it expires, each Mini Hospital staff member on this
 * floor gains one point of stamina. Staff one point below or at their maximum are topped up and
 * handed back to the floor's staff spawner. RoomDataHandler changes the interval through
 * staffStaminaCounterCache when the room's stats change.
 */
using UnityEngine;
using static StaffSaveLoadData;

public class RoomStaminaCounterHandler : MonoBehaviour
{
    private StaffDisplayControlHandler staffDisplayControlHandler;
    private SaveLoadData saveLoadData;
    private StaffSaveLoadData staffSaveLoadData;
    private StaffDataHandler staffDataHandler;

    private int thisGOfloorNumber;
    private float staffStaminaCounter;
    /// <summary>
    /// Seconds between refills; the countdown restarts from this value after each refill or reset.
    /// </summary>
    public float staffStaminaCounterCache;

    private void Start()
    {
        saveLoadData = GetComponentInParent<FloorDataHandler>().saveLoadData;
        staffSaveLoadData = GetComponentInParent<FloorDataHandler>().staffSaveLoadData;
        staffDisplayControlHandler = GetComponentInParent<FloorDataHandler>().staffDisplayControlHandler;
        staffDataHandler = GetComponentInParent<MasterPatientSpawnerHandler>().staffDataHandler;
        // The object name is the floor number used to match staff and to read the saved room.
        this.thisGOfloorNumber = int.Parse(this.gameObject.name);
        staffStaminaCounterCache = saveLoadData.playerData.floors[this.thisGOfloorNumber].room.roomStats.plusStaminaCounter;
        staffStaminaCounter = staffStaminaCounterCache;
    }

    private void Update()
    {
        staffStaminaCounter -= Time.deltaTime;

        if (staffStaminaCounter <= 0f)
        {
            AddStaffStaminaInARestingRoom();
            // Restarting from the full interval drops any overshoot: with a 5-second interval, a
            // tick that lands at -0.02 still waits a full 5 seconds more.
            staffStaminaCounter = staffStaminaCounterCache;
        }
    }

    public void AddStaffStaminaInARestingRoom()
    {
        var _staffDataList = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < _staffDataList.Count; i++)
        {
            if (_staffDataList[i].floorNumber == this.thisGOfloorNumber && _staffDataList[i].hospitalType == HospitalType.MiniHospital)
            {
                // Example with maxStamina 10: stamina 7 or 8 gains one point and is saved at once,
                // while stamina 9 or 10 goes to the branch below.
                if (_staffDataList[i].stamina < (_staffDataList[i].staffStats.maxStamina - 1))
                {
                    _staffDataList[i].stamina++;
                    staffSaveLoadData.SaveEmployeeData();

                    ActivateEnergeticEmote(_staffDataList[i]);

                    if (FloorDataHandler.currentFloorSelected == thisGOfloorNumber && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
                    {
                        staffDisplayControlHandler.UpdateRoomStatusStaffUI(true);
                    }
                }
                else if (_staffDataList[i].stamina == (_staffDataList[i].staffStats.maxStamina - 1) || _staffDataList[i].stamina == _staffDataList[i].staffStats.maxStamina)
                {
                    if (_staffDataList[i].hospitalType == HospitalType.MiniHospital)
                    {
                        // Stamina 9 is raised to 10 and stamina 10 stays; either way the staff is
                        // removed and reprocessed by the spawner.
                        if (_staffDataList[i].stamina != _staffDataList[i].staffStats.maxStamina)
                        {
                            _staffDataList[i].stamina++; ;
                        }
                        var staffSpawner = this.transform.GetChild(2).GetComponent<StaffSpawnerHandler>();
                        // The index is looked up before the staff is removed from the floor.
                        int staffIndex = staffDataHandler.FindStaffIndexInPlayerFile(thisGOfloorNumber, _staffDataList[i].staffID);
                        staffSpawner.RemoveEmployeeOnFloor(_staffDataList[i].staffID);
                        staffSpawner.ProcessPlayerDataAndStaffData(_staffDataList[i].staffID, staffIndex, thisGOfloorNumber, false);

                        if (FloorDataHandler.currentFloorSelected == thisGOfloorNumber && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
                        {
                            staffDisplayControlHandler.UpdateRoomStatusStaffUI(true);
                        }
                        GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
                    }
                }
            }
        }
    }

    private void ActivateEnergeticEmote(Staff staffData)
    {
        // The energetic emote shows only when 1 to 3 points remain, e.g. maxStamina 10 and stamina
        // 8 leaves 2.
        int maxVariance = staffData.staffStats.maxStamina - staffData.stamina;

        if (maxVariance <= 3 && maxVariance != 0)
        {
            Transform staffGOHolder = transform.GetChild(0); // Staff GOHolder is attached to ROOM
            for (int indx = 0; indx < staffGOHolder.childCount; indx++)
            {
                Transform staffGO = staffGOHolder.transform.GetChild(indx);
                // Staff objects under child 0 are named after their staff ID.
                if (staffGO.name == staffData.staffID.ToString())
                {
                    Sprite emoteSprite = GetComponentInParent<FloorDataHandler>().energeticEM;
                    staffGOHolder.transform.GetChild(indx).GetComponent<StaffMovementController>().ActivateEmote(emoteSprite);
                }
            }
        }
    }

    public void ResetRoomStaminaCounter()
    {
        staffStaminaCounter = staffStaminaCounterCache;
    }
}
