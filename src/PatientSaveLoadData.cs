/*
 * Keeps the patient store in its own JSON file, apart from player data. On enable it picks a path
 * under persistent data on mobile, or under the project data folder otherwise. It moves any file
 * at the old Patient.json name to the new name, then either writes the file from the empty store
 * or loads it. Every save rewrites the whole file.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// <para>Save Load script but within Patient Data so that patient data is not messed up by player data</para>
/// </summary>


public class PatientSaveLoadData : MonoBehaviour
{
    #region Attributes

    // Save file path
    private string path;
    private string newPath;
    private string fileName = "Patient.json";


    // Patient data
    public PatientData patientData = new PatientData();

    #endregion

    #region Patient Data functions

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/.Shader13";
            if (File.Exists(path))
            {
                // The old-named file is moved, not copied, so from then on only newPath is read
                // and written.
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/.Shader" + "13";
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }


        // Check is save file exist for patient.json
        // If not create new patient object data save
        if (!File.Exists(newPath))
        {
            // Writes the default empty store so later loads find a file.
            CreateNewPatientSaveFile();
        }
        else
        {
            LoadPatientData();
        }
    }



    void CreateNewPatientSaveFile()
    {
        SavePatientData();
    }

    public void SavePatientData()
    {

        // Patient Wrapper
        PatientJsonWrapper patientJsonWrapper = new PatientJsonWrapper
        {
            patientData = patientData
        };


        // Pretty-printed JSON; WriteAllText replaces the file's content on each save.
        string patientDataJson = JsonUtility.ToJson(patientJsonWrapper, true);
        File.WriteAllText(newPath, patientDataJson);
    }

    public void LoadPatientData()
    {
        // If reading or parsing throws, the message is logged, patientData keeps its current
        // content and the unreadable file is kept as a .bak copy before a later save replaces it.
        try
        {
            if (File.Exists(newPath))
            {
                string readContent = File.ReadAllText(newPath);

                PatientJsonWrapper patientWrapper = JsonUtility.FromJson<PatientJsonWrapper>(readContent);
                patientData = patientWrapper.patientData;
            }

        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.Message);
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
    #endregion

}
