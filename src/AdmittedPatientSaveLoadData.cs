/*
 * Keeps the in-patient list in a JSON file, under persistentDataPath on mobile and under the data
 * folder's zBinaries otherwise. OnEnable sets path and newPath, renames a file still under
 * fileName to newPath, then writes a new file from the empty default data or loads the existing
 * one. All later reads and writes use newPath, so OnEnable must run before
 * SaveAdmittedPatientData. Other code edits admittedPatientData and calls SaveAdmittedPatientData
 * to store it.
 */
using System.Collections.Generic;
using System.IO;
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

[System.Serializable]
public class AdmittedPatientJsonWrapper
{
    /// <summary>
    /// JsonUtility serializes a class instance at top level, so the list sits under the
    /// admittedPatientData key of this wrapper.
    /// </summary>
    public AdmittedPatientData admittedPatientData;
}

public class AdmittedPatientSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "AdmittedPatient.json";
    public AdmittedPatientData admittedPatientData = new AdmittedPatientData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/" + ".Shader" + 19;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/" + ".Shader" + 19;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        // With no file yet, the empty default list is written so the next enable takes the load
        // branch.
        if (!File.Exists(newPath))
        {
            CreateNewAdmittedPatientSaveFile();
        }
        else
        {
            LoadAdmittedPatientData();
        }
    }

    private void CreateNewAdmittedPatientSaveFile()
    {
        SaveAdmittedPatientData();
    }

    public void SaveAdmittedPatientData()
    {
        AdmittedPatientJsonWrapper wrapper = new AdmittedPatientJsonWrapper { admittedPatientData = admittedPatientData };
        string json = JsonUtility.ToJson(wrapper, true);
        File.WriteAllText(newPath, json);
    }

    private void LoadAdmittedPatientData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                AdmittedPatientJsonWrapper wrapper = JsonUtility.FromJson<AdmittedPatientJsonWrapper>(json);
                // Replaces the in-memory data object with the parsed one.
                admittedPatientData = wrapper.admittedPatientData;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            // On a read or parse failure the in-memory data is left as it was and the file is
            // copied beside itself with .bak appended, replacing any older copy.
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
