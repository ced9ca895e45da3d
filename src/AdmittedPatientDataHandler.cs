using System.Collections.Generic;
using UnityEngine;

// In-patients: they arrive while the hospital has a ward, wait in the patient selection list and
// are put on a ward floor from there.
public class AdmittedPatientDataHandler : MonoBehaviour
{
    // Set while the patient selection canvas is open: its slots index the patient list
    public static bool inPatientSelectionMenu;

    [SerializeField] private AdmittedPatientSaveLoadData admittedPatientSaveLoadData;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;
    [SerializeField] private WardDataHandler wardDataHandler;
    [SerializeField] private PatientSelectionControlHandler patientSelectionControlHandler;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private GameObject admittedPatientPrefab;

    [Header("Arrival")]
    [SerializeField] private float patientArrivalTimeMin = 60f;
    [SerializeField] private float patientArrivalTimeMax = 120f;

    private float timer;

    private string[] nickNames = { "Ben", "Mia", "Leo", "Ivy", "Sam", "Zoe", "Max", "Ada", "Tom", "Eva", "Jay", "Kim" };

    private void Start()
    {
        timer = patientArrivalTimeMax;
    }

    private void Update()
    {
        timer -= Time.deltaTime;

        // One patient at a time, up to the slots of the selection canvas, never while it is open
        if (timer <= 0 && !inPatientSelectionMenu && IsAnyWardBuilt()
            && admittedPatientSaveLoadData.admittedPatientData.patients.Count < patientSelectionControlHandler.patientPanelSlots.Count)
        {
            GenerateAdmittedPatient();
            timer = Random.Range(patientArrivalTimeMin, patientArrivalTimeMax);
        }
    }

    private bool IsAnyWardBuilt()
    {
        List<Ward> wards = wardSaveLoadData.wardData.wards;

        for (int i = 0; i < wards.Count; i++)
        {
            if (wards[i].roomName != "EmptyFloor" && wards[i].roomName != "Construction")
            {
                return true;
            }
        }

        return false;
    }

    private void GenerateAdmittedPatient()
    {
        PatientSO patientSO = soCacheLoader.inPatientSOCache[Random.Range(0, soCacheLoader.inPatientSOCache.Length)];

        AdmittedPatient newPatient = new AdmittedPatient();
        newPatient.patientID = GenerateAdmittedPatientID();
        newPatient.patientSOName = patientSO.patientName;
        newPatient.patietnNickName = nickNames[Random.Range(0, nickNames.Length)];
        newPatient.age = Random.Range(patientSO.minAge, patientSO.maxAge + 1);

        // Difficulty 20 to 120, against the knowledge of the ward's two staff
        newPatient.knowledgeRequired = Random.Range(2, 13) * 10;

        // Arrives at up to half its health; the ward heals it to the full
        newPatient.maxHealth = Random.Range(5, 16);
        newPatient.health = Random.Range(1, newPatient.maxHealth / 2 + 1);

        newPatient.floorNumber = 999;
        newPatient.roomName = string.Empty;
        newPatient.isAdmitted = false;

        admittedPatientSaveLoadData.admittedPatientData.patients.Add(newPatient);
        admittedPatientSaveLoadData.SaveAdmittedPatientData();
    }

    private int GenerateAdmittedPatientID()
    {
        int newID = Random.Range(1, 10000);
        List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;

        for (int i = 0; i < patients.Count; i++)
        {
            if (patients[i].patientID == newID)
            {
                return GenerateAdmittedPatientID();
            }
        }

        return newID;
    }

    // The ward is the floor selected: the callers set FloorDataHandler.currentFloorSelected first
    public void InstantiatePatientOnFloor(AdmittedPatient newPatient)
    {
        int floorNumber = FloorDataHandler.currentFloorSelected;
        GameObject ward = wardDataHandler.rooms[floorNumber];

        // Child 2 holds the spawn point at its child 0, child 3 the patients
        Transform spawnPoint = ward.transform.GetChild(2).GetChild(0);
        Transform patientHolder = ward.transform.GetChild(3);

        float distance = Random.Range(-0.64f, 2.36f);
        Vector2 spawnPosition = new Vector2(spawnPoint.position.x + distance, spawnPoint.position.y);

        GameObject instantiatedPatient = Instantiate(admittedPatientPrefab, spawnPosition, Quaternion.identity);
        AdmittedPatientDataHolder patientDataHolder = instantiatedPatient.GetComponent<AdmittedPatientDataHolder>();
        patientDataHolder.patientName = newPatient.patientSOName;
        patientDataHolder.patientID = newPatient.patientID;
        patientDataHolder.goingToFloorNumber = floorNumber;
        patientDataHolder.LoadScriptableObjectIntoPatient(instantiatedPatient, newPatient.patientSOName);

        instantiatedPatient.transform.parent = patientHolder;
        instantiatedPatient.name = newPatient.patientID.ToString();
    }

    // How serious the case is, from the knowledge it needs
    public string checkPatientTag(AdmittedPatient newPatient)
    {
        if (newPatient.knowledgeRequired >= 100)
        {
            return "Critical";
        }
        else if (newPatient.knowledgeRequired >= 60)
        {
            return "Serious";
        }

        return "Mild";
    }
}
