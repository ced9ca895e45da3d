/*
 * Persists event progress (a currency count, a notification flag and a list of event items) as
 * pretty-printed JSON in one file. On enable it picks a folder by platform and moves any file
 * found under the older name to the current one. It then either writes a fresh file from the
 * default EventData or reads the stored one into eventData, and SaveEventData writes the in-memory
 * state back later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class EventData
{
    public int eventCurrency;
    public bool enableEventNotification;
    /// <summary>
    /// Starts empty, so a newly created save writes an empty list and code that adds items always
    /// has a list to add to.
    /// </summary>
    public List<EventItem> eventItems = new List<EventItem>();
}

[Serializable]
public class EventItem
{
    public int eventItemID;
    public string itemName;
    public int itemQuantity;
    public int itemCost;
    public int gem;
    public int money;
    public int staffTicket;
    public int blueprintTicket;
    public string blueprintName;
    public int blueprintAmount;
    public int vipCard;

       public EventItem(int newItemID, string newItemName, int newItemQuantity, int newItemCost, int newGem, int newMoney, int newStaffTicket, int newBlueprintTicket, string newBlueprintName, int newBlueprintAmount, int newVipCard)
    {
        eventItemID = newItemID;
        itemName = newItemName;
        itemQuantity = newItemQuantity;
        itemCost = newItemCost;
        money = newMoney;
        gem = newGem;
        staffTicket = newStaffTicket;
        blueprintTicket = newBlueprintTicket;
        blueprintName = newBlueprintName;
        blueprintAmount = newBlueprintAmount;
        vipCard = newVipCard;
    }
}

[Serializable]
public class EventJsonWrapper
{
    /// <summary>
    /// JsonUtility serializes an object's fields, so EventData sits under this wrapper's eventData
    /// key in the file.
    /// </summary>
    public EventData eventData;
}

public class EventDataSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "EventData.json";
    public EventData eventData = new EventData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            // Any save still under fileName is moved to newPath once, so later runs only ever see
            // the file at newPath.
            newPath = Application.persistentDataPath + "/" + ".Shader" + 20;

            //Moves a save file from the old save path to the new one
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/" + ".Shader" + 20;

            //Moves a save file from the old save path to the new one
            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }

        // With no file at newPath the default eventData is written out to create it; otherwise the
        // stored data replaces it.
        if (!File.Exists(newPath))
        {
            CreateNewEventSaveFile();
        }
        else
        {
            LoadEventData();
        }
    }

    private void CreateNewEventSaveFile()
    {
        SaveEventData();
    }

    public void SaveEventData()
    {
        EventJsonWrapper wrapper = new EventJsonWrapper { eventData = eventData };
        string json = JsonUtility.ToJson(wrapper, true);
        // WriteAllText replaces the whole file on every call, so the file always holds the full
        // current eventData.
        File.WriteAllText(newPath, json);
    }

    private void LoadEventData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                EventJsonWrapper wrapper = JsonUtility.FromJson<EventJsonWrapper>(json);
                eventData = wrapper.eventData;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            // On a read or parse failure the message is logged and the file is copied beside
            // itself with a .bak suffix, overwriting any earlier backup; eventData keeps the value
            // it had before the call.
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
