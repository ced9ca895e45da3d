/*
 * Drives patient arrivals. A countdown in Update spawns a patient only while the reception floor
 * and at least one medical facility floor have staff, then restarts from a random interval scaled
 * by the reception perk. Each patient gets a fresh nonzero ID and joins the patient store. It is
 * routed to a random staffed medical floor, rolled for VIP status from summed fame, written into
 * the first free reception slot and shown through the reception spawner. Fame is summed from staff
 * on the reception, destination and adjacent meeting-room floors, room and hospital fame, the
 * maintenance staff member and the marketing booster, and the same sums back the public read-only
 * fame and VIP chance queries. Every other method relies on the save objects fetched in Start.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>Page to handle Patient spawning and handle Staff boosting</para>
/// 
/// <para>Public Functions</para>
/// <see cref="CheckStaffAvailabilityAtPatientRoom">CheckStaffAvailabilityAtPatientRoom</see>
/// <see cref="CalculateEnhancementRoomFame">CalculateEnhancementRoomFame</see>
/// <see cref="CalculateTotalVIPSpawnPercentage">CalculateTotalVIPSpawnPercentage</see>
/// </summary>


public class MasterPatientSpawnerHandler : MonoBehaviour
{


    #region Attributes
    // Save load data file
    private SaveLoadData saveLoadData;
    private StaffSaveLoadData staffSaveLoadData;
    private PatientSaveLoadData patientSaveLoadData;

    // Timer
    float timer;


    [SerializeField] private PatientSpawnerHandler patientSpawnerOnReception;
    [SerializeField] private MilestoneDataHandler milestoneDataHandler;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private CurrencyManager moneyManager;
    [SerializeField] private Variables variables;

    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private DoctorTaskControlHandler doctorTaskControlHandler;
    [SerializeField] private PerksControlHandler perksControlHandler;

    public StaffDataHandler staffDataHandler;


    // Conditions

    bool isStaffAvailableAtPatientRoom = false;
    /// <summary>
    /// Set from reception staff slots 0 and 1; together with isStaffAvailableAtPatientRoom it gates
    /// spawning in Update.
    /// </summary>
    bool isStaffAvailable_floor_0 = false;

    #endregion


    #region Start and Update

    private void Start()
    {
        // All three save objects come from the FloorDataHandler on this same GameObject, so that
        // component must be attached here.
        saveLoadData = GetComponent<FloorDataHandler>().saveLoadData;
        staffSaveLoadData = GetComponent<FloorDataHandler>().staffSaveLoadData;
        patientSaveLoadData = GetComponent<FloorDataHandler>().patientSaveLoadData;
        // The first arrival waits the full maximum interval scaled by the reception perk factor;
        // e.g. max 10 and factor 0.8 gives 8 seconds.
        timer = variables.patientEnterHospitalTimeMax * perksControlHandler.GetReceptionI();
        CheckStaffAvailabilityAtPatientRoom();
    }

    private void Update()
    {
        
        // The timer keeps falling below zero while either flag is false, so a patient spawns on
        // the first frame after staff become available.
        timer -= Time.deltaTime;

        if (timer <= 0 && isStaffAvailable_floor_0 && isStaffAvailableAtPatientRoom)
        {
            GeneratePatient();
            // Later arrivals use a random interval between min and max, then get the same perk
            // factor applied.
            timer = Random.Range(variables.patientEnterHospitalTimeMin, variables.patientEnterHospitalTimeMax);
            timer = timer * perksControlHandler.GetReceptionI(); 
        }

    }

    #endregion

    #region Check any staff (public functions)

    public void CheckStaffAvailabilityAtPatientRoom()
    {
        // Reception is always floor index 0; a staff ID of 0 marks an empty slot, and only the
        // first two slots are checked.
        int[] staffID = saveLoadData.playerData.floors[0].room.staffID;

        if(staffID[0] != 0 || staffID[1] != 0)
        {
            isStaffAvailable_floor_0 = true;
        }
        else
        {
            isStaffAvailable_floor_0 = false;
        }
        
        List<Floor> _floors = GetComponent<FloorDataHandler>().saveLoadData.playerData.floors;

        // Starts at 1 to skip reception. The flag turns true at the first medical facility with
        // either slot filled, and the search stops there. An unstaffed medical facility sets it
        // false and the search goes on. Other room types leave it untouched.
        for (int i = 1; i < _floors.Count; i++)
        {
            if(_floors[i].room.roomType == RoomType.MedicalFacility)
            {
                if(_floors[i].room.staffID[0] != 0 || _floors[i].room.staffID[1] != 0)
                {
                    isStaffAvailableAtPatientRoom = true;
                    return;
                }
                else if (_floors[i].room.staffID[0] == 0 && _floors[i].room.staffID[1] == 0)
                {
                    isStaffAvailableAtPatientRoom = false;
                }

            }
        }

    }

    #endregion


    #region Patient Generation

    void GeneratePatient()
    {
        // Slots holding 0 are free. A patient is placed only if the reception room's isOccupied is
        // true, and at most the first free slot is filled per call; with all slots full nothing is
        // spawned.
        int[] patientIDArr = saveLoadData.playerData.floors[0].room.patientID;
        bool isReceptionOccupied = saveLoadData.playerData.floors[0].room.isOccupied;

        // A doctor task is added on every call, even when no slot is free and no patient is made.
        doctorTaskControlHandler.AddDoctorTask();

        for (int i = 0; i < patientIDArr.Length; i++)
        {
            if (patientIDArr[i] == 0 && isReceptionOccupied)
            {
                // Access Scriptable Object Cache to get the random patient data
                // Generate random ID before submitting into local database
                

                GenerateRandomPatientFromCaches(i);

                // Saving after the generator returns captures every field, because the record was
                // added to the list by reference before its floor and VIP flag were set.
                patientSaveLoadData.SavePatientData();

                return;
            }
        }
    }

    /// <summary>
    /// Order matters. The destination floor is set before the VIP roll because fame is read from
    /// that floor. The slot is written and saved before the on-screen patient is spawned with
    /// isInitial false, which pays the visit money and shows bonuses.
    /// </summary>
    void GenerateRandomPatientFromCaches(int patientIndex)
    {
        PatientSO[] patientSOArr = soCacheLoader.patientSOCache;
        // Integer Random.Range excludes the upper bound, so every cached type can be picked; the
        // cache must not be empty.
        int randomIndex = Random.Range(0, patientSOArr.Length);
        
        Patient newPatient = new Patient(patientSOArr[randomIndex].patientName);


        // Generate Patient's ID
        GenerateAndSetPatientID(newPatient);

        // Add newly generated patient to local database
        patientSaveLoadData.patientData.patients.Add(newPatient);

        // Assigning Floor to patient
        newPatient.floorNumber = 0;     // The patient will be 'Assigned' by default to this floor, because it is spawned from the reception.
                                        // Hence the patient will always be 'Assigned' on the reception
        AssignFloorToGo(newPatient);

        // Determine if Patient is VIP
        DetermineIsPatientVIP(newPatient);

        
        AddPatientToPlayerSaveLoadData(patientIndex, newPatient.patientID);
        patientSpawnerOnReception.InstantiatePatientOnFloor(newPatient.patientID, newPatient.patientName, newPatient.goingToFloorNumber, newPatient.isVIP, false);

        // Floor 0 is passed so the reception staff's stamina is processed for this arrival.
        staffDataHandler.ProcessStaffStamina(0);

    }


    void AddPatientToPlayerSaveLoadData(int index, int patientID)
    {
        saveLoadData.playerData.floors[0].room.patientID[index] = patientID;
        saveLoadData.SaveData();
    }


    /// <summary>
    /// Draws from 1 to 9999 (upper bound excluded), so 0 stays reserved for an empty slot. On a
    /// clash with any stored patient it calls itself and returns, leaving the ID set by the inner
    /// call.
    /// </summary>
    void GenerateAndSetPatientID(Patient newPatient)
    {

        // 1) Generate random ID
        int randomPatientID = Random.Range(1, 10000);

        

        // 2) Check if random ID number exist against local database
        // 3) If it already exist, recurively regenerate

        List<Patient> patients = patientSaveLoadData.patientData.patients;

        for (int i = 0; i < patients.Count; i++)
        {
            if (patients[i].patientID == randomPatientID)
            {
                GenerateAndSetPatientID(newPatient);
                return;
            }
        }


        newPatient.patientID = randomPatientID;
    }


    /// <summary>
    /// Each attempt is a fresh uniform draw over all floors, retried by recursion until the floor
    /// is not Reception, is occupied, is a medical facility and has staff in slot 0 or 1. With 2
    /// qualifying floors out of 5, about 40% of draws succeed.
    /// </summary>
    void AssignFloorToGo(Patient newPatient)
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        // Go to Occupied Medical Facility
        // Pick a random floor -> go to that floor if it is a staffed medical facility
        // Reception cannot assign patient to itself, otherwise pick again

        int randomIndex = Random.Range(0, floors.Count);

        if (floors[randomIndex].room.roomName != "Reception" && floors[randomIndex].room.isOccupied
            && floors[randomIndex].room.roomType == RoomType.MedicalFacility)
        {
            if(floors[randomIndex].room.staffID[0] != 0 || floors[randomIndex].room.staffID[1] != 0)
            {
                newPatient.goingToFloorName = floors[randomIndex].room.roomName;
                newPatient.goingToFloorNumber = randomIndex;
            }
            else
            {
                AssignFloorToGo(newPatient);
            }
        }
        else
        {
            AssignFloorToGo(newPatient);
        }

    }

    void DetermineIsPatientVIP(Patient newPatient)
    {
        // 1) Generate a random number form 0-100
        // 2) Compare it against the total VIP percentage
        // 3) If true -> isVIP = true

        // 4) Take the room fame value and divide by 100
        // 5) Then see if the criteria is reached

        float roomFameValue = SearchRoomFame(newPatient.goingToFloorNumber, false);
        // Fame is scaled 100 to 1 and added to the base chance: base 5 with fame 500 gives 10.
        roomFameValue = roomFameValue / 100f;
        // Integer Random.Range yields 0 to 99 and the test below uses <, so a total of 10 passes on
        // 10 of the 100 values and a total of 0 never passes.
        float randomNumber = Random.Range(0,100);
        float totalVIPPercentage = variables.chanceToSpawnVIP + roomFameValue;

        // 6) Activate Marketing Booster from below
        // 7) Check if Booster > 0 -> Execute if conditional

        int marketingBoosterAvailable = saveLoadData.playerData.marketingBoosterCounter;

        // One booster is spent per spawned patient and saved at once, and its 30 is added here.
        // SearchRoomFame adds the booster's 3000 fame (30 after scaling) only for the preview in
        // CalculateTotalVIPSpawnPercentage, so a boosted roll gains the 30 once.
        if (marketingBoosterAvailable > 0) // 7) Check if Booster > 0 -> Execute if conditional
        {
            
            marketingBoosterAvailable--;// Apply 30% for this Floor
            saveLoadData.playerData.marketingBoosterCounter = marketingBoosterAvailable;
            saveLoadData.SaveData();
            totalVIPPercentage += 30;


            // Update Marketing Booster count on Canvas
            topMenuControlHandler.UpdateMarketingBoosterCanvasCounter();
        }
        

        if (randomNumber < totalVIPPercentage)
        {
            newPatient.isVIP = true;
        }
        
    }

    /// <summary>
    /// Sums fame for a destination floor: all staff on reception, all staff on that floor, the
    /// room's own fame, and staff on a Meeting Room directly above or below. It also adds
    /// miniHospitalFame, the staff member whose ID matches the floor's maintenance slot, and, with
    /// justSearching true, 3000 while any booster remains. With justSearching true it changes
    /// nothing, so it can back display queries.
    /// </summary>
    float SearchRoomFame(int goingToFloorNumber, bool justSearching)
    {
        float totalRoomFame = 0;
        List<Floor> floors = saveLoadData.playerData.floors;
        totalRoomFame += SearchStaffFameOn(0);
        totalRoomFame += SearchStaffFameOn(goingToFloorNumber);
        totalRoomFame += floors[goingToFloorNumber].room.roomStats.fame;


        // Check floor above/ below -> if 'Meeting Room' activate
        // 1) Add the total room fame value from meeting room here, Search Staff Fame on

        int floorAbove = goingToFloorNumber + 1;
        // Both neighbour indices are read directly, so this expects a floor above and a floor
        // below the destination.
        if (floors[floorAbove].room.roomName == "Meeting Room")
        {
            totalRoomFame += SearchStaffFameOn(floorAbove);
        }


        int floorBelow = goingToFloorNumber - 1;
        if (floors[floorBelow].room.roomName == "Meeting Room")
        {
            totalRoomFame += SearchStaffFameOn(floorBelow);
            if (!justSearching)
            {
                // Only the meeting room below has its staff stamina processed when a real patient
                // is routed; the one above only lends fame.
                staffDataHandler.ProcessStaffStamina(floorBelow);
            }
        }

        totalRoomFame += saveLoadData.playerData.miniHospitalFame;
        

        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            // Only the first staff record with the matching maintenance ID is counted.
            if (staffs[i].staffID == floors[goingToFloorNumber].room.staffID_MaintenanceRoom)
            {
                totalRoomFame += staffs[i].staffStats.fame;
                break;
            }
        }

        // 6) Apply marketing booster here (a real patient's roll adds it when it spends the booster):
        int marketingBoosterAvailable = saveLoadData.playerData.marketingBoosterCounter;

        if (marketingBoosterAvailable > 0 && justSearching) // 7) Check if Booster > 0 -> Execute if conditional
        {
            totalRoomFame += 3000;               // Apply 30% for this Floor
        }

        

        return totalRoomFame;

    }

    /// <summary>
    /// Counts every staff record whose floorNumber equals the given index; unassigned staff carry
    /// 999 and so drop out of normal floor sums.
    /// </summary>
    float SearchStaffFameOn(int floorNumber)
    {
        float totalStaffFame = 0;
        List<Staff> staffs = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffs.Count; i++)
        {
            if (staffs[i].floorNumber == floorNumber)
            {
                totalStaffFame += staffs[i].staffStats.fame;
            }
        }

        return totalStaffFame;
    }


    /// <summary>
    /// Returns only the fame a floor gains from outside, unscaled: meeting-room staff beside it,
    /// its maintenance staff member and the booster. Reception skips the neighbour check, which
    /// also avoids reading index -1.
    /// </summary>
    public float CalculateEnhancementRoomFame(int floorNumber)
    {
        float fameEnhanceValue = 0;
        List<Floor> floors = saveLoadData.playerData.floors;

        #region Search Above and Below Fame for Staff available

        if (floorNumber != 0)
        {
            int floorAbove = floorNumber + 1;
            if (floors[floorAbove].room.roomName == "Meeting Room")
            {
                fameEnhanceValue += SearchStaffFameOn(floorAbove);
            }

            int floorBelow = floorNumber - 1;
            if (floors[floorBelow].room.roomName == "Meeting Room")
            {
                fameEnhanceValue += SearchStaffFameOn(floorBelow);
            }
        }
        #endregion

        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            if (staffs[i].staffID == floors[floorNumber].room.staffID_MaintenanceRoom)
            {
                fameEnhanceValue += staffs[i].staffStats.fame;
                break;
            }
        }

        // 6) Apply marketing booster here:
        int marketingBoosterAvailable = saveLoadData.playerData.marketingBoosterCounter;

        if (marketingBoosterAvailable > 0) // 7) Check if Booster > 0 -> Execute if conditional
        {
            fameEnhanceValue += 3000;               // Apply 30% for this Floor
        }

        return fameEnhanceValue;
    }

    /// <summary>
    /// Previews the chance DetermineIsPatientVIP rolls against, without spending a booster or
    /// touching stamina; e.g. base 5 and total fame 3500 with a booster active gives 40.
    /// </summary>
    public float CalculateTotalVIPSpawnPercentage(int floorNumber)
    {
        if(floorNumber != 0)        // If user enters floor 0 (Reception), there shouldnt be any readings on this
        {
            float roomFameValue = SearchRoomFame(floorNumber,true);

            roomFameValue = roomFameValue / 100f;
            float totalVIPPercentage = variables.chanceToSpawnVIP + roomFameValue;
            return totalVIPPercentage;
        }
        return 0;
    }



    #endregion

}
