/*
 * Runs a repeating countdown on a teaching-style room. Each time it expires, it lowers the
 * remaining case count of every Mini Hospital staff member on this floor. Staff whose count
 * reaches zero go back to the floor's staff spawner and gain a newly generated passive, and the
 * staff UI and icons are refreshed. Staff data is saved once after each pass.
 */
using UnityEngine;
using static StaffSaveLoadData;

public class TeachingRoomDataHandler : MonoBehaviour
{
    //This is a special script that belongs to teaching room where after every 30 seconds the remaining student cases will - 1, and once it reaches to 0 the staff is removed from this floor and gains a passive
    public float staffCaseTimerCounterCache = 30f; //Default value of the counter 30 seconds
    private SaveLoadData saveLoadData;
    private StaffSaveLoadData staffSaveLoadData;
    private StaffDisplayControlHandler staffDisplayControlHandler;

    private StaffDataHandler staffDataHandler;

    private float staffCaseTimerCounter;
    private int thisGOfloorNumber;
    private StaffPassiveController staffPassiveController;

    private void Start()
    {
        saveLoadData = GetComponentInParent<FloorDataHandler>().saveLoadData;
        staffSaveLoadData = GetComponentInParent<FloorDataHandler>().staffSaveLoadData;
        staffDisplayControlHandler = GetComponentInParent<FloorDataHandler>().staffDisplayControlHandler;
        staffDataHandler = GetComponentInParent<MasterPatientSpawnerHandler>().staffDataHandler;
        staffPassiveController = GetComponentInParent<FloorDataHandler>().staffPassiveController;
        staffCaseTimerCounter = staffCaseTimerCounterCache;
        // The object name is the floor number used to match staff.
        this.thisGOfloorNumber = int.Parse(this.gameObject.name);
    }

    private void Update()
    {
        staffCaseTimerCounter -= Time.deltaTime;

        if (staffCaseTimerCounter <= 0f)
        {
            MinusCase();
            // The countdown restarts from the full interval, so with the default of 30 a pass
            // happens about every 30 seconds.
            staffCaseTimerCounter = staffCaseTimerCounterCache;
        }
    }

    private void MinusCase()
    {

        var _staffDataList = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < _staffDataList.Count; i++)
        {
            if (_staffDataList[i].floorNumber == this.thisGOfloorNumber && _staffDataList[i].hospitalType == HospitalType.MiniHospital)
            {
                if (_staffDataList[i].caseAmount > 0)
                {
                    _staffDataList[i].caseAmount--;
                    if (FloorDataHandler.currentFloorSelected == thisGOfloorNumber && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
                    {
                        staffDisplayControlHandler.UpdateRoomStatusStaffUI(true);
                    }
                }
                // This check is separate from the decrement, so a count of 1 drops to 0 and is
                // handled in the same pass. A count already at 0 is handled again on every pass.
                if (_staffDataList[i].caseAmount == 0)
                {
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
                    // CheckForUnequipPassive runs after the new passive is added to this staff's
                    // list.
                    _staffDataList[i].staffPassives.Add(staffPassiveController.GenerateStaffPassive());
                    staffPassiveController.CheckForUnequipPassive();
                }
            }
        }


        // One save covers every change made in this pass.
        staffSaveLoadData.SaveEmployeeData();
    }

    public void ResetRoomCaseTimerCounter()
    {
        staffCaseTimerCounter = staffCaseTimerCounterCache;
    }
}
