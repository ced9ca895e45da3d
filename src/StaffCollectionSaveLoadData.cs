/*
 * Keeps the staff collection in a JSON file and loads it when the component is enabled. OnEnable
 * chooses a folder by platform and renames a file found under the old name to the new one. If no
 * file exists under the new name, it builds the collection from every StaffSO under the employee
 * resources path and writes it. Otherwise it reads that file into staffCollectionData.
 * SaveStaffCollectionData writes the current object back in full.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StaffCollectionSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "StaffCollection.json";
    public StaffCollectionData staffCollectionData = new StaffCollectionData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/" + ".Shader" + 18;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/" + ".Shader" + 18;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        if (!File.Exists(newPath))
        {
            CreateNewStaffCollectionSaveFile();
        }
        else
        {
            LoadStaffCollectionData();
        }
    }

    private void CreateNewStaffCollectionSaveFile()
    {
        InitializeStaffCollection();
        SaveStaffCollectionData();
    }

    // Every staff member of the staff assets, locked, once each (Venus sits in two folders)
    private void InitializeStaffCollection()
    {
        staffCollectionData.staffCollections = new List<StaffCollection>();

        // Loads every StaffSO asset under that Resources folder, subfolders included.
        StaffSO[] staffSOs = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee);

        for (int i = 0; i < staffSOs.Length; i++)
        {
            // Names are the key: a name already added from an earlier asset is skipped, so each
            // name appears once.
            if (!IsInCollection(staffSOs[i].staffName))
            {
                // The constructor receives only the name.
                staffCollectionData.staffCollections.Add(new StaffCollection(staffSOs[i].staffName));
            }
        }
    }

    /// <summary>
    /// A linear scan for each asset, so building the list grows with the square of the asset count.
    /// </summary>
    private bool IsInCollection(string staffName)
    {
        for (int i = 0; i < staffCollectionData.staffCollections.Count; i++)
        {
            if (staffCollectionData.staffCollections[i].staffName == staffName)
            {
                return true;
            }
        }

        return false;
    }

    public void SaveStaffCollectionData()
    {
        StaffCollectionJsonWrapper wrapper = new StaffCollectionJsonWrapper { staffCollectionData = staffCollectionData };
        string json = JsonUtility.ToJson(wrapper, true);
        // Each save overwrites the whole file.
        File.WriteAllText(newPath, json);
    }

    private void LoadStaffCollectionData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                StaffCollectionJsonWrapper wrapper = JsonUtility.FromJson<StaffCollectionJsonWrapper>(json);
                staffCollectionData = wrapper.staffCollectionData;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            // On a read or parse error, the file is copied to a .bak beside it, replacing any
            // older copy, and staffCollectionData keeps the value it had.
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
