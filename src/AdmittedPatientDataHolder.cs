/*
 * Records an admitted patient's data. Loading fetches the named PatientSO from the in-patient
 * Resources folder into this holder, then gives the new patient a movement controller, which reads
 * patientSO from here when it starts.
 */
using UnityEngine;

public class AdmittedPatientDataHolder : MonoBehaviour
{
    public PatientSO patientSO; // Assign the desired scriptable object in the inspector
    public string patientName;
    public int patientID;
    public int goingToFloorNumber;
    public bool isBothStaffWorking;
    public bool isVIP;

    public void LoadScriptableObjectIntoPatient(GameObject newPatient, string patientSOName)
    {
        patientSO = Resources.Load<PatientSO>(ConstVariable._scriptableObjectPathForInPatient+"/"+ patientSOName); 
        newPatient.AddComponent<AdmittedPatientMovementController>();

        newPatient.GetComponent<AdmittedPatientMovementController>().movementSpeed = Random.Range(0.25f, 0.35f);
    }
}
