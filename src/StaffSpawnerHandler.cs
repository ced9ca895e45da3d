/*
 * Spawns, removes and reassigns staff for one floor's room. Start reads the floor index from the
 * parent's name, fetches that room's saved staff slots and spawns an employee for every filled
 * slot. Spawned objects are named by staff ID, so RemoveEmployeeOnFloor can find and destroy them
 * later. ProcessPlayerDataAndStaffData unassigns a staff member, empties their old room slot in
 * either floor or ward data, saves, and then refreshes lighting and patient spawning. Components
 * are reached through the grandparent transform, so this object must sit two levels under a
 * FloorDataHandler or WardDataHandler.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaffSpawnerHandler : MonoBehaviour
{
    [SerializeField]
    GameObject employeePrefab;
    [SerializeField]
    GameObject hoomanSpawnPoint;
    [SerializeField]
    GameObject staffHolder;

    [SerializeField]
    GameObject plusStaminaIcon;

    /// <summary>
    /// Found by type in Start and used for the job-type, hospital-type and floor lookups.
    /// </summary>
    StaffSaveLoadData staffSaveLoadData;
    /// <summary>
    /// Set only in Start when a FloorDataHandler is present; InstantiateStaffOnFloor reads its room
    /// name.
    /// </summary>
    Room roomData;

    private void Start()
    {
        staffSaveLoadData = FindObjectOfType<StaffSaveLoadData>();

        if(transform.parent.parent.GetComponent<FloorDataHandler>() != null)
        {
            // The parent name must be an integer floor index, for example "3" selects floors[3];
            // int.Parse throws otherwise.
            int floorNumber = int.Parse(transform.parent.name);
            roomData = transform.parent.parent.GetComponent<FloorDataHandler>().saveLoadData.playerData.floors[floorNumber].room;
            InstantiateStaffUponStartingGame();
        }
    }

    void InstantiateStaffUponStartingGame()
    {
        for(int i=0; i<roomData.staffID.Length; i++)
        {
            // A zero ID marks an empty slot, so slots {0, 12, 0, 7} spawn staff 12 and 7.
            if (roomData.staffID[i] != 0)
            {
                int staffID = roomData.staffID[i];
                InstantiateStaffOnFloor(staffID);
            }
        }
    }

    public void InstantiateStaffOnFloor(int staffID)
    {
        // This list comes from the FloorDataHandler's save component rather than from the one
        // cached in Start.
        List<Staff> allStaff = transform.parent.parent.GetComponentInParent<FloorDataHandler>().staffSaveLoadData.staffData.staff;
        // The loop does not stop at a match, so every entry with this ID spawns an employee.
        for (int i = 0; i < allStaff.Count; i++)
        {
            if (allStaff[i].staffID == staffID)
            {
                // Float Random.Range includes both ends, so the employee lands between 0.64 left
                // and 2.36 right of the spawn point, at the same height.
                float distance = Random.Range(-0.64f, 2.36f);
                Vector2 spawnPoint = new Vector2(hoomanSpawnPoint.transform.position.x + distance, hoomanSpawnPoint.transform.position.y);

                GameObject newEmployee = Instantiate(employeePrefab, spawnPoint, Quaternion.identity);
                newEmployee.GetComponent<StaffDataHolder>().staffHospitalType = HospitalType.MiniHospital;
                // Loads the staff asset and adds movement before the holder's Start runs and
                // copies the asset data.
                newEmployee.GetComponent<StaffDataHolder>().LoadScriptableObjectIntoStaff(newEmployee, allStaff[i].staffName, StaffJobType(staffID));
                // Setting the parent this way keeps the world position chosen above.
                newEmployee.transform.parent = staffHolder.transform;

                string roomName = roomData.roomName;

                // Staff placed in any of these four rest rooms get a stamina icon half a unit
                // above them.
                if(roomName == "Break Room" || roomName == "Ultimate Break Room"
                    || roomName == "Doctors Lounge" || roomName == "Nurse Station")
                {
                    GameObject plusIcon = Instantiate(plusStaminaIcon);
                    plusIcon.transform.parent = newEmployee.transform;
                    plusIcon.transform.position = new Vector2(newEmployee.transform.position.x, newEmployee.transform.position.y + 0.5f);
                }

                // RemoveEmployeeOnFloor searches for this ID name.
                newEmployee.name = allStaff[i].staffID.ToString();

                // Sorting order follows child index, so later children draw on top; every child
                // needs a SpriteRenderer.
                for (int j=0; j < staffHolder.transform.childCount; j++)
                {
                    staffHolder.transform.GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = j;
                }
            }
        }
    }

    /// <summary>
    /// Returns the saved job type for the ID, or None when no staff member has it.
    /// </summary>
    SoCacheloader StaffJobType(int newEmployeeID)
    {
        List<Staff> allStaff = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < allStaff.Count; i++)
        {
            if (allStaff[i].staffID == newEmployeeID)
            {
                return allStaff[i].jobType;
            }
        }
        return SoCacheloader.None;
    }

    public void RemoveEmployeeOnFloor(int employeeID)
    {
        // Unknown IDs yield floor 0 but hospital type None, so neither branch below destroys
        // anything.
        int floorNumberEmployeeIn = SearchFloorNumberEmployeeActiveIn(employeeID);
        HospitalType staffHospital = CheckStaffHospitalType(employeeID);
        // 999 is the unassigned floor value written by ProcessPlayerDataAndStaffData.
        if (floorNumberEmployeeIn != 999)
        {
            if (staffHospital == HospitalType.MiniHospital)
            {
                GameObject floorActiveIn = transform.parent.parent.GetComponent<FloorDataHandler>().rooms[floorNumberEmployeeIn];
                try
                {
                    // Employees sit under the room's first child and are looked up by their ID
                    // name; if none matches, Find returns null and the resulting exception is
                    // swallowed.
                    Destroy(floorActiveIn.transform.GetChild(0).Find(employeeID.ToString()).gameObject);
                }
                catch
                {
                    //This employee doesn't exit on this level any more
                }
            }
            else if (staffHospital == HospitalType.PatientsWard)
            {
                GameObject wardActiveIn = transform.parent.parent.GetComponent<WardDataHandler>().rooms[floorNumberEmployeeIn];
                try
                {
                    Destroy(wardActiveIn.transform.GetChild(0).Find(employeeID.ToString()).gameObject);
                }
                catch
                {
                    //This employee doesn't exit on this level any more
                }
            }
        }
    }

    /// <summary>
    /// Linear search by ID; returns None when the ID is absent.
    /// </summary>
    HospitalType CheckStaffHospitalType(int employeeID)
    {
        List<Staff> allStaff = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < allStaff.Count; i++)
        {
            if(employeeID == allStaff[i].staffID)
            {
                return allStaff[i].hospitalType;
            }
        }

        return HospitalType.None;
    }

    /// <summary>
    /// Unassigns staffID and empties slot newStaffIndex on floorNumber. When isFloorSelected is
    /// true, the currently selected hospital view decides whether floor or ward data is changed;
    /// otherwise the staff member's previous hospital type decides.
    /// </summary>
    public void ProcessPlayerDataAndStaffData(int staffID, int newStaffIndex, int floorNumber, bool isFloorSelected)
    {
        //Reset Staff Data
        List<Staff> allStaff = staffSaveLoadData.staffData.staff;
        HospitalType staffHospitalType = HospitalType.None;

        for (int i = 0; i < allStaff.Count; i++)
        {
            if (allStaff[i].staffID == staffID)
            {
                // Captured before the reset below clears it, because the branches further down
                // need the old type.
                staffHospitalType = allStaff[i].hospitalType;

                allStaff[i].roomName = string.Empty;
                allStaff[i].floorNumber = 999;
                allStaff[i].hospitalType = HospitalType.None;
                allStaff[i].floorMaintained.Clear();
                break;
            }
        }
        // Saves even when no staff member matched the ID.
        staffSaveLoadData.SaveEmployeeData();

        //Floors With Room
        if (isFloorSelected)
        {
            if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
            {
                ProcessFloorPlayerData(newStaffIndex, floorNumber);
            }
            else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
            {
                ProcessWardData(newStaffIndex, floorNumber);
            }
        }
        else if (!isFloorSelected)
        {
            // If the ID was not found the type is None, so no slot is cleared and no refresh
            // happens.
            if (staffHospitalType == HospitalType.MiniHospital)
            {
                ProcessFloorPlayerData(newStaffIndex, floorNumber);
            }
            else if (staffHospitalType == HospitalType.PatientsWard)
            {
                ProcessWardData(newStaffIndex, floorNumber);
            }
        }

        //Check Staff Availability At Patient Room
        ProcessCurrentFloorLightingAndPatientSpawner(floorNumber, isFloorSelected, staffHospitalType);
    }

    void ProcessWardData(int newStaffIndex, int floorNumber)
    {
        WardSaveLoadData wardSaveLoadData = transform.parent.parent.GetComponentInParent<WardDataHandler>().wardSaveLoadData;
        // Zero is the empty-slot value the spawner skips.
        wardSaveLoadData.wardData.wards[floorNumber].staffID[newStaffIndex] = 0;
        wardSaveLoadData.SaveWardData();

        transform.parent.parent.GetComponent<WardDataHandler>().ProcessAmbientSound();
    }

    void ProcessFloorPlayerData(int newStaffIndex, int floorNumber)
    {
        SaveLoadData saveLoadData = transform.parent.parent.GetComponentInParent<FloorDataHandler>().saveLoadData;
        saveLoadData.playerData.floors[floorNumber].room.staffID[newStaffIndex] = 0;
        saveLoadData.SaveData();

        transform.parent.parent.GetComponentInParent<FloorDataHandler>().ProcessAmbientSound();
    }

    /// <summary>
    /// Uses the same branch choice as ProcessPlayerDataAndStaffData; floor rooms also recheck
    /// patient spawning, while ward rooms only recheck lighting.
    /// </summary>
    void ProcessCurrentFloorLightingAndPatientSpawner(int newFloorNumber, bool isFloorSelected, HospitalType newHospitalType)
    {
        //Floors With Room
        if (isFloorSelected)
        {
            if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
            {
                transform.parent.parent.GetComponentInParent<FloorDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
                transform.parent.parent.GetComponentInParent<MasterPatientSpawnerHandler>().CheckStaffAvailabilityAtPatientRoom();
            }
            else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
            {
                transform.parent.parent.GetComponent<WardDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
            }
        }
        else if (!isFloorSelected)
        {
            if (newHospitalType == HospitalType.MiniHospital)
            {
                transform.parent.parent.GetComponentInParent<FloorDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
                transform.parent.parent.GetComponentInParent<MasterPatientSpawnerHandler>().CheckStaffAvailabilityAtPatientRoom();
            }
            else if (newHospitalType == HospitalType.PatientsWard)
            {
                transform.parent.parent.GetComponent<WardDataHandler>().CheckRoomOccupancyForLightingSwitches(newFloorNumber);
            }
        }
    }

    int SearchFloorNumberEmployeeActiveIn(int employeeID)
    {
        List<Staff> allStaff = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < allStaff.Count; i++)
        {
            if(employeeID == allStaff[i].staffID)
            {
                return allStaff[i].floorNumber;
            }
        }
        // Not-found returns 0, which is a valid floor index, not the 999 unassigned value.
        return 0;
    }
}
