/*
 * Keeps the player's skin collection in a JSON file and loads it when the component is enabled.
 * OnEnable picks a folder by platform, moves a file still under the old name to the new path, then
 * either builds a default collection from the SkinSO assets or reads the saved one. It then adds
 * any listed skins the save lacks and copies current prices from the assets. The public
 * skinCollectionData object is shared with other components, which edit its entries and call
 * SaveSkinCollectionData to persist them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SkinCollectionSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "SkinCollection.json";

    public SkinCollectionData skinCollectionData = new SkinCollectionData();

    private void OnEnable()
    {
        // Mobile builds use persistentDataPath, others a zBinaries folder under dataPath; in both,
        // a file still named fileName is moved to newPath, so later reads and writes only use
        // newPath.
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/.Shader5";
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/.Shader5";
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }

        if (!File.Exists(newPath))
        {
            CreateNewSkinCollectionSaveFile();
        }
        else
        {
            LoadSkinCollectionData();
        }

        // Runs on both the new-file and loaded-file paths, so saves made before these skins
        // existed gain entries; AdjustSkinPrice comes last so entries added here also take their
        // prices from the assets.
        AddNewSkinData("Dino", SkinType.Roof);
        AddNewSkinData("Wooden escalator", SkinType.Escalator);
        AddNewSkinData("Cable Lift", SkinType.Lift);
        AdjustSkinPrice();
    }

    /// <summary>
    /// Each entry takes the three costs of the first SkinSO with the same name, so price edits in
    /// the assets reach existing saves; entries with no matching asset keep their stored costs, and
    /// the file is saved even when nothing changed.
    /// </summary>
    private void AdjustSkinPrice()
    {
        List<SkinCollection> skinCollections = skinCollectionData.skinCollections;
        SkinSO[] skinSos = Resources.LoadAll<SkinSO>(ConstVariable._scriptableObjectPathForSkin);
        for (int i = 0; i < skinCollections.Count; i++)
        {
            for (int j = 0; j < skinSos.Length; j++)
            {
                if(skinCollections[i].skinName == skinSos[j].skinName)
                {
                    skinCollections[i].moneyCost = skinSos[j].moneyCost;
                    skinCollections[i].gemCost = skinSos[j].gemCost;
                    skinCollections[i].vipCardCost = skinSos[j].vipCardCost;

                    break;
                }
            }
        }
        SaveSkinCollectionData();
    }

    /// <summary>
    /// Matches on name only, ignoring type; an existing name returns at once without saving, and a
    /// new one is appended and saved immediately.
    /// </summary>
    private void AddNewSkinData(string newName, SkinType newSkinType)
    {
        List<SkinCollection> skinCollections = skinCollectionData.skinCollections;
        bool skinNameExist = false;
        for (int i = 0; i < skinCollections.Count; i++)
        {
            if (skinCollections[i].skinName == newName)
            {
                skinNameExist = true;
                return;
            }
        }

        if (!skinNameExist)
        {
            skinCollections.Add(new SkinCollection(newName, newSkinType));
            SaveSkinCollectionData();
        }
    }

    private void CreateNewSkinCollectionSaveFile()
    {
        InitializeSkinCollection();
        SaveSkinCollectionData();
    }

    /// <summary>
    /// The three default skins go in first through the four-argument constructor, and the loop
    /// skips those names so each appears once; every other asset is appended with its costs, in the
    /// order Resources.LoadAll returns them.
    /// </summary>
    private void InitializeSkinCollection()
    {
        SkinSO[] skinSos = Resources.LoadAll<SkinSO>(ConstVariable._scriptableObjectPathForSkin);
        List<SkinCollection> skinCollections = skinCollectionData.skinCollections;

        skinCollections.Add(new SkinCollection("Helicopter", SkinType.Roof, true, true));
        skinCollections.Add(new SkinCollection("Modern escalator", SkinType.Escalator, true, true));
        skinCollections.Add(new SkinCollection("Modern lift", SkinType.Lift, true, true));

        for (int i = 0; i < skinSos.Length; i++)
        {
            if(skinSos[i].skinName != "Helicopter" && skinSos[i].skinName != "Modern escalator" && skinSos[i].skinName != "Modern lift")
            {
                skinCollections.Add(new SkinCollection(skinSos[i].skinName, skinSos[i].skinType, skinSos[i].moneyCost, skinSos[i].gemCost, skinSos[i].vipCardCost));
            }
        }
    }

    public void SaveSkinCollectionData()
    {
        SkinCollectionJSONWrapper skinCollectionJSONWrapper = new SkinCollectionJSONWrapper();
        skinCollectionJSONWrapper.skinCollectionData = skinCollectionData;
        string _jsonData = JsonUtility.ToJson(skinCollectionJSONWrapper, true);
        File.WriteAllText(newPath, _jsonData);
    }

    public void LoadSkinCollectionData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string _jsonData = File.ReadAllText(newPath);
                SkinCollectionJSONWrapper skinCollectionJSONWrapper = JsonUtility.FromJson<SkinCollectionJSONWrapper>(_jsonData);
                // Replaces the object rather than updating it, so SkinCollection references taken
                // before a reload, such as the per-type lists in SkinsControlHandler, no longer
                // point into the data that gets saved.
                skinCollectionData = skinCollectionJSONWrapper.skinCollectionData;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            // On a read or parse failure the data keeps its earlier value and OnEnable then saves
            // over newPath, so this copy, which replaces any earlier .bak, holds the unreadable
            // contents.
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
