/*
 * Serializable milestone and progress data: player, room, staff and patient levels, one-time
 * tutorial and first-visit flags, and a list of named milestones that start unachieved. For
 * example, the mail handler reads and sets isMailItemVisited.
 */
using System.Collections.Generic;
using System.IO;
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

[System.Serializable]
public class MilestoneJsonWrapper
{
    public MilestoneData milestoneData;
}

public class MilestoneSaveLoadData : MonoBehaviour
{
    // The basic tutorial's steps, last first. TutorialControlHandler walks the list from the top and
    // stops at the first step it finds achieved, so a new list starts with these, in this order.
    public static readonly string[] basicTutorialMilestones = { "Pharmacy", "Break Room", "A Good Start", "Improvement", "The Doctor", "New Hire", "Medical Clinic", "Reception" };

    private string path;
    private string newPath;
    private string fileName = "Milestone.json";
    public MilestoneData milestoneData = new MilestoneData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/" + ".Shader" + 16;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            newPath = Application.dataPath + "/zBinaries/" + ".Shader" + 16;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        if (!File.Exists(newPath))
        {
            CreateNewMilestoneSaveFile();
        }
        else
        {
            LoadMilestoneData();
        }
    }

    private void CreateNewMilestoneSaveFile()
    {
        InitializeMilestones();
        SaveMilestoneData();
    }

    // Every milestone the game offers (the assets of the four milestone folders), unachieved
    private void InitializeMilestones()
    {
        MilestoneSO[] milestoneSOs = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone);
        milestoneData.milestones = new List<Milestone>();

        for (int i = 0; i < basicTutorialMilestones.Length; i++)
        {
            for (int j = 0; j < milestoneSOs.Length; j++)
            {
                if (milestoneSOs[j].milestoneName == basicTutorialMilestones[i])
                {
                    milestoneData.milestones.Add(new Milestone(milestoneSOs[j].milestoneName));
                    break;
                }
            }
        }

        for (int j = 0; j < milestoneSOs.Length; j++)
        {
            if (System.Array.IndexOf(basicTutorialMilestones, milestoneSOs[j].milestoneName) == -1)
            {
                milestoneData.milestones.Add(new Milestone(milestoneSOs[j].milestoneName));
            }
        }
    }

    public void SaveMilestoneData()
    {
        MilestoneJsonWrapper wrapper = new MilestoneJsonWrapper { milestoneData = milestoneData };
        string json = JsonUtility.ToJson(wrapper, true);
        File.WriteAllText(newPath, json);
    }

    private void LoadMilestoneData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                MilestoneJsonWrapper wrapper = JsonUtility.FromJson<MilestoneJsonWrapper>(json);
                milestoneData = wrapper.milestoneData;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
