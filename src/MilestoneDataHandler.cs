/*
 * Marks milestones achieved and carries out everything an achievement sets off. ProcessMilestone
 * finds the saved milestone by name, marks it achieved and raises one of four levels. The level
 * depends on which cached milestone asset list holds the name. It then saves, plays a sound,
 * grants the asset's reward and sends any letter the milestone brings. It also drives the basic
 * tutorial: it ends the tutorial on its closing milestone, or, while the tutorial runs, hires
 * tutorial staff and moves the speech on. Every lookup is a linear search by name, either over the
 * save data or over the asset caches from SOCacheLoader.
 */
using System.Collections.Generic;
using UnityEngine;

public class MilestoneDataHandler : MonoBehaviour
{
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private BlueprintDataHandler blueprintDataHandler;
    [SerializeField] private SOCacheLoader soCacheLoader;

    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private TutorialControlHandler tutorialControlHandler;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private LibraryMenuControlHandler libraryMenuControlHandler;
    [SerializeField] private MailControlHandler mailControlHandler;
    [SerializeField] private StaffDataHandler staffDataHandler;
    [SerializeField] private ShopMenuControlHandler shopMenuControlHandler;

    /// <summary>
    /// The order of steps matters: the milestone is saved before the reward and letters, and the
    /// tutorial branch at the end reads isBasicTutorialDone after this call may have set it.
    /// </summary>
    public void ProcessMilestone(string milestoneName)
    {
        Milestone milestone = GetMilestone(milestoneName);

        // A name the list does not hold, or a milestone already achieved, changes nothing
        if (milestone == null || milestone.isAchieved)
        {
            return;
        }

        MilestoneData milestoneData = milestoneSaveLoadData.milestoneData;
        // This sets the flag on the object held in milestoneData's list, so the save below writes
        // it.
        milestone.isAchieved = true;

        // The folder the milestone's asset is in says which level it raises
        switch (GetMilestoneType(milestoneName))
        {
            // A name found in none of the four caches gives None, which matches no case, so no
            // level rises.
            case MilestoneType.Player:
                milestoneData.playerLevel++;
                break;
            case MilestoneType.Room:
                milestoneData.roomLevel++;
                break;
            case MilestoneType.Staff:
                milestoneData.staffLevel++;
                break;
            case MilestoneType.Patient:
                milestoneData.patientLevel++;
                break;
        }

        // The last step of the basic tutorial ends it
        bool isBasicTutorialFinished = false;
        // Only index 0 of basicTutorialMilestones ends the tutorial, and only once, because
        // isBasicTutorialDone is checked first.
        if (!milestoneData.isBasicTutorialDone && milestoneName == MilestoneSaveLoadData.basicTutorialMilestones[0])
        {
            milestoneData.isBasicTutorialDone = true;
            // Kept apart from isBasicTutorialDone so the branch further down can tell whether this
            // call finished the tutorial or an earlier one had already done so.
            isBasicTutorialFinished = true;
        }

        // Saved before rewards and letters, which write their own data through other handlers.
        milestoneSaveLoadData.SaveMilestoneData();

        soundManager.PlayMilestoneAchievedSFX();

        MilestoneSO milestoneSO = GetMilestoneSO(milestoneName);
        // A milestone that is in the save list but has no matching asset gets no reward.
        if (milestoneSO != null)
        {
            GiveReward(milestoneSO.reward);
        }

        // IsFirstRoomOfType skips this milestone's own name, so the isAchieved set above does not
        // count against it.
        ProcessMilestoneLetter(milestoneName);

        // Ten floors: perks open, with their guide
        if (milestoneName == "Hospital Upkeep")
        {
            tutorialControlHandler.OpenHospitalUpkeepTutorialCanvas();
        }

        if (isBasicTutorialFinished)
        {
            // Runs instead of the staff and speech steps, so the closing milestone triggers
            // neither of them.
            FinishBasicTutorial();
        }
        else if (!milestoneData.isBasicTutorialDone)
        {
            // The tutorial's first two rooms come with their staff: the receptionist, then a doctor
            if (milestoneName == "Reception" || milestoneName == "Medical Clinic")
            {
                // Each of the two names hires once, since a milestone is processed only once.
                HireTutorialStaff();
            }

            // Next step of the tutorial speech
            if (System.Array.IndexOf(MilestoneSaveLoadData.basicTutorialMilestones, milestoneName) != -1)
            {
                // Names outside the tutorial list leave the speech where it is.
                tutorialControlHandler.CheckWhichSpeechBasedOnMilestone();
            }
        }

        // Runs for every newly achieved milestone, tutorial or not.
        libraryMenuControlHandler.UpdateMilestoneAchievementIcon();
    }

    /// <summary>
    /// Returns the first entry with the name, or null; if two entries share a name, only the first
    /// can ever be achieved.
    /// </summary>
    private Milestone GetMilestone(string milestoneName)
    {
        List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

        for (int i = 0; i < milestones.Count; i++)
        {
            if (milestones[i].milestoneName == milestoneName)
            {
                return milestones[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Checks the caches in a fixed order: player, room, staff, then patient. A name held by two
    /// caches takes the first one's type, the same order GetMilestoneSO uses, so the type and the
    /// reward come from the same asset.
    /// </summary>
    private MilestoneType GetMilestoneType(string milestoneName)
    {
        if (FindMilestoneSO(soCacheLoader.playerMilestoneSoCache, milestoneName) != null)
        {
            return MilestoneType.Player;
        }
        else if (FindMilestoneSO(soCacheLoader.roomMilestoneSoCache, milestoneName) != null)
        {
            return MilestoneType.Room;
        }
        else if (FindMilestoneSO(soCacheLoader.staffMilestoneSoCache, milestoneName) != null)
        {
            return MilestoneType.Staff;
        }
        else if (FindMilestoneSO(soCacheLoader.patientMilestoneSoCache, milestoneName) != null)
        {
            return MilestoneType.Patient;
        }

        return MilestoneType.None;
    }

    private MilestoneSO GetMilestoneSO(string milestoneName)
    {
        MilestoneSO milestoneSO = FindMilestoneSO(soCacheLoader.playerMilestoneSoCache, milestoneName);

        if (milestoneSO == null)
        {
            milestoneSO = FindMilestoneSO(soCacheLoader.roomMilestoneSoCache, milestoneName);
        }
        if (milestoneSO == null)
        {
            milestoneSO = FindMilestoneSO(soCacheLoader.staffMilestoneSoCache, milestoneName);
        }
        if (milestoneSO == null)
        {
            milestoneSO = FindMilestoneSO(soCacheLoader.patientMilestoneSoCache, milestoneName);
        }

        return milestoneSO;
    }

    /// <summary>
    /// Compares names exactly, case included, and returns null when nothing matches.
    /// </summary>
    private MilestoneSO FindMilestoneSO(MilestoneSO[] milestoneSOCache, string milestoneName)
    {
        for (int i = 0; i < milestoneSOCache.Length; i++)
        {
            if (milestoneSOCache[i].milestoneName == milestoneName)
            {
                return milestoneSOCache[i];
            }
        }

        return null;
    }

    #region Reward
    // One reward per milestone, read in the order the library's milestone page shows it
    private void GiveReward(Reward reward)
    {
        // Only the first non-zero field is granted. For example, a Reward with both blueprints and
        // gems gives just the blueprints.
        if (reward.blueprint.blueprintAmount != 0)
        {
            List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;

            // Adds to the player's existing blueprint entry of the same name; if no entry matches,
            // nothing is granted, saved or shown.
            for (int i = 0; i < roomBlueprints.Count; i++)
            {
                if (roomBlueprints[i].blueprintName == reward.blueprint.blueprintName)
                {
                    roomBlueprints[i].blueprintAmount += reward.blueprint.blueprintAmount;
                    blueprintDataHandler.UpdateBlueprintCollection(roomBlueprints[i].blueprintName);
                    // Player data is saved here; the other branches go through CurrencyManager
                    // instead.
                    saveLoadData.SaveData();

                    // For example, an amount of 3 for "Reception" reads "3x Reception blueprints".
                    string popupText = reward.blueprint.blueprintAmount + "x " + reward.blueprint.blueprintName + " blueprints";
                    popupCanvasManager.ActivateCurrencyReceivedPopup(popupText, CurrencyType.Blueprint);
                    break;
                }
            }
        }
        else if (reward.blueprintTicket != 0)
        {
            currencyManager.AddBlueprintTicket(reward.blueprintTicket);
            popupCanvasManager.ActivateCurrencyReceivedPopup(reward.blueprintTicket + "x blueprint tickets", CurrencyType.BlueprintTicket);
        }
        else if (reward.staffTicket != 0)
        {
            currencyManager.AddStaffTicket(reward.staffTicket);
            popupCanvasManager.ActivateCurrencyReceivedPopup(reward.staffTicket + "x staff tickets", CurrencyType.StaffTicket);
        }
        else if (reward.money != 0)
        {
            currencyManager.AddMoney(reward.money);
            // FormatNumber shortens large sums: 250000 shows as "$250K", while 2500 shows as
            // "$2,500".
            popupCanvasManager.ActivateCurrencyReceivedPopup("$" + FormatNumber(reward.money), CurrencyType.Money);
        }
        else if (reward.gem != 0)
        {
            currencyManager.AddGem(reward.gem);
            popupCanvasManager.ActivateCurrencyReceivedPopup(FormatNumber(reward.gem) + " gems", CurrencyType.Gem);
        }
    }
    #endregion

    #region Letters
    /// <summary>
    /// Two named milestones are checked first. Any other name is treated as a room name, and a name
    /// not in the room cache gets RoomType.None, which sends no letter.
    /// </summary>
    private void ProcessMilestoneLetter(string milestoneName)
    {
        if (milestoneName == "Shopping Spree")
        {
            // First visit to the shop: tickets to try the blueprint tab
            mailControlHandler.GenerateBlueprintTicketLetter();
        }
        else if (milestoneName == "High Five")
        {
            // First floor bought after the tutorial: gems for blueprint rolls to fill it
            mailControlHandler.GenerateFirstBlueprintRollLetterAndReward();
        }
        else
        {
            // The first utility room and the first consumer room each bring a letter
            RoomType roomType = GetRoomType(milestoneName);

            // The scan in IsFirstRoomOfType runs only when the room type already matches.
            if (roomType == RoomType.UtilityRoom && IsFirstRoomOfType(milestoneName, roomType))
            {
                mailControlHandler.GenerateFirstUtlityLetterAndReward();
            }
            else if (roomType == RoomType.ConsumerRoom && IsFirstRoomOfType(milestoneName, roomType))
            {
                mailControlHandler.GenerateFirstConsumerLetterAndReward();
            }
        }
    }

    // A room milestone is achieved the first time that room is built
    private bool IsFirstRoomOfType(string milestoneName, RoomType roomType)
    {
        // Returns false if any other achieved milestone names a room of the same type. For
        // example, a second utility room finds the first one and sends no letter. Each name
        // checked runs its own scan of roomSoCache.
        List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

        for (int i = 0; i < milestones.Count; i++)
        {
            if (milestones[i].isAchieved && milestones[i].milestoneName != milestoneName && GetRoomType(milestones[i].milestoneName) == roomType)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Milestone names double as room names here: the name is matched against roomName in
    /// roomSoCache, and no match gives None.
    /// </summary>
    private RoomType GetRoomType(string roomName)
    {
        for (int i = 0; i < soCacheLoader.roomSoCache.Length; i++)
        {
            if (soCacheLoader.roomSoCache[i].roomName == roomName)
            {
                return soCacheLoader.roomSoCache[i].roomType;
            }
        }

        return RoomType.None;
    }
    #endregion

    #region Tutorial
    private void FinishBasicTutorial()
    {
        tutorialControlHandler.DisableFingerTap();
        tutorialControlHandler.DisableFingerTapUI();

        // Read with the mail tutorial that follows the closing lines
        mailControlHandler.GenerateHireStaffLetterAndReward();

        // The closing lines; when they end the tutorial sets isAtFinalSpeechBasicTutorial
        tutorialControlHandler.EnableTutorialSpeech(13, 15);

        overallMenuControlHandler.DisableOrEnableMenuButtons();
    }

    // StaffDataHandler gives the first hire to the receptionist and the second to a doctor
    private void HireTutorialStaff()
    {
        // Random.Range with ints excludes its upper bound, so the argument runs from 0 to 49.
        staffDataHandler.GenerateNewStaff(Random.Range(0, 50));
        // Saved at once, so the hire is stored along with the milestone.
        staffSaveLoadData.SaveEmployeeData();

        // Closing is enabled before the canvas is shown. The component's OnDisable clears the
        // flag, so each showing needs this call again.
        shopMenuControlHandler.staffObtainedCanvas.GetComponent<TapToDisableGamobject>().EnableClosingStaffObtainedCanvas();
        shopMenuControlHandler.staffObtainedCanvas.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Numbers of 100000 and above are divided by 1000, with the remainder dropped, and get a "K";
    /// e.g. 1234567 becomes "1,234K" and 99999 stays "99,999".
    /// </summary>
    private string FormatNumber(int num)
    {
        if (num >= 100000)
        {
            return FormatNumber(num / 1000) + "K";
        }

        return num.ToString("#,0");
    }
}
