/*
 * Serializable milestone and progress data: player, room, staff and patient levels, one-time
 * tutorial and first-visit flags, and a list of named milestones that start unachieved. For
 * example, the mail handler reads and sets isMailItemVisited.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Milestone
{
    public string milestoneName;
    public bool isAchieved;

    /// <summary>
    /// A new milestone always starts unachieved.
    /// </summary>
    public Milestone(string newMilestoneName)
    {
        milestoneName = newMilestoneName;
        isAchieved = false;
    }
}

[System.Serializable]
public class MilestoneData
{
    public int playerLevel;
    public int roomLevel;
    public int staffLevel;
    public int patientLevel;
    public bool isBasicTutorialDone;
    public bool isAtFinalSpeechBasicTutorial;
    public bool isFirstQuest;
    public bool isFirstLiftPatient;
    public bool isStaffShopVisited;
    public bool isBlueprintShopVisited;
    /// <summary>
    /// Set the first time the mail items tab is opened; while it is false the mail tutorial box is
    /// shown.
    /// </summary>
    public bool isMailItemVisited;
    public bool isRateUsUnlocked;
    public bool isFirstTimePassiveTooltip;
    public bool isFirstTimePassiveTutorialCanvas;
    public bool isFirstTimeConsumerRoom;
    public bool isFirstTimeSalesCanvas;
    public bool isFirstTimePerk;
    public bool isFirstTimeDoctorTask;
    public List<Milestone> milestones;
}
