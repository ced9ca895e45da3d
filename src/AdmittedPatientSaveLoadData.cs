using System.Collections.Generic;
using UnityEngine;

// An in-patient waiting for, or staying in, a ward. floorNumber 999 means not admitted to a ward.
[System.Serializable]
public class AdmittedPatient
{
    public int patientID;
    public string patientSOName;
    public string patietnNickName;
    public int age;
    public int knowledgeRequired;
    public int health;
    public int maxHealth;
    public int floorNumber = 999;
    public string roomName;
    public bool isAdmitted;
}

[System.Serializable]
public class AdmittedPatientData
{
    public List<AdmittedPatient> patients = new List<AdmittedPatient>();
}
