/*
 * Spawns patient objects for one floor, whose index is parsed from the parent object's name. On
 * Start it rebuilds the patients saved in that floor's slots, and MasterPatientSpawnerHandler
 * calls InstantiatePatientOnFloor for new arrivals. A new arrival (isInitial false) appears at the
 * door, pays the visit money, may get a both-staff bonus and triggers a one-second door animation.
 * Restored patients are scattered along the floor and pay nothing. Sorting orders are cycled so
 * that overlapping patients layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>Spawn Patients on each floor</para>
/// 
/// <para>Public Functions</para>
/// <seealso cref="PatientSpawnerHandler.InstantiatePatientOnFloor(int, string, int, bool, bool)">InstantiatePatientOnFloor</seealso>
/// </summary>




public class PatientSpawnerHandler : MonoBehaviour
{

    #region Attributes

    /// <summary>
    /// Next sorting order to hand out; it cycles through 4 to 9 and persists across calls.
    /// </summary>
    private int patientLayerCounter = 4;
    [SerializeField] private GameObject patientPrefab;
    [SerializeField] private GameObject hoomanSpawnPoint;
    [SerializeField] private GameObject patientHolder;

    [SerializeField] private PatientSaveLoadData patientSaveLoadData;
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private CurrencyManager moneyManager;

    

    [SerializeField] private GameObject vipTag;

    [SerializeField] private FloorDataHandler floorDataHandler;

    #endregion

    private void Start()
    {
        InstantiatePatientUponStartingGame();
    }

    #region Instantiate Patient

    void InstantiatePatientUponStartingGame()
    {
        List<Floor> floors = transform.parent.parent.GetComponentInParent<FloorDataHandler>().saveLoadData.playerData.floors;
        // The parent object's name must be a plain integer floor index, or int.Parse throws.
        int floorNumber = int.Parse(transform.parent.name);

        for (int i = 0; i < floors[floorNumber].room.patientID.Length; i++)
        {
            if(floors[floorNumber].room.patientID[i] != 0)  // 0 means there is no patient there
            {

                int patientID = floors[floorNumber].room.patientID[i];

                string patientName = GetPatientName(patientID);

                List<Patient> patients = patientSaveLoadData.patientData.patients;
                
                for (int j = 0; j < patients.Count; j++)
                {
                    if(patients[j].patientID == patientID)
                    {
                        // Restored with isInitial true, so no money or door animation; one object
                        // is made per matching record.
                        InstantiatePatientOnFloor(patientID, patientName, patients[j].goingToFloorNumber,patients[j].isVIP, true);
                    }
                }

            }
        }
    }

    string GetPatientName(int patientID)
    {
        // Go to patient database and search for the name belonging to the selected ID

        List<Patient> patients = transform.parent.parent.GetComponent<FloorDataHandler>().patientSaveLoadData.patientData.patients;

        for (int i = 0; i < patients.Count; i++)
        {
            if(patientID == patients[i].patientID)
            {
                return patients[i].patientName;
            }
        }

        // Returned when no stored record has the ID.
        return "NoName";

    }




    public void InstantiatePatientOnFloor(int newPatientID, string patientName, int newGoingToFloorNumber, bool newIsVIP, bool isInitial)
    {
        Vector2 spawnPoint = hoomanSpawnPoint.transform.position;
        // Restored patients get a random x offset of -0.64 to 2.36 so they are spread along the
        // floor rather than stacked.
        if (isInitial)
        {
            // Generate a Random Offset between -0.64~2.36
            float spawnPosX = UnityEngine.Random.Range(-0.64f, 2.36f);
            spawnPoint = new Vector2(hoomanSpawnPoint.transform.position.x + spawnPosX, hoomanSpawnPoint.transform.position.y);
        }
        else if (!isInitial)
        {
            // Spawn exactly at the spawn point
            spawnPoint = hoomanSpawnPoint.transform.position;
        }


        GameObject instantiatedPatient = Instantiate(patientPrefab, spawnPoint, Quaternion.identity);
        instantiatedPatient.GetComponent<PatientDataHolder>().LoadScriptableObjectIntoPatient(instantiatedPatient, patientName);
        instantiatedPatient.GetComponent<PatientDataHolder>().goingToFloorNumber = newGoingToFloorNumber;
        instantiatedPatient.GetComponent<PatientDataHolder>().patientID = newPatientID;
        instantiatedPatient.GetComponent<PatientDataHolder>().isVIP = newIsVIP;


        if (newIsVIP)
        {
            // The VIP tag sits 0.5 units above the patient, ten sorting orders higher, and is
            // parented so it moves with the patient.
            Vector2 holderPoint = new Vector2(instantiatedPatient.transform.position.x, instantiatedPatient.transform.position.y + 0.5f);
            GameObject vipTagInstantiated = Instantiate(vipTag, holderPoint, Quaternion.identity);
            vipTagInstantiated.GetComponent<SpriteRenderer>().sortingOrder = instantiatedPatient.GetComponent<SpriteRenderer>().sortingOrder + 10;
            vipTagInstantiated.name = "VIPTag";
            vipTagInstantiated.transform.parent = instantiatedPatient.transform;

        }


        instantiatedPatient.transform.parent = patientHolder.transform;
        instantiatedPatient.name = newPatientID.ToString();

        try
        {
            // Reassigns sorting orders to every child of the parent's fourth child from the shared
            // counter. E.g. counter 8 with three children gives 8, 9, 4 and leaves the counter at
            // 5. Any exception here, such as a missing child or SpriteRenderer, is swallowed.
            var floorPatientHolder = transform.parent.GetChild(3).transform;

            for (int i = 0; i < floorPatientHolder.childCount; i++)
            {
                
                floorPatientHolder.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sortingOrder = patientLayerCounter;
                patientLayerCounter++;

                if(patientLayerCounter == 10)
                {
                    patientLayerCounter = 4;
                }
            }
        }
        catch
        {

        }




        if (!isInitial)
        {

            // Only new arrivals are paid. The currency manager returns the amount for floor 0 and
            // the VIP flag, and that amount is shown on the money icon.
            PatientDataHolder patientDataHolder = instantiatedPatient.GetComponent<PatientDataHolder>();

            // Update Money
            // Go to currency manager to access the function
            int moneyReceived = moneyManager.AddMoneyAfterVisitng(0,patientDataHolder.isVIP);


            // Check if Staff are present (floor 0 counting from reception)
            int[] staffID = saveLoadData.playerData.floors[0].room.staffID;

            
            // The bonus needs both reception slots filled, stricter than the either-slot check
            // that allows spawning.
            if (staffID[0] != 0 && staffID[1] != 0)
            {
                patientDataHolder.isBothStaffWorking = true;
            }
            

            // Create Bonus (anchor this to the instantiated patient)
            patientDataHolder.SpawnBonusIcon(moneyReceived);

            // Play Door Opening Anim
            StartCoroutine(StartOpeningDoorAnim());
        }
    }


    /// <summary>
    /// Shows the reception door object (child 4 of child 5 of room 0) for one second, then hides
    /// it.
    /// </summary>
    IEnumerator StartOpeningDoorAnim()
    {
        floorDataHandler.rooms[0].transform.GetChild(5).transform.GetChild(4).gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        floorDataHandler.rooms[0].transform.GetChild(5).transform.GetChild(4).gameObject.SetActive(false);

    }

    #endregion

}
