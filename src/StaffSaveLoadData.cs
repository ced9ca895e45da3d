/*
 * Keeps the staff list in memory and persists it as JSON. OnEnable picks a folder by platform,
 * renames any old Staff.json to the newer file name, then either writes a fresh save or loads the
 * existing one. SaveEmployeeData and LoadStaffData both use the path set there, so they rely on
 * OnEnable having run first.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class StaffSaveLoadData : MonoBehaviour
{
    //Data
    [SerializeField]
    SaveLoadData saveLoadData;

    private string path;
    private string newPath;

    string fileName = "Staff.json";
    /// <summary>
    /// This default empty data is what gets written when no save file exists yet.
    /// </summary>
    public StaffData staffData = new StaffData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/.Shader14";

            if (File.Exists(path))
                File.Move(path, newPath);
        }
        else if(!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/.Shader14";

            if (File.Exists(path))
                File.Move(path, newPath);
        }

        if(!File.Exists(newPath))
        {
            CreateNewStaffSaveFile();
        }
        else
        {
            LoadStaffData();
        }
    }

    void CreateNewStaffSaveFile()
    {
        SaveEmployeeData();
    }

    public void SaveEmployeeData()
    {
        var staffJsonWrapper = new StaffJsonWrapper
        {
            staffData = staffData,
        };

        string json = JsonUtility.ToJson(staffJsonWrapper, true);
        File.WriteAllText(newPath, json);
    }

    public void LoadStaffData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                StaffJsonWrapper wrapper = JsonUtility.FromJson<StaffJsonWrapper>(json);
                this.staffData = wrapper.staffData;
            }
        }
        catch (Exception e)
        {
            // On a read or parse failure the in-memory data stays unchanged and the unreadable
            // file is copied to a .bak file beside it, replacing any earlier backup.
            Debug.Log(e.Message);
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
