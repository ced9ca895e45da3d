using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WardSaveLoadData : MonoBehaviour
{
    string path;
    string newPath;
    private string fileName = "Ward.json";

    public WardData wardData = new WardData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/.Shader8";

            //Moves a save file from the old save path to the new one
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/.Shader" + 8;

            //Moves a save file from the old save path to the new one
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }

        if (!File.Exists(newPath))
        {
            CreateNewSaveFile();
        }
        else
        {
            LoadWardData();
        }
    }
    /// <summary>
    /// Call on New Game; Set up an Empty floor and a Construction floor
    /// </summary>
    private void CreateNewSaveFile()
    {
        Ward ward = new Ward("EmptyFloor", RoomType.None, false);
        Ward constructionfloor = new Ward("Construction", RoomType.None, false);
        wardData.wards.Add(ward);
        wardData.wards.Add(constructionfloor);
        wardData.floorPrice = 10000;

        SaveWardData();
    }
    /// <summary>
    /// Record all wards data
    /// </summary>
    public void SaveWardData()
    {
        WardJsonWrapper wrapper = new WardJsonWrapper
        {
            wardData = wardData
        };

        string newJsonValue = JsonUtility.ToJson(wrapper, true);
        File.WriteAllText(newPath, newJsonValue);
    }
    /// <summary>
    /// Record new data for RoomName and RoomType after setting a new room as per the floorIndex on _floor List
    /// </summary>
    /// <param name="newRoomName"></param>
    /// <param name="newRoomType"></param>
    public void SaveWardData(int floorIndexSelected, string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        wardData.wards[floorIndexSelected].roomName = newRoomName;
        wardData.wards[floorIndexSelected].roomType = newRoomType;
        wardData.wards[floorIndexSelected].isOccupied = newIsOccupied;

        SaveWardData();
    }
    /// <summary>
    /// Loads the wards data from the save file
    /// </summary>
    public void LoadWardData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string rawData = File.ReadAllText(newPath);
                WardJsonWrapper wrapper = JsonUtility.FromJson<WardJsonWrapper>(rawData);

                wardData = wrapper.wardData;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
