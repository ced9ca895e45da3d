/*
 * Serializable quest records with their rewards and progress flags, plus a container that holds
 * the quest list and the accepted and not-accepted counters.
 */
using System.Collections.Generic;
using UnityEngine;

//---- DATA ----
#region data type classes
[System.Serializable] //allow it to display in inspector
public class Quest
{
    public int questID;
    public string questName;
    public string roomName;
    public int floorNumber;
    public int gem;
    public int money;
    public int staffTicket;
    public int blueprintTicket;
    public bool isAccepted;
    public bool isCompleted;

    public Quest()
    {

    }
    /// <summary>
    /// Sets both names and zeroes every reward; the ID, the floor and both flags keep their
    /// defaults of 0 and false.
    /// </summary>
    public Quest(string newQuestName, string newRoomName)
    {
        questName = newQuestName;
        roomName = newRoomName;
        gem = 0;
        money = 0;
        staffTicket = 0;
        blueprintTicket = 0;
    }
}

[System.Serializable] //allow it to display in inspector
public class QuestData
{
    public int totalQuestAccepted;
    public int totalQuestNotAccepted;
    /// <summary>
    /// Initialized here so a new QuestData starts with an empty list instead of null.
    /// </summary>
    public List<Quest> quests = new List<Quest>();
}
#endregion
