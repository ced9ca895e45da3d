/*
 * Keeps the perk list in a JSON file and loads it when the component is enabled. OnEnable picks a
 * folder by platform and renames a file found under the old name to the new one. If no file exists
 * under the new name, it builds a fresh list from the PerkID range and the PerkSO names and writes
 * it. Otherwise it reads that file into perkData. Other code changes perkData and calls
 * SavePerkData to write it back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class Perk
{
    public PerkID perkID;
    public string perkName;
    public bool isUnlocked;
}

[System.Serializable]
public class PerkData
{
    public bool isAllUnlocked;
    public List<Perk> perks = new List<Perk>();
}

[System.Serializable]
public class PerkJsonWrapper
{
    /// <summary>
    /// JsonUtility serializes whole objects, so the data sits in one field of this wrapper for
    /// writing and reading.
    /// </summary>
    public PerkData perkData;
}

public class PerkSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "Perk.json";
    /// <summary>
    /// Replaced by a new object on load, so any reference taken earlier still points to the initial
    /// empty data.
    /// </summary>
    public PerkData perkData = new PerkData();

    // The same PerkSO list as PerksControlHandler's, for the perk names
    [SerializeField] private List<PerkSO> perkSOCaches;

    private void OnEnable()
    {
        // Mobile saves go under persistentDataPath, while other platforms save to zBinaries inside
        // the data folder.
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/" + ".Shader" + 17;

            // A file under the old name is renamed once; after that, only newPath is read and
            // written.
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/" + ".Shader" + 17;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        if (!File.Exists(newPath))
        {
            CreateNewPerkSaveFile();
        }
        else
        {
            LoadPerkData();
        }
    }

    private void CreateNewPerkSaveFile()
    {
        InitializePerks();
        SavePerkData();
    }

    // One perk per PerkID, P01 to P020: PerksControlHandler indexes the list in that order, slot by slot
    private void InitializePerks()
    {
        // PerkID is stepped with ++, so the enum's values must run consecutively from P01 to P020.
        for (PerkID perkID = PerkID.P01; perkID <= PerkID.P020; perkID++)
        {
            Perk newPerk = new Perk();
            newPerk.perkID = perkID;

            for (int i = 0; i < perkSOCaches.Count; i++)
            {
                // A PerkID with no matching PerkSO keeps a null name.
                if (perkSOCaches[i].perkID == perkID)
                {
                    newPerk.perkName = perkSOCaches[i].perkName;
                    break;
                }
            }

            perkData.perks.Add(newPerk);
        }
    }

    public void SavePerkData()
    {
        PerkJsonWrapper wrapper = new PerkJsonWrapper { perkData = perkData };
        string json = JsonUtility.ToJson(wrapper, true);
        // Each save overwrites the whole file.
        File.WriteAllText(newPath, json);
    }

    private void LoadPerkData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                PerkJsonWrapper wrapper = JsonUtility.FromJson<PerkJsonWrapper>(json);
                perkData = wrapper.perkData;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            // On a read or parse error, the file is copied to a .bak beside it, replacing any
            // older copy, and perkData keeps the value it had.
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
