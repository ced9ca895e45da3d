/*
 * Stores per-floor consumer goods records (floor, room name, five prices and five selling
 * percentages) and saves them to disk as JSON. On enable, the component picks a folder by platform
 * and moves any file under the old name to a numbered name. It then either writes a new file from
 * the current, empty list or reads the existing file into consumerGoodsData. Other components,
 * such as FloorBuilderHandler, change consumerGoodsData in place and call SaveConsumerGoodsData to
 * write it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class ConsumerGoods
{
    /// <summary>
    /// Floor index used to find this record; clearing a floor removes the entry whose floorNumber
    /// matches it.
    /// </summary>
    public int floorNumber;
    public string roomName;
    public int[] price;
    public double[] sellingPercentage;

    // Constructor to initialize the arrays with a fixed size of 5
    public ConsumerGoods()
    {
        price = new int[5];
        sellingPercentage = new double[5];
    }
}

[Serializable]
public class ConsumerGoodsData
{
    /// <summary>
    /// Starts empty, so the save on first run writes a list with no entries.
    /// </summary>
    public List<ConsumerGoods> consumerGoods = new List<ConsumerGoods>();
}

[Serializable]
public class ConsumerGoodsJsonWrapper
{
    /// <summary>
    /// JsonUtility serializes an object, so the data sits under this single field.
    /// </summary>
    public ConsumerGoodsData consumerGoodsData;
}

/// <summary>
/// Save and load both use newPath, which only OnEnable sets, so OnEnable must run before either is
/// called.
/// </summary>
public class ConsumerGoodsSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "ConsumerGoods.json";
    public ConsumerGoodsData consumerGoodsData = new ConsumerGoodsData();

    void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            // Both platforms use the same numbered file name and differ only in folder; from here
            // on every read and write uses newPath.
            newPath = Application.persistentDataPath + "/" + ".Shader" + 50;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/" + ".Shader" + 50;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        // With no file yet, the current in-memory data is written so that a file exists; otherwise
        // the file's contents replace the in-memory data.
        if (!File.Exists(newPath)) CreateNewConsumerGoodsSaveFile();
        else LoadConsumerGoodsData();
    }

    private void CreateNewConsumerGoodsSaveFile()
    {

        SaveConsumerGoodsData();
    }

    public void SaveConsumerGoodsData()
    {
        ConsumerGoodsJsonWrapper wrapper = new ConsumerGoodsJsonWrapper { consumerGoodsData = consumerGoodsData };
        string json = JsonUtility.ToJson(wrapper, true);
        // Overwrites the whole file on each call.
        File.WriteAllText(newPath, json);
    }

    public void LoadConsumerGoodsData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                ConsumerGoodsJsonWrapper wrapper = JsonUtility.FromJson<ConsumerGoodsJsonWrapper>(json);
                // Replaces the reference, so anything still holding the previous ConsumerGoodsData
                // object keeps the old contents.
                consumerGoodsData = wrapper.consumerGoodsData;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            // On a read or parse error the in-memory data is left as it was, and a copy of the
            // file is kept with a .bak suffix, overwriting any earlier copy.
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
