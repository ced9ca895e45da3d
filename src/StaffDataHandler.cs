/*
 * Creates, displays, drains and removes hospital staff records kept in the staff list of
 * staffSaveLoadData, and mirrors each change in the UI and in saved player data. The hire paths
 * pick a StaffSO entry, give it a unique random ID and stats from a tier value, and append it to
 * the list before saving. The nine-pull path also walks the new entries one at a time through
 * NextStaffButton. Stamina ticks arrive per floor, and exhausted staff are pulled out of their
 * room through the floor's StaffSpawnerHandler. Termination, collection unlocks and
 * maintenance-room bookkeeping write to the same saved data.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using System.Linq;

public class StaffDataHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private StaffCollectionSaveLoadData staffCollectionSaveLoadData;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private Variables variables;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private StaffPanelHandler staffPanelHandler;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private PerksControlHandler perksControlHandler;
    [SerializeField] private RoomStatusStaffControlHandler roomStatusStaffControlHandler;
    [SerializeField] private GameObject receptionWarningButton;

    /// <summary>
    /// Holds the per-job StaffSO arrays that hires pick from and that icons are looked up in by
    /// staff name.
    /// </summary>
    public SOCacheLoader staffSOCache;

    [Header("Staff Obtained Canvas")]
    [SerializeField] private TextMeshProUGUI staffNameText;
    [SerializeField] private Image staffImage;
    [SerializeField] private ShopMenuControlHandler shopMenuControlHandler;
    [SerializeField] private GameObject staffObtainedAnimationCanvas,
        staff9ObtainedAnimationCanvas,
        staff9ReceivedCanvas,
        staff9ReceivedCompletedCanvas;

    [Header("Stats")]
    [SerializeField] private TextMeshProUGUI knowledgeText;
    [SerializeField] private TextMeshProUGUI fameText;
    [SerializeField] private TextMeshProUGUI staminaText;

    [Header("Staff Termination")]
    [SerializeField] private GameObject staffStatusCanvas;
    [SerializeField] private GameObject terminateStaffCanvas;

    [Header("Staff Star")]
    [SerializeField] private Image starHolder;
    public Sprite oneStar, twoStar, threeStar;

    [Header("Sprite")]
    [SerializeField] private Sprite tiredEM;
    [SerializeField] private Sprite staffTicketSprite;

    [Header("Popup")]
    [SerializeField] private GameObject itemReceivedCanvas;
    [SerializeField] private Image itemIcon;
    [SerializeField] private TextMeshProUGUI itemText;

    /// <summary>
    /// Index into the staff list of the nine-pull entry currently shown. It is set to the list
    /// count before the pull, so it points at the first new staff, and NextStaffButton advances it.
    /// </summary>
    private int staffCountingFor9Staff;

    /// <summary>
    /// Builds the staff panel slots once when the component starts.
    /// </summary>
    private void Start()
    {
        staffPanelHandler.InitializeStaffPanelSlots();
    }



    #region 9Staff
    /// <summary>
    /// Charges the gem cost once, then hires nine staff with a rising tier value. Each pass adds
    /// Random.Range(5, 20), which yields 5 to 19, and the ninth pass is forced to 90. With draws of
    /// 10 each, the first eight get 10, 20 … 80, so five land in the low tier (below 50) and three
    /// in the middle tier. The last always lands in the high tier (90 to 149). The slot check needs
    /// room for all nine before anything is charged.
    /// </summary>
    public void Generate9Staff(int gemCost)
    {

        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        if (staffList.Count + 9 > saveLoadData.playerData.staffSlots)
        {
            overallMenuControlHandler.EnableAndSetErrorText("Staff slot full! Please expand");
        }
        else
        {
            currencyManager.DeductGem(gemCost);

            // Recorded before the loop so it is the index of the first of the nine new staff.
            staffCountingFor9Staff = staffSaveLoadData.staffData.staff.Count;

            int staffStarRan = 0;
            staff9ObtainedAnimationCanvas.SetActive(true);


            for (int i = 0; i < 9; i++)
            {
                staffStarRan += Random.Range(5, 20);

                if (i == 8)
                {
                    staffStarRan = 90;
                }

                GenerateNewStaff(staffStarRan);
            }

            // Saved once, after all nine have been appended, rather than after each hire.
            staffSaveLoadData.SaveEmployeeData();

            // Opens the step-by-step reveal at the first new staff while the summary canvas is
            // filled underneath it.
            staff9ReceivedCanvas.SetActive(true);
            Update9StaffObtainedCanvasUI(staffCountingFor9Staff);
            Update9StaffObtainedCompletedUI();
        }

    }

    /// <summary>
    /// Fills one summary card per child of the canvas's second child, reading the staff list from
    /// Count - 9 onward, so it relies on the nine-pull entries being the last nine in the list.
    /// Card children 1 to 6 hold the icon, name, star image, knowledge, fame and max stamina, in
    /// that order.
    /// </summary>
    public void Update9StaffObtainedCompletedUI()
    {
        staff9ReceivedCompletedCanvas.SetActive(true);

        Transform staffHolder = staff9ReceivedCompletedCanvas.transform.GetChild(1);

        List<Staff> staffList = staffSaveLoadData.staffData.staff;


        int staffListIndex = staffList.Count - 9;

        for (int i = 0; i < staffHolder.childCount; i++)
        {
            Transform iconParentObject = staffHolder.transform.GetChild(i);

            iconParentObject.transform.GetChild(1).GetComponent<Image>().sprite = SearchStaffIcon(staffList[staffListIndex].jobType, staffList[staffListIndex].staffName);

            iconParentObject.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = staffList[staffListIndex].staffName;

            // For generated stats GetStaffStar returns 1 to 3, so the star image is replaced here;
            // any other value would leave the card's existing sprite.
            switch (GetStaffStar(staffList[staffListIndex]))
            {
                case 1:
                    iconParentObject.transform.GetChild(3).GetComponent<Image>().sprite = oneStar;
                    break;
                case 2:
                    iconParentObject.transform.GetChild(3).GetComponent<Image>().sprite = twoStar;
                    break;
                case 3:
                    iconParentObject.transform.GetChild(3).GetComponent<Image>().sprite = threeStar;
                    break;
            }

            iconParentObject.transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = "Knowledge : " + staffList[staffListIndex].staffStats.knowledge;
            iconParentObject.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "Fame : " + staffList[staffListIndex].staffStats.fame;
            iconParentObject.transform.GetChild(6).GetComponent<TextMeshProUGUI>().text = "Max stamina : " + staffList[staffListIndex].staffStats.maxStamina;

            staffListIndex++;

        }
    }

    public void Close9StaffObtainedCompleted()
    {
        soundManager.PlayCancelMenuSFX();
        staff9ReceivedCompletedCanvas.SetActive(false);
    }


    /// <summary>
    /// Maps the job type to the matching StaffSO cache and looks up the sprite by name. None, or a
    /// name not found in the cache, yields null.
    /// </summary>
    private Sprite SearchStaffIcon(SoCacheloader newJobType, string staffName)
    {
        switch (newJobType)
        {
            case SoCacheloader.None:
                break;
            case SoCacheloader.Doctor:
                StaffSO[] doctorCache = staffSOCache.doctorSOCache;
                return LoopThroughStaffCache(doctorCache, staffName);
            case SoCacheloader.Surgeon:
                StaffSO[] surgeonCache = staffSOCache.surgeonSOCache;
                return LoopThroughStaffCache(surgeonCache, staffName);
            case SoCacheloader.Nurse:
                StaffSO[] nurseCache = staffSOCache.nurseSOCache;
                return LoopThroughStaffCache(nurseCache, staffName);
            case SoCacheloader.Misc:
                StaffSO[] miscCache = staffSOCache.miscSoCache;
                return LoopThroughStaffCache(miscCache, staffName);
        }

        return null;
    }

    /// <summary>
    /// Linear scan that returns the sprite of the first entry whose name matches exactly.
    /// </summary>
    private Sprite LoopThroughStaffCache(StaffSO[] staffCache, string staffName)
    {
        for (int i = 0; i < staffCache.Length; i++)
        {
            if (staffName == staffCache[i].staffName)
            {
                return staffCache[i].sprite;
            }
        }

        return null;
    }
    #endregion


    #region Generate Staff
    /// <summary>
    /// Single hire paid in money or gems. The slot check blocks only when the list count equals the
    /// slot count. Payment is taken after the staff is generated, and a currency name other than
    /// "Money" or "Gem" deducts nothing.
    /// </summary>
    public void GenerateStaff(int currencyToDeduct, string currencyName, int starsToGetRan)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        if (staffList.Count == saveLoadData.playerData.staffSlots)
        {
            overallMenuControlHandler.EnableAndSetErrorText("Staff slot full! Please expand");
        }
        else
        {
            GenerateNewStaff(starsToGetRan);

            staffObtainedAnimationCanvas.SetActive(true);
            shopMenuControlHandler.staffObtainedCanvas.SetActive(true);

            if (currencyName == "Money")
            {
                currencyManager.DeductMoney(currencyToDeduct);
            }
            else if (currencyName == "Gem")
            {
                currencyManager.DeductGem(currencyToDeduct);
            }

            staffSaveLoadData.SaveEmployeeData();
        }
    }

    /// <summary>
    /// Chooses the cache by the current list size. An empty list gets the fixed first Misc staff, a
    /// list of one gets a Doctor, and after that one of the four caches is picked evenly. This
    /// makes the first two hires predictable while later hires are random.
    /// </summary>
    public void GenerateNewStaff(int starsToGetRan)
    {
        if (staffSaveLoadData.staffData.staff.Count == 1)
        {
            GenerateStaffFromCache(staffSOCache.doctorSOCache, SoCacheloader.Doctor, false, starsToGetRan);
        }
        else if (staffSaveLoadData.staffData.staff.Count == 0)
        {
            GenerateStaffFromCache(staffSOCache.miscSoCache, SoCacheloader.Misc, true, starsToGetRan);
        }
        else
        {

            // Unity's integer Random.Range excludes the upper bound, so this gives 1 to 4, one
            // value per case.
            int randomSOCache = Random.Range(1, 5);

            switch (randomSOCache)
            {
                case 1:
                    GenerateStaffFromCache(staffSOCache.doctorSOCache, SoCacheloader.Doctor, false, starsToGetRan);
                    break;

                case 2:
                    GenerateStaffFromCache(staffSOCache.surgeonSOCache, SoCacheloader.Surgeon, false, starsToGetRan);
                    break;

                case 3:
                    GenerateStaffFromCache(staffSOCache.nurseSOCache, SoCacheloader.Nurse, false, starsToGetRan);
                    break;

                case 4:
                    GenerateStaffFromCache(staffSOCache.miscSoCache, SoCacheloader.Misc, false, starsToGetRan);
                    break;

            }
        }

    }

    /// <summary>
    /// Ticket-paid hire where the caller picks the job type instead of the random cache choice made
    /// by GenerateNewStaff. Tickets are deducted and the data saved after the staff has been
    /// appended.
    /// </summary>
    public void GenerateSpecificStaff(SoCacheloader jobType, int ticketToDeduct, int starsToGetRan)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        if (staffList.Count == saveLoadData.playerData.staffSlots)
        {
            overallMenuControlHandler.EnableAndSetErrorText("Staff slot full! Please expand");
        }
        else
        {
            switch (jobType)
            {
                case SoCacheloader.Doctor:
                    GenerateStaffFromCache(staffSOCache.doctorSOCache, SoCacheloader.Doctor, false, starsToGetRan);
                    break;
                case SoCacheloader.Nurse:
                    GenerateStaffFromCache(staffSOCache.nurseSOCache, SoCacheloader.Nurse, false, starsToGetRan);
                    break;
                case SoCacheloader.Surgeon:
                    GenerateStaffFromCache(staffSOCache.surgeonSOCache, SoCacheloader.Surgeon, false, starsToGetRan);
                    break;
                case SoCacheloader.Misc:
                    GenerateStaffFromCache(staffSOCache.miscSoCache, SoCacheloader.Misc, false, starsToGetRan);
                    break;
            }

            shopMenuControlHandler.staffObtainedCanvas.SetActive(true);
            currencyManager.DeductStaffTicket(ticketToDeduct);
            staffSaveLoadData.SaveEmployeeData();
            staffObtainedAnimationCanvas.SetActive(true);
        }
    }

    /// <summary>
    /// Adds a Misc staff for every miscellaneous cache entry named "SGA", using tier value 60,
    /// which gives middle-tier stats. It skips the slot check, the collection unlock and the popup,
    /// and it saves once per match inside the loop.
    /// </summary>
    public void GenerateSecurityGuard()
    {
        StaffSO[] staffCaches = staffSOCache.miscSoCache;

        for (int i = 0; i < staffCaches.Length; i++)
        {
            if (staffCaches[i].staffName == "SGA")
            {
                JobTitle newJobTitle = staffCaches[i].jobTitle;
                Staff newMisc = new Staff(staffCaches[i].staffName, SoCacheloader.Misc, newJobTitle);

                GenerateAndSetEmployeeID(newMisc);
                GenerateStatsForEmployee(newMisc, 60);

                staffSaveLoadData.staffData.staff.Add(newMisc);
                staffSaveLoadData.SaveEmployeeData();
            }
        }
    }

    /// <summary>
    /// Adds a staff from the special cache by exact name with tier value 9999, which fixes max
    /// stamina at 999 so that ProcessStaffStamina skips them. It stores the job type as Misc
    /// whatever the entry and unlocks the collection entry. It also enables tap-to-close on the
    /// obtained canvas before showing it.
    /// </summary>
    public void GenerateSpecialStaff(string newName)
    {
        StaffSO[] staffCaches = staffSOCache.specialStaffSOCache;

        for (int i = 0; i < staffCaches.Length; i++)
        {
            if (staffCaches[i].staffName == newName)
            {
                JobTitle newJobTitle = staffCaches[i].jobTitle;
                Staff newMisc = new Staff(staffCaches[i].staffName, SoCacheloader.Misc, newJobTitle);

                GenerateAndSetEmployeeID(newMisc);
                GenerateStatsForEmployee(newMisc, 9999);

                staffSaveLoadData.staffData.staff.Add(newMisc);
                staffSaveLoadData.SaveEmployeeData();

                UpdateStaffCollectionData(staffCaches[i].staffName);

                shopMenuControlHandler.staffObtainedCanvas.GetComponent<TapToDisableGamobject>().EnableClosingStaffObtainedCanvas();

                SetStaffPopupCanvasNameAndImage(newMisc, i, staffCaches);

                shopMenuControlHandler.staffObtainedCanvas.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shared core of the random hires: it picks an entry, builds the Staff, gives it an ID and
    /// stats, and appends it. It then fills the single-staff popup and unlocks the collection
    /// entry. It does not save; callers save after it returns.
    /// </summary>
    private void GenerateStaffFromCache(StaffSO[] staffSO, SoCacheloader newJobType, bool isFirstStaff, int starsToGetRan)
    {
        int randomStaff = Random.Range(0, staffSO.Length);

        // For the first hire, the random pick is replaced by the index of the entry named "Amelia"
        // (the last one if several match). If none matches, the random pick stands.
        if (isFirstStaff == true)
        {
            for (int i = 0; i < staffSO.Length; i++)
            {
                if (staffSO[i].staffName == "Amelia")
                {
                    randomStaff = i;
                }
            }
        }

        JobTitle newJobTitle = staffSO[randomStaff].jobTitle;
        Staff newStaff = new Staff(staffSO[randomStaff].staffName, newJobType, newJobTitle);

        // The ID is drawn before the new staff is added, so the uniqueness check compares only
        // against staff already in the list.
        GenerateAndSetEmployeeID(newStaff);
        GenerateStatsForEmployee(newStaff, starsToGetRan);

        staffSaveLoadData.staffData.staff.Add(newStaff);
        SetStaffPopupCanvasNameAndImage(newStaff, randomStaff, staffSO);
        UpdateStaffCollectionData(staffSO[randomStaff].staffName);
    }

    /// <summary>
    /// Turns a tier value into stats: below 50 gives the low tier, 50 to 89 the middle tier and 90
    /// to 149 the high tier. 9999 or more gives the high tier with max stamina pinned at 999.
    /// Current stamina starts full, and staffMainStats gets its own new StaffStats holding the
    /// generated values.
    /// </summary>
    private void GenerateStatsForEmployee(Staff newStaff, int starsToGetRan)
    {
        if (starsToGetRan < 50)
        {
            newStaff.staffStats.knowledge = Random.Range(30, 40);
            newStaff.staffStats.fame = Random.Range(5, 10);
            newStaff.staffStats.maxStamina = Random.Range(30, 40);
        }
        else if (starsToGetRan >= 50 && starsToGetRan < 90)
        {
            newStaff.staffStats.knowledge = Random.Range(60, 100);
            newStaff.staffStats.fame = Random.Range(10, 20);
            newStaff.staffStats.maxStamina = Random.Range(60, 80);
        }
        else if (starsToGetRan >= 90 && starsToGetRan < 150)
        {
            newStaff.staffStats.knowledge = Random.Range(200, 260);
            newStaff.staffStats.fame = Random.Range(20, 40);
            newStaff.staffStats.maxStamina = Random.Range(100, 130);
        }
        else if (starsToGetRan >= 9999)
        {
            newStaff.staffStats.knowledge = Random.Range(200, 260);
            newStaff.staffStats.fame = Random.Range(20, 40);
            newStaff.staffStats.maxStamina = 999;
        }

        newStaff.stamina = newStaff.staffStats.maxStamina;
        newStaff.staffMainStats = new StaffStats(newStaff.staffStats.knowledge, newStaff.staffStats.fame, newStaff.staffStats.maxStamina);
    }

    #region For Staff Obtained Canvas

    /// <summary>
    /// Picks a stat's text color. Normal values are white on a dark background or black on a bright
    /// one. Values at or above the rarity thresholds (knowledge 230, fame 25, max stamina 120) turn
    /// orange, in a darker shade on bright backgrounds. For example, a knowledge of 240 on a dark
    /// background returns (1, 0.7, 0.16).
    /// </summary>
    public Color ChangeStaffStatsTextColor(int newStats, StaffStatsType newStatsType, bool brightBackground)
    {
        if (brightBackground is false)
        {
            switch (newStatsType)
            {
                case StaffStatsType.None:
                    return new Color(1f, 1f, 1f, 1f);

                case StaffStatsType.Knowledge:
                    return newStats < 230 ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 0.7f, 0.16f);

                case StaffStatsType.Fame:
                    return newStats < 25 ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 0.7f, 0.16f);

                case StaffStatsType.MaxStamina:
                    return newStats < 120 ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 0.7f, 0.16f);

                default:
                    return new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            switch (newStatsType)
            {
                case StaffStatsType.None:
                    return new Color(0, 0, 0, 1f);

                case StaffStatsType.Knowledge:
                    return newStats < 230 ? new Color(0, 0, 0, 1f) : new Color(0.9f, 0.46f, 0.08f);

                case StaffStatsType.Fame:
                    return newStats < 25 ? new Color(0, 0, 0, 1f) : new Color(0.9f, 0.46f, 0.08f);

                case StaffStatsType.MaxStamina:
                    return newStats < 120 ? new Color(0, 0, 0, 1f) : new Color(0.9f, 0.46f, 0.08f);

                default:
                    return new Color(0, 0, 0, 1f);
            }
        }
    }

    /// <summary>
    /// Uses the same thresholds as ChangeStaffStatsTextColor, so a stat counts as rare exactly when
    /// it would be drawn in orange. Keep the two in step if either changes.
    /// </summary>
    public bool GetStaffStatsRarity(int newStats, StaffStatsType newStaffStatsType)
    {
        switch (newStaffStatsType)
        {
            case StaffStatsType.None:
                return false;

            case StaffStatsType.Knowledge:
                return newStats < 230 ? false : true;

            case StaffStatsType.Fame:
                return newStats < 25 ? false : true;

            case StaffStatsType.MaxStamina:
                return newStats < 120 ? false : true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Draws an ID from 1 to 9999. On a clash with any existing staff it starts over through
    /// recursion until a free value is found. Zero is never produced, which keeps IDs apart from
    /// the 0 that room slots use for empty.
    /// </summary>
    private void GenerateAndSetEmployeeID(Staff newEmployee)
    {
        int newID = Random.Range(1, 10000);
        List<int> iDInList = new List<int>();

        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            iDInList.Add(staffList[i].staffID);
        }

        for (int i = 0; i < iDInList.Count; i++)
        {
            if (iDInList[i] == newID)
            {
                GenerateAndSetEmployeeID(newEmployee);
                return;
            }
        }

        newEmployee.staffID = newID;
    }

    /// <summary>
    /// Fills the single-staff obtained popup from the cache entry at cacheIndex and from the
    /// staff's generated stats.
    /// </summary>
    private void SetStaffPopupCanvasNameAndImage(Staff newStaff, int cacheIndex, StaffSO[] staffCaches)
    {
        staffNameText.text = staffCaches[cacheIndex].staffName;

        StaffStats newStats = newStaff.staffStats;

        knowledgeText.text = newStats.knowledge.ToString();
        fameText.text = newStats.fame.ToString();

        // A max stamina of 999 marks unlimited stamina, and the popup shows it as 0 rather than as
        // a number.
        if (newStats.maxStamina == 999)
        {
            staminaText.text = 0.ToString();
        }
        else
        {
            staminaText.text = newStats.maxStamina.ToString();
        }

        if (GetStaffStar(newStaff) == 3)
        {
            starHolder.sprite = threeStar;
        }
        else if (GetStaffStar(newStaff) == 2)
        {
            starHolder.sprite = twoStar;
        }
        else if (GetStaffStar(newStaff) == 1)
        {
            starHolder.sprite = oneStar;
        }

        staffImage.sprite = staffCaches[cacheIndex].sprite;

    }

    /// <summary>
    /// Stars come from knowledge plus max stamina: 300 or more gives 3, 120 or more gives 2, and
    /// anything less gives 1. With the generated ranges, the low tier sums to 60–78 (1 star), the
    /// middle tier to 120–178 (2 stars) and the high tier to 300–388 (3 stars), so the star count
    /// matches the tier.
    /// </summary>
    public int GetStaffStar(Staff newStaff)
    {
        StaffStats newStats = newStaff.staffStats;

        if (newStats.knowledge + newStats.maxStamina >= 300)
        {
            return 3;
        }
        else if (newStats.knowledge + newStats.maxStamina >= 120)
        {
            return 2;
        }
        else if (newStats.knowledge + newStats.maxStamina < 120)
        {
            return 1;
        }

        return 0;
    }

    #endregion

    #endregion


    #region Staff Stamina
    // Process staff stamina by checking all the employees. If the employee is working on 
    // the given floor number, then minus stamina by 1. When the stamina runs out, the 
    // employee is removed from the room and it will be updated in the UI

    public void ProcessStaffStamina(int floorNumber)
    {
        // Only staff on this floor in the MiniHospital count. Every decrement is saved at once
        // rather than at the end of the loop.
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].floorNumber == floorNumber && staffList[i].hospitalType == HospitalType.MiniHospital)
            {

                // Staff with max stamina 999 or more, such as the special staff, never lose
                // stamina here.
                if (staffList[i].staffMainStats.maxStamina >= 999)
                {
                    continue;
                }

                if (staffList[i].stamina > 1)
                {
                    staffList[i].stamina--;
                    staffSaveLoadData.SaveEmployeeData();
                    // Called after the decrement so the emote reflects the new value; for example,
                    // stamina 6 drops to 5 and the tired emote appears.
                    ActivateTiredEmote(staffList[i], floorNumber);
                }
                else if (staffList[i].stamina <= 1)
                {
                    staffList[i].stamina--;

                    // The room's third child holds the StaffSpawnerHandler that manages the
                    // floor's staff objects.
                    StaffSpawnerHandler staffSpawnerHandler =
                        floorDataHandler.rooms[floorNumber].transform.GetChild(2).GetComponent<StaffSpawnerHandler>();

                    staffSpawnerHandler.RemoveEmployeeOnFloor(staffList[i].staffID);

                    // The slot index drives both the spawner's data update and which side of the
                    // room status UI is cleared.
                    int staffIndex = FindStaffIndexInPlayerFile(floorNumber, staffList[i].staffID);

                    staffSpawnerHandler.ProcessPlayerDataAndStaffData(staffList[i].staffID, staffIndex, floorNumber, false);

                    // Floor 0 is the reception, so its warning button is refreshed when it loses
                    // staff.
                    if (floorNumber == 0)
                    {
                        topMenuControlHandler.EnableOrDisableReceptionWarningButton();
                    }

                    floorDataHandler.rooms[floorNumber].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();

                    UpdateRoomStatusUIIfFloorSelected(floorNumber, staffIndex);


                    // Plays the warning only when both reception slots hold 0, the empty-slot
                    // value.
                    if (saveLoadData.playerData.floors[0].room.staffID[0] == 0
                        && saveLoadData.playerData.floors[0].room.staffID[1] == 0)
                    {
                        soundManager.PlayReceptionEmptySFX();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Staff objects under the room's first child are named by staff ID. The tired emote shows
    /// while stamina is 1 to 5 and is cleared otherwise.
    /// </summary>
    private void ActivateTiredEmote(Staff staffData, int newFloorNumber)
    {
        if (staffData.stamina <= 5 && staffData.stamina > 0)
        {
            Transform staffHolder = floorDataHandler.rooms[newFloorNumber].transform.GetChild(0);

            for (int i = 0; i < staffHolder.childCount; i++)
            {
                if (staffHolder.transform.GetChild(i).name == staffData.staffID.ToString())
                {
                    staffHolder.transform.GetChild(i).GetComponent<StaffMovementController>().ActivateEmote(tiredEM);
                }
            }
        }
        else
        {
            Transform staffHolder = floorDataHandler.rooms[newFloorNumber].transform.GetChild(0);

            for (int i = 0; i < staffHolder.childCount; i++)
            {
                if (staffHolder.transform.GetChild(i).name == staffData.staffID.ToString())
                {
                    staffHolder.transform.GetChild(i).GetComponent<StaffMovementController>().DeactivateEmote();
                }
            }
        }
    }

    /// <summary>
    /// Only touches the room status panel when it is showing this floor of the MiniHospital; slot 0
    /// is the left side and slot 1 the right.
    /// </summary>
    private void UpdateRoomStatusUIIfFloorSelected(int floorNumber, int staffIndex)
    {
        if (FloorDataHandler.currentFloorSelected == floorNumber && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            if (staffIndex == 0)
            {
                roomStatusStaffControlHandler.RemoveLeftStaffSlotUI();
            }
            else if (staffIndex == 1)
            {
                roomStatusStaffControlHandler.RemoveRightStaffSlotUI();
            }
        }
    }

    /// <summary>
    /// Returns the slot of the ID in the floor's room staffID array, or 0 when the ID is absent, so
    /// a missing ID is treated like the left slot.
    /// </summary>
    public int FindStaffIndexInPlayerFile(int floorNumber, int staffID)
    {
        for (int i = 0; i < floorDataHandler.saveLoadData.playerData.floors[floorNumber].room.staffID.Length; i++)
        {
            if (floorDataHandler.saveLoadData.playerData.floors[floorNumber].room.staffID[i] == staffID)
            {
                return i;
            }
        }

        return 0;
    }

    #endregion


    #region Terminate

    /// <summary>
    /// Opens the termination confirmation only when the selected staff has floorNumber 999, the
    /// unassigned value. Staff still placed in a room get an error popup instead.
    /// </summary>
    public void TerminateButton()
    {
        soundManager.PlaySelectMenuSFX();

        List<Staff> staffData = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffData.Count; i++)
        {
            if (staffData[i].staffID == FloorSelectionMenuHandler.StaffIDSelected)
            {
                if (staffData[i].floorNumber != 999)
                {
                    popupCanvasManager.ActivatePopupError("Please remove staff from room");
                    break;
                }

                terminateStaffCanvas.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Removes the selected staff from the list, saves, and grants staff tickets scaled by the perk
    /// multiplier, rounded to the nearest whole ticket: a multiplier of 1.4 gives 1 and 1.6 gives
    /// 2.
    /// </summary>
    public void ConfirmTerminateStaffButton()
    {
        soundManager.PlaySelectMenuSFX();

        terminateStaffCanvas.SetActive(false);
        staffStatusCanvas.SetActive(false);

        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].staffID == FloorSelectionMenuHandler.StaffIDSelected)
            {
                staffList.RemoveAt(i);
            }
        }

        staffSaveLoadData.SaveEmployeeData();

        int staffTicketToAdd = Mathf.RoundToInt(1 * perksControlHandler.GetStaffI());

        floorDataHandler.saveLoadData.playerData.staffTicket += staffTicketToAdd;

        floorDataHandler.saveLoadData.SaveData();

        topMenuControlHandler.UpdateStaffTicketTopUI();

        staffPanelHandler.UpdateStaffSlot();

        PopupStaffTicketRewardCanvas(staffTicketToAdd);
    }

    public void CancelTerminateStaffButton()
    {
        soundManager.PlayCancelMenuSFX();

        terminateStaffCanvas.SetActive(false);
    }
    #endregion


    #region Staff UI Animation
    /// <summary>
    /// Reuses the generic item-received popup for the ticket reward, resizing the icon to 70 by 36
    /// for the ticket sprite.
    /// </summary>
    private void PopupStaffTicketRewardCanvas(int newTicket)
    {
        itemReceivedCanvas.SetActive(true);
        itemIcon.sprite = staffTicketSprite;
        itemIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 36);
        itemText.text = newTicket + " Staff ticket";
    }

    /// <summary>
    /// Fills the one-at-a-time reveal canvas for the staff at staffIndex. Child 1 holds the icon
    /// and child 3 the stars. Child 2 holds the name followed by the knowledge, fame and max
    /// stamina texts, each colored for a dark background.
    /// </summary>
    private void Update9StaffObtainedCanvasUI(int staffIndex)
    {
        Staff newStaff = staffSaveLoadData.staffData.staff[staffIndex];

        staff9ReceivedCanvas.transform.GetChild(1).GetComponent<Image>().sprite = SearchStaffIcon(newStaff.jobType, newStaff.staffName);

        staff9ReceivedCanvas.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>()
            .text = newStaff.staffName;

        if (GetStaffStar(newStaff) == 3)
        {
            staff9ReceivedCanvas.transform.GetChild(3).GetComponent<Image>().sprite = threeStar;
        }
        else if (GetStaffStar(newStaff) == 2)
        {
            staff9ReceivedCanvas.transform.GetChild(3).GetComponent<Image>().sprite = twoStar;
        }
        else if (GetStaffStar(newStaff) == 1)
        {
            staff9ReceivedCanvas.transform.GetChild(3).GetComponent<Image>().sprite = oneStar;
        }

        StaffStats newStats = newStaff.staffStats;

        staff9ReceivedCanvas.transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>()
            .text = newStats.knowledge.ToString();

        staff9ReceivedCanvas.transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>()
            .color = ChangeStaffStatsTextColor(newStats.knowledge, StaffStatsType.Knowledge, false);

        staff9ReceivedCanvas.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>()
            .text = newStaff.staffStats.fame.ToString();

        staff9ReceivedCanvas.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>()
            .color = ChangeStaffStatsTextColor(newStats.fame, StaffStatsType.Fame, false);

        staff9ReceivedCanvas.transform.GetChild(2).transform.GetChild(3).GetComponent<TextMeshProUGUI>()
            .text = newStaff.staffStats.maxStamina.ToString();

        staff9ReceivedCanvas.transform.GetChild(2).transform.GetChild(3).GetComponent<TextMeshProUGUI>()
            .color = ChangeStaffStatsTextColor(newStats.maxStamina, StaffStatsType.MaxStamina, false);
    }

    /// <summary>
    /// Advances the reveal to the next new staff and fires the "LeafSwirl" animation trigger. It
    /// closes the canvas once the last entry of the list has been shown.
    /// </summary>
    public void NextStaffButton()
    {
        int staffListCount = staffSaveLoadData.staffData.staff.Count;

        if (staffCountingFor9Staff == staffListCount - 1)
        {
            soundManager.PlayMultiPullCompleteSFX();
            staff9ReceivedCanvas.SetActive(false);
        }
        else
        {
            staffCountingFor9Staff++;
            staff9ReceivedCanvas.GetComponent<Animator>()
                .SetTrigger("LeafSwirl");

            Update9StaffObtainedCanvasUI(staffCountingFor9Staff);
        }
    }

    /// <summary>
    /// Closes the reveal at once; the summary canvas opened in Generate9Staff already lists all
    /// nine.
    /// </summary>
    public void SkipStaffObtainedAnimationButton()
    {
        soundManager.PlayMultiPullCompleteSFX();

        staff9ReceivedCanvas.SetActive(false);
    }

    #endregion


    #region Staff Collection Data
    /// <summary>
    /// Unlocks the first collection entry with this name and saves only when it was still locked.
    /// Names already unlocked or not present change nothing.
    /// </summary>
    private void UpdateStaffCollectionData(string staffName)
    {
        List<StaffCollection> staffCollections = staffCollectionSaveLoadData.staffCollectionData.staffCollections;

        for (int i = 0; i < staffCollections.Count; i++)
        {
            if (staffCollections[i].staffName == staffName)
            {
                if (staffCollections[i].isUnlocked is true)
                {
                    return;
                }
                else if (staffCollections[i].isUnlocked is false)
                {
                    staffCollections[i].isUnlocked = true;
                    staffCollectionSaveLoadData.SaveStaffCollectionData();
                    return;
                }
            }
        }
    }

    #endregion

    #region Maintenance Room

    /// <summary>
    /// Each value in a staff's floorMaintained list is a floor index, or 999 for an empty entry.
    /// This clears the maintenance staff ID on every floor the staff covers, then rebuilds the list
    /// as roomRank empty entries; for example, roomRank 3 gives [999, 999, 999].
    /// </summary>
    public void ResetStaffFloorMaintainedData(int staffIndex, int roomRank)
    {
        List<Floor> floorData = saveLoadData.playerData.floors;
        List<int> floorMaintained = staffSaveLoadData.staffData.staff[staffIndex].floorMaintained;

        for (int i = 0; i < floorMaintained.Count; i++)
        {
            if (floorMaintained[i] != 999)
            {
                floorData[floorMaintained[i]].room.staffID_MaintenanceRoom = 0;
            }
        }

        floorMaintained.Clear();

        for (int i = 0; i < roomRank; i++)
        {
            floorMaintained.Add(999);
        }

        staffSaveLoadData.SaveEmployeeData();
        saveLoadData.SaveData();
    }

    /// <summary>
    /// For the four maintenance room types on the selected floor, gives each assigned staff (ID not
    /// 0) one more empty floorMaintained entry, so the list grows with the room's rank.
    /// </summary>
    public void UpdateStaffFloorMaintainedDataForRoomUpgrade()
    {
        Floor floorData = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected];
        string roomName = floorData.room.roomName;

        if (roomName == "Accounting Room" || roomName == "Janitors Room" || roomName == "Laundry Room" || roomName == "Security Room")
        {
            if (floorData.room.staffID[0] != 0)
            {
                AddStaffMaintainedFloorDataList(floorData.room.staffID[0]);
            }

            if (floorData.room.staffID[1] != 0)
            {
                AddStaffMaintainedFloorDataList(floorData.room.staffID[1]);
            }
        }

        staffSaveLoadData.SaveEmployeeData();
    }

    /// <summary>
    /// Appends only to the first staff whose ID matches.
    /// </summary>
    private void AddStaffMaintainedFloorDataList(int newStaffID)
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].staffID == newStaffID)
            {
                staffList[i].floorMaintained.Add(999);
                return;
            }
        }
    }

    /// <summary>
    /// Scans all floors rather than the staff's floorMaintained list, so every floor pointing at
    /// this ID is cleared before the single save.
    /// </summary>
    public void ResetStaffMaintainedIDInFloorData(int newStaffID)
    {
        List<Floor> floorData = saveLoadData.playerData.floors;

        for (int i = 0; i < floorData.Count; i++)
        {
            if (floorData[i].room.staffID_MaintenanceRoom == newStaffID)
            {
                floorData[i].room.staffID_MaintenanceRoom = 0;
            }
        }

        saveLoadData.SaveData();
    }

    #endregion
}
