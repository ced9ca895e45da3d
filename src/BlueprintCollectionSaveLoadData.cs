/*
 * Keeps a list of blueprint names with unlocked flags and saves it as indented JSON through a
 * wrapper object. On enable, the save path is chosen by platform, a file under the old name is
 * moved to the new path, and the list is either built from the player's room blueprints and saved,
 * or loaded from disk. Missing later rooms are then appended as locked.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


[System.Serializable]
public class BlueprintCollection
{
    public string blueprintName;
    public bool isUnlocked;

    #region Constructors

    public BlueprintCollection() { }
    
    public BlueprintCollection(string newName)
    {
        this.blueprintName = newName;
        this.isUnlocked = false;
    }

    public BlueprintCollection(string newName, bool newIsUnlocked)
    {
        this.blueprintName = newName;
        this.isUnlocked = newIsUnlocked;
    }
    #endregion
}

[System.Serializable]
public class BlueprintCollectionData
{
    public List<BlueprintCollection> blueprintCollections;

    public BlueprintCollectionData()
    {

    }
}

[System.Serializable]
public class BlueprintCollectionJsonWrapper
{
    public BlueprintCollectionData blueprintCollectionData;

    public BlueprintCollectionJsonWrapper()
    {
    }
}

public class BlueprintCollectionSaveLoadData : MonoBehaviour
{
    private string path;
    /// <summary>
    /// Only the old file name; after OnEnable moves it, reads and writes go through newPath.
    /// </summary>
    private string fileName = "BlueprintCollection.json";

    private string newPath;
    /// <summary>
    /// A load replaces this object wholesale, so code holding the earlier instance will not see the
    /// loaded entries.
    /// </summary>
    public BlueprintCollectionData blueprintCollectionData = new BlueprintCollectionData();


    [SerializeField] private SaveLoadData saveLoadData;

    #region SaveLoadBlueprintData

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/.Shader11";

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/.Shader" + 11;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }

        // With no file at newPath a fresh list is built and written; otherwise the stored list
        // replaces the in-memory one.
        if (!File.Exists(newPath))
        {
            CreateNewBlueprintCollectionSaveFile();
        }
        else
        {
            LoadBlueprintCollectionData();
        }

        // Linear search for the name; isFound stays false only when no entry matches, and j
        // advances only on a miss.
        bool isFound = false;
        for (int j = 0; j < blueprintCollectionData.blueprintCollections.Count;)
        {
            if (blueprintCollectionData.blueprintCollections[j].blueprintName == "Ultimate Break Room")
            {
                isFound = true;
                break;
            }

            else
            {
                j++;
            }
        }
        if (!isFound)
        {
            // Appended locked and only in memory; it reaches the file on the next
            // SaveBlueprintCollectionData call.
            blueprintCollectionData.blueprintCollections.Add(new BlueprintCollection("Ultimate Break Room"));
        }

        isFound = false;
        for (int j = 0; j < blueprintCollectionData.blueprintCollections.Count;)
        {
            if (blueprintCollectionData.blueprintCollections[j].blueprintName == "Computer Room")
            {
                isFound = true;
                break;
            }

            else
            {
                j++;
            }
        }
        if (!isFound)
        {
            blueprintCollectionData.blueprintCollections.Add(new BlueprintCollection("Computer Room"));
        }
    }

    private void CreateNewBlueprintCollectionSaveFile()
    {
        InitializeBlueprintCollection();
        SaveBlueprintCollectionData();
    }

    private void InitializeBlueprintCollection()
    {
        // Reception is the one entry created unlocked.
        blueprintCollectionData.blueprintCollections.Add(new BlueprintCollection("Reception", true));

        List<RoomBlueprint> saveLoadBlueprints = saveLoadData.playerData.roomBlueprint;

        // Starts at index 1, so the first player blueprint is skipped; with five player blueprints
        // this gives Reception plus four locked entries.
        for (int j = 1; j < saveLoadBlueprints.Count; j++)
        {
            blueprintCollectionData.blueprintCollections.Add(new BlueprintCollection(saveLoadBlueprints[j].blueprintName));
        }
    }

    public void SaveBlueprintCollectionData()
    {
        // The data is nested under a blueprintCollectionData key, which
        // LoadBlueprintCollectionData expects when reading back; true gives indented output.
        string json = JsonUtility.ToJson(new BlueprintCollectionJsonWrapper() { blueprintCollectionData = blueprintCollectionData}, true);

        File.WriteAllText(newPath, json);
    }

    public void LoadBlueprintCollectionData()
    {
        // Read or parse errors are logged, leaving the previous in-memory list in place, and the
        // unreadable file is kept as a .bak copy before a later save replaces it.
        try
        {
            if (File.Exists(newPath))
            {
                string jsonString = File.ReadAllText(newPath);
                BlueprintCollectionJsonWrapper loadedData = JsonUtility.FromJson<BlueprintCollectionJsonWrapper>(jsonString);
                blueprintCollectionData = loadedData.blueprintCollectionData;
            }
        }

        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            File.Copy(newPath, newPath + ".bak", true);
        }
    }


    #endregion
}
