/*
 * Runs the quest loop: a countdown in Update spawns random quests tied to a staffed room floor,
 * and up to three wait unaccepted in a notification list. The player accepts or declines them, and
 * an accepted quest takes one of its floor room's two quest item slots. Collecting the item from
 * that slot marks the quest completed, and completing it on the status page pays its single
 * reward. All quest state lives in questSaveLoadData.questData (the quests list plus the
 * totalQuestAccepted and totalQuestNotAccepted counters), which each method that changes it keeps
 * in step by hand and saves at once; room slots in saveLoadData are saved the same way. Buttons
 * find their quest by position: questIndex counts only unaccepted quests and the status page row
 * counts only accepted ones, each mapped back to a raw list index by walking the list.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Scene component wired up in the inspector. The two counters in questData are not derived from
/// the list, so any code that adds or removes quests must adjust them to match, as the methods here
/// do. A room questID of 0 means an empty slot, which is why generated IDs start at 1.
/// </summary>
public class QuestDataHandler : MonoBehaviour
{
    #region REFERENCES
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private QuestSaveLoadData questSaveLoadData;
    [SerializeField] private PatientSaveLoadData patientSaveLoadData;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;

    [SerializeField] private MilestoneDataHandler milestoneDataHandler;
    [SerializeField] private MailControlHandler mailControlHandler;
    [SerializeField] private TutorialControlHandler tutorialControlHandler;

    [SerializeField] private SOCacheLoader soCacheLoader;

    [SerializeField] private GameObject questNotificationList;
    [SerializeField] private GameObject questList;

    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;

    [SerializeField] private TextMeshProUGUI numberOfQuestText;
    [SerializeField] private Image questButtonNotificationIcon;
    [SerializeField] private Sprite questAcceptedNotCompletedSprite;
    [SerializeField] private Sprite questAcceptedAndCompletedSprite;

    [SerializeField] private TopMenuControlHandler topMenuControlHandler;

    [SerializeField] private GameObject noNewQuestText;

    [SerializeField] private SoundManager soundManager;

    [SerializeField] private Animator questNotifAnim;

    [SerializeField] private SystemMenuControlHandler systemMenuControlHandler;
    [SerializeField] private PerksControlHandler perksControlHandler;
    #endregion

    #region QUEST ACCEPTANCE

    [Header("Quest Acceptance")]
    [SerializeField] private GameObject questAcceptanceCanvas;

    [SerializeField] private Image questItemIcon;
    [SerializeField] private TextMeshProUGUI questNameText;
    [SerializeField] private TextMeshProUGUI questDescriptionText;
    [SerializeField] private TextMeshProUGUI questRewardText;
    [SerializeField] private Image questRewardIcon;

    #endregion

    #region ROOM STATUS

    [Header("Room Status")]

    [SerializeField] private Image leftQuestItemIcon;
    [SerializeField] private Image RightQuestItemIcon;

    [SerializeField] private GameObject questItemSelectedButton;

    #endregion

    #region QUEST STATUS PAGE

    [Header("QuestStatusPage")]
    [SerializeField] private GameObject questStatusPageCanvas;

    [SerializeField] private TextMeshProUGUI questNameText_StatusPage;
    [SerializeField] private TextMeshProUGUI questDescriptionText_StatusPage;
    [SerializeField] private Image questItemIcon_StatusPage;
    [SerializeField] private TextMeshProUGUI questRewardText_StatusPage;
    [SerializeField] private Image questRewardIcon_StatusPage;

    [SerializeField] private Sprite questCompletedSprite;
    [SerializeField] private Sprite questNotCompletedSprite;

    #endregion

    #region REWARD RECEIVED CANVAS

    [Header("Reward Received Canvas")]
    [SerializeField] GameObject currencyReceivedCanvas;

    [SerializeField] Image currencyReceivedIcon;
    [SerializeField] TextMeshProUGUI currencyReceivedText;

    [SerializeField] Sprite gemBulkSprite;
    [SerializeField] Sprite moneyBulkSprite;
    [SerializeField] Sprite blueprintBulkSprite;

    #endregion

    #region REWARD ICON SPRITE

    [Header("RewardIconSprite")]
    [SerializeField] private Sprite moneySprite;
    [SerializeField] private Sprite gemSprite;
    [SerializeField] private Sprite staffTicketSprite;
    [SerializeField] private Sprite blueprintTicketSprite;

    #endregion

    /// <summary>
    /// Raw index into questData.quests of the quest shown on the status page;
    /// UpdateQuestStatusPageUI sets it and CompleteQuestButton reads it, so the list must not
    /// change between the two.
    /// </summary>
    private int _questStatusPageIndex;
    /// <summary>
    /// Position among unaccepted quests only (0 to 2), set by Quest0Button to Quest2Button to match
    /// the k-th active notification child.
    /// </summary>
    private int questIndex;
    /// <summary>
    /// Countdown to the next spawn attempt; Update subtracts twice the frame time, so a value of 60
    /// to 89 lasts about 30 to 44.5 seconds.
    /// </summary>
    private float questSpawnCounter;

    #region MONOBEHAVIOURS
    /// <summary>
    /// Starts the spawn countdown, then syncs the notification list and quest button badge with the
    /// loaded quest data.
    /// </summary>
    void Start()
    {
        questSpawnCounter = RandomizeQuestSpawnCounter();
        ProcessQuestNotificationPopup();
        ProcessQuestBottomButtonNotificationIcon();
    }

    /// <summary>
    /// Shows one notification child per unaccepted quest, in list order, capped at the three
    /// children used here. All three are hidden first so stale entries vanish after an accept,
    /// decline or delete.
    /// </summary>
    void ProcessQuestNotificationPopup()
    {
        questNotificationList.transform.GetChild(0).gameObject.SetActive(false);
        questNotificationList.transform.GetChild(1).gameObject.SetActive(false);
        questNotificationList.transform.GetChild(2).gameObject.SetActive(false);

        int notificationListIndex = 0;
        for (int i = 0; i < questSaveLoadData.questData.quests.Count; i++)
        {
            if (questSaveLoadData.questData.quests[i].isAccepted == false)
            {
                // The k-th child shown stands for the k-th unaccepted quest, the same counting
                // AcceptQuest, DeclineQuest and UpdateQuestAcceptanceUI apply to questIndex.
                questNotificationList.transform.GetChild(notificationListIndex).gameObject.SetActive(true);
                notificationListIndex++;
                if (notificationListIndex == 3) break;
            }
        }
    }

    void Update()
    {
        questSpawnCounter -= Time.deltaTime * 2f;
        // Each path through GenerateRandomQuest rerolls the counter, so a failed attempt waits a
        // full new interval instead of retrying every frame.
        if (questSpawnCounter <= 0) GenerateRandomQuest();
    }

    /// <summary>
    /// Makes one attempt to spawn a quest for a random floor. It succeeds only if the room there is
    /// built and has staff, the player has at least 9 floors and some patients, no Shop, Lift or
    /// system menu is open, a QuestSO exists for that room name, and fewer than two quests already
    /// sit on that floor.
    /// </summary>
    void GenerateRandomQuest()
    {
        if (questSaveLoadData.questData.totalQuestNotAccepted == 3) questSpawnCounter = RandomizeQuestSpawnCounter();//No spawn quest, if there are 3 quest on notification sceen
        else
        {
            string randomRoomName = string.Empty;
            // Placeholder; it is only read after the loop below has replaced it with a QuestSO
            // matching the room.
            QuestSO questRewardSO = soCacheLoader.questSoCache[0];

            List<Floor> floors = saveLoadData.playerData.floors;

            // Integer Random.Range excludes its upper bound, so with 10 floors this gives an index
            // from 0 to 8.
            int randomFloorNumber = UnityEngine.Random.Range(0, floors.Count - 1);

            List<int> validQuestFloor = new List<int>();
            List<int> validQuestIndex = new List<int>();

            // Floors with these room names get no quests.
            if (floors[randomFloorNumber].room.roomName != "EmptyFloor" && floors[randomFloorNumber].room.roomName != "Construction")
            {
                //Added valid index to list -> makesure there are a quest for the generated room below
                for (int i = 0; i < soCacheLoader.questSoCache.Length; i++)
                { 
                    if (soCacheLoader.questSoCache[i].roomName == floors[randomFloorNumber].room.roomName)
                    {
                        validQuestIndex.Add(i);
                    }
                }

                // The conditions inside do not depend on i, so this loop acts as one check made at
                // the first QuestSO naming the room; validQuestFloor gets at most one entry.
                for (int i = 0; i < soCacheLoader.questSoCache.Length; i++)
                {
                    if (soCacheLoader.questSoCache[i].roomName == floors[randomFloorNumber].room.roomName)
                    {
                        // At least one of the room's two staff slots must be filled, 0 meaning
                        // empty.
                        if (floors[randomFloorNumber].room.staffID[0] != 0 || floors[randomFloorNumber].room.staffID[1] != 0)
                        { 
                            if (saveLoadData.playerData.floors.Count >= 9 && patientSaveLoadData.patientData.patients.Count > 0 
                                && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Lift && systemMenuControlHandler.GetIsInSystemMenu() == false)
                            {
                                randomRoomName = floors[randomFloorNumber].room.roomName;
                                // Picks uniformly among the matching QuestSOs gathered above, e.g.
                                // three matches give an index of 0, 1 or 2.
                                int randomQuestIndex = UnityEngine.Random.Range(0, validQuestIndex.Count);
                                questRewardSO = soCacheLoader.questSoCache[validQuestIndex[randomQuestIndex]];
                                validQuestFloor.Add(randomFloorNumber);
                                break;
                            }
                        }
                    }
                }
            }

            // Empty when any check above failed; the counter is then just rerolled.
            if (validQuestFloor.Count > 0)
            {
                int newQuestfloorNumber = validQuestFloor[0];
                bool questDataIsValid = true;

                //To make sure that there are not more than 2 quest spawning on same floor
                List<Quest> quests = questSaveLoadData.questData.quests;
                // Counts accepted and unaccepted quests alike; reaching 2 rejects the spawn, which
                // keeps each floor within the two questID slots its room has for AcceptQuest.
                int numberOfQuestOnSameFloor = 0;
                for (int i = 0; i < quests.Count; i++)
                {
                    if (quests[i].floorNumber == newQuestfloorNumber)
                        numberOfQuestOnSameFloor++;

                    if (numberOfQuestOnSameFloor == 2)
                    {
                        questDataIsValid = false;
                        break;
                    }
                }

                if (questDataIsValid)
                {
                    // The reward is rolled before the quest is added and saved, so the stored
                    // quest carries its one chosen reward field from the start.
                    Quest newQuestData = new Quest(questRewardSO.questName, randomRoomName);
                    newQuestData.questID = GenerateQuestID();
                    newQuestData.floorNumber = newQuestfloorNumber;

                    ProcessRewardForQuest(newQuestData);

                    questSaveLoadData.questData.quests.Add(newQuestData);
                    // Kept in step with the list; the cap check at the top of this method reads
                    // this counter, not the list.
                    questSaveLoadData.questData.totalQuestNotAccepted++;
                    questSaveLoadData.SaveQuestData();

                    ProcessQuestNotificationPopup();
                    soundManager.PlayQuestPopSFX();

                    questSpawnCounter = RandomizeQuestSpawnCounter();

                    // First quest ever: sends the introductory letter once, persists the flag so
                    // it is not sent again, then refreshes which menu buttons are enabled.
                    if (milestoneSaveLoadData.milestoneData.isFirstQuest == false)
                    {
                        mailControlHandler.GenerateFirstQuestLetter();
                        milestoneSaveLoadData.milestoneData.isFirstQuest = true;
                        milestoneSaveLoadData.SaveMilestoneData();
                        overallMenuControlHandler.DisableOrEnableMenuButtons();
                    }
                }
                else
                {
                    questSpawnCounter = RandomizeQuestSpawnCounter();
                }
            }
            else
            {
                questSpawnCounter = RandomizeQuestSpawnCounter();
            }
        }
    }

    /// <summary>
    /// Rolls which single reward the quest gives and how much. With 8 or more floors the roll is 0
    /// to 99: 0-70 money, 71-80 staff tickets, 81-90 blueprint tickets, 91-99 gems. Below 8 floors
    /// the roll is 0 to 75, so only money (0-70) or staff tickets (71-75) can come up. Each amount
    /// is scaled by both quest perk multipliers and rounded to an int.
    /// </summary>
    void ProcessRewardForQuest(Quest newQuest)
    {
        int rewardRandomizerPropability = 0;

        if (saveLoadData.playerData.floors.Count >= 8)
            rewardRandomizerPropability = UnityEngine.Random.Range(0, 100);
        else
            rewardRandomizerPropability = UnityEngine.Random.Range(0, 76);//Doesn't include gem, therefore will return int (0,75)

        if (rewardRandomizerPropability <= 70)// 0-70
        {
            // Base of 100 to 249, then scaled by ConstVariable._totalFloor and the two perk
            // multipliers; e.g. base 200 with all three factors at 1 gives 200.
            int newRandomNumber = UnityEngine.Random.Range(100, 250);

            //----Modifies money
            int rndNumber = UnityEngine.Random.Range(0, 100);
            if (newQuest.floorNumber != 0 && rndNumber >= 50)//Floor Number starts from 0;
                newQuest.money = Mathf.RoundToInt(newRandomNumber * ConstVariable._totalFloor * perksControlHandler.GetQuestI() * perksControlHandler.GetQuestII());
            else
                newQuest.money = Mathf.RoundToInt(newRandomNumber * ConstVariable._totalFloor * perksControlHandler.GetQuestI() * perksControlHandler.GetQuestII());
        }
        else if (rewardRandomizerPropability > 70 && rewardRandomizerPropability <= 80)//71-80
        {
            // 1 or 2 tickets before perk scaling, since the upper bound is exclusive.
            int newRandomNumber = UnityEngine.Random.Range(1, 3);
            newQuest.staffTicket =Mathf.RoundToInt( newRandomNumber * perksControlHandler.GetQuestI() * perksControlHandler.GetQuestII());
        }
        else if (rewardRandomizerPropability > 80 && rewardRandomizerPropability <= 90)//81-90
        {
            int newRandomNumber = UnityEngine.Random.Range(1, 3);
            newQuest.blueprintTicket = Mathf.RoundToInt(newRandomNumber * perksControlHandler.GetQuestI() * perksControlHandler.GetQuestII());
        }
        else if (rewardRandomizerPropability > 90 && rewardRandomizerPropability <= 100)//91-100
        {
            // 1 to 9 gems before perk scaling.
            int newRandomNumber = UnityEngine.Random.Range(1, 10);
            newQuest.gem = Mathf.RoundToInt(newRandomNumber * perksControlHandler.GetQuestI() * perksControlHandler.GetQuestII());
        }
    }

    /// <summary>
    /// Returns a random ID from 1 to 9998 that no current quest uses, calling itself again on a
    /// clash; 0 is never returned because it marks an empty room slot.
    /// </summary>
    int GenerateQuestID()
    {
        List<Quest> quests = questSaveLoadData.questData.quests;
        int newQuestID = UnityEngine.Random.Range(1, 9999);

        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].questID == newQuestID)
            {
                newQuestID = GenerateQuestID();
                break;
            }
        }
        return newQuestID;
    }

    /// <summary>
    /// Fills the acceptance canvas with the questIndex-th unaccepted quest and sets
    /// TouchInputController.isInMenu; CloseQuestAcceptanceCanvas, a successful accept or a decline
    /// clear that flag again.
    /// </summary>
    void UpdateQuestAcceptanceUI()
    {
        soundManager.PlaySelectMenuSFX();
        BitBenderGames.TouchInputController.isInMenu = true;
        int notAcceptedQuestIndex = 0;
        List<Quest> quests = questSaveLoadData.questData.quests;
        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].isAccepted == false)
            {
                if (questIndex == notAcceptedQuestIndex)
                {
                    SearchThroughQuestCachesAndUpdateUI(quests, i);
                    UpdateQuestRewardUIQuestAcceptance(quests[i]);
                    break;
                }
                notAcceptedQuestIndex++;
            }
        }
    }

    /// <summary>
    /// Shows the reward from the first nonzero field in the order money, gem, staff ticket,
    /// blueprint ticket; a generated quest sets only one of them, so only one branch applies.
    /// </summary>
    void UpdateQuestRewardUIQuestAcceptance(Quest questData)
    {
        if (questData.money != 0)
        {
            questRewardText.text = FormatNumber(questData.money);
            questRewardIcon.sprite = moneySprite;
            questRewardIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(28, 16);

            // Amounts above 9999 format to wider text such as 12,345, so the icon is moved further
            // right.
            if (questData.money > 9999)
                questRewardIcon.GetComponent<RectTransform>().localPosition = new Vector2(50f, -126f);
            else
                questRewardIcon.GetComponent<RectTransform>().localPosition = new Vector2(40f, -126f);
        }
        else if (questData.gem != 0)
        {
            questRewardText.text = questData.gem.ToString();
            questRewardIcon.sprite = gemSprite;
            questRewardIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(23, 20);
            questRewardIcon.GetComponent<RectTransform>().localPosition = new Vector2(16f, -125f);
        }
        else if (questData.staffTicket != 0)
        {
            questRewardText.text = questData.staffTicket.ToString();
            questRewardIcon.sprite = staffTicketSprite;
            questRewardIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(35, 18);
            questRewardIcon.GetComponent<RectTransform>().localPosition = new Vector2(18f, -125f);
        }
        else if (questData.blueprintTicket != 0)
        {
            questRewardText.text = questData.blueprintTicket.ToString();
            questRewardIcon.sprite = blueprintTicketSprite;
            questRewardIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(35, 18);
            questRewardIcon.GetComponent<RectTransform>().localPosition = new Vector2(18f, -125f);
        }
    }


    /// <summary>
    /// Finds the QuestSO by quest name for the title, item sprite and description. The questIndex
    /// parameter here is a raw list index and hides the field of the same name.
    /// </summary>
    void SearchThroughQuestCachesAndUpdateUI(List<Quest> questData, int questIndex)
    {
        QuestSO[] questSOCache = soCacheLoader.questSoCache;
        for (int i = 0; i < questSOCache.Length; i++)
        {
            if (questSOCache[i].questName == questData[questIndex].questName)
            {
                questNameText.text = questSOCache[i].questName;
                questItemIcon.sprite = questSOCache[i].questItem;
                questDescriptionText.text = questSOCache[i].questDescription;
                break;
            }
        }
    }

    /// <summary>
    /// Accepts the questIndex-th unaccepted quest unless 10 are already accepted, the same limit
    /// the quest log shows as /10. Accepting moves one count from not-accepted to accepted, saves,
    /// and writes the quest ID into the first free slot of its floor room's questID pair, which is
    /// what UpdateQuestItemIconRoomStatus later draws as a collectable item.
    /// </summary>
    void AcceptQuest()
    {
        int notAcceptedQuestIndex = 0;
        List<Quest> quests = questSaveLoadData.questData.quests;
        if (questSaveLoadData.questData.totalQuestAccepted == 10)
            popupCanvasManager.ActivatePopupError("Quest log is full");
        else
        { 
            for (int i = 0; i < quests.Count; i++)
            {
                if (quests[i].isAccepted == false)
                {
                    if (questIndex == notAcceptedQuestIndex)
                    {
                        quests[i].isAccepted = true;
                        questSaveLoadData.questData.totalQuestAccepted++;
                        questSaveLoadData.questData.totalQuestNotAccepted--;

                        questSaveLoadData.SaveQuestData();

                        // Indexed by the quest's floorNumber, so that floor must still exist in
                        // playerData.floors.
                        int[] questIDData = saveLoadData.playerData.floors[quests[i].floorNumber].room.questID;
                        if (questIDData[0] == 0)
                            questIDData[0] = quests[i].questID;
                        else if (questIDData[1] == 0)
                            questIDData[1] = quests[i].questID;
                        else if(questIDData[0] != 0 && questIDData[1] != 0)
                            print("WARNING: This error should not occur. Please Check quest appearing more than twice on same floor");

                        // Room slots live in player data, so they need this save apart from the
                        // quest save above.
                        saveLoadData.SaveData();

                        soundManager.PlayAccepQuestSFX();
                        ProcessQuestNotificationPopup();
                        questAcceptanceCanvas.SetActive(false);
                        BitBenderGames.TouchInputController.isInMenu = false;
                        break;
                    }
                    notAcceptedQuestIndex++;
                }
            }
        }
        //Prosess notification button bottom menu (quest button)
        ProcessQuestBottomButtonNotificationIcon();
    }

    /// <summary>
    /// Sets the quest button badge. It is first hidden if any quest is unaccepted; then the first
    /// completed quest shows it with the completed sprite and stops the scan, and otherwise any
    /// accepted quest shows it with the not-completed sprite. A completed quest thus wins over
    /// accepted ones, and an empty list hides the badge.
    /// </summary>
    public void ProcessQuestBottomButtonNotificationIcon()
    {
        List<Quest> quests = questSaveLoadData.questData.quests;
        if (quests.Count > 0)
        {
            for (int i = 0; i < quests.Count; i++)
            {
                if (quests[i].isAccepted == false)
                {
                    questButtonNotificationIcon.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < quests.Count; i++)
            {
                if (quests[i].isCompleted == true)
                {
                    questButtonNotificationIcon.gameObject.SetActive(true);
                    questButtonNotificationIcon.sprite = questAcceptedAndCompletedSprite;
                    break;
                }
                else if (quests[i].isAccepted == true)
                {
                    questButtonNotificationIcon.gameObject.SetActive(true);
                    questButtonNotificationIcon.sprite = questAcceptedNotCompletedSprite;
                }
            }
        }
        else
        {
            questButtonNotificationIcon.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Removes the questIndex-th unaccepted quest outright; it holds no room slot yet, so only the
    /// not-accepted counter, the save and the notification list need updating.
    /// </summary>
    void DeclineQuest()
    {
        int notAcceptedQuestIndex = 0;
        List<Quest> quests = questSaveLoadData.questData.quests;
        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].isAccepted == false)
            {
                if (questIndex == notAcceptedQuestIndex)
                {
                    quests.RemoveAt(i);
                    questSaveLoadData.questData.totalQuestNotAccepted--;
                    questSaveLoadData.SaveQuestData();
                    ProcessQuestNotificationPopup();
                    questAcceptanceCanvas.SetActive(false);
                    BitBenderGames.TouchInputController.isInMenu = false;
                    questAcceptanceCanvas.SetActive(false);
                    break;
                }
                notAcceptedQuestIndex++;
            }
        }
    }

    /// <summary>
    /// Rebuilds the quest log: hides every row, then fills rows in order with each accepted quest's
    /// name and a completed or not-completed sprite. Each row is expected to hold the name text as
    /// child 0 and the status image as child 1.
    /// </summary>
    public void UpdateAcceptedQuestList()
    {
        for (int i = 0; i < questList.transform.childCount; i++)
        { 
            questList.transform.GetChild(i).gameObject.SetActive(false);
        }

        noNewQuestText.SetActive(true);
        // Scrolling starts off and is only turned on by SetScrollRectYandHeight for 8 or more
        // accepted quests; the view is then reset to the top.
        questList.GetComponentInParent<ScrollRect>().vertical = false;

        SetScrollRectYandHeight();
      
        questList.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1;

        int totalAcceptedQuest = questSaveLoadData.questData.totalQuestAccepted;
        int currentListIndex = 0;

        List<Quest> quests = questSaveLoadData.questData.quests;

        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].isAccepted == true)
            {
                questList.transform.GetChild(currentListIndex).gameObject.SetActive(true);
                questList.transform.GetChild(currentListIndex).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = quests[i].questName;

                if (quests[i].isCompleted == true)
                {
                    questList.transform.GetChild(currentListIndex).transform.GetChild(1).GetComponent<Image>().sprite = questCompletedSprite;
                }
                else if(quests[i].isCompleted == false)
                {
                    questList.transform.GetChild(currentListIndex).transform.GetChild(1).GetComponent<Image>().sprite = questNotCompletedSprite;
                }
                currentListIndex++;
            }

            // Stops once as many rows as totalQuestAccepted are filled, skipping the rest of the
            // list.
            if (currentListIndex == totalAcceptedQuest)
                break;
        }

        //Deactivate NoNewQuest Text on Quest Log screen.
        if (currentListIndex > 0)
            noNewQuestText.SetActive(false);

        // Shows e.g. 3/10; the 10 is AcceptQuest's cap.
        numberOfQuestText.text = currentListIndex + "/10";
    }


    /// <summary>
    /// Only 8, 9 or 10 accepted quests overflow the visible list; each gets a fixed taller height
    /// (365, 410, 467) with a matching lower y-position, while smaller counts leave the rect as it
    /// is and scrolling off.
    /// </summary>
    void SetScrollRectYandHeight()
    {
        //Set appropriate height and y-position based on how many quest accepted
        switch (questSaveLoadData.questData.totalQuestAccepted)
        {
            case 8:
                ModifyQuestListScrollRect(-182f, 365f);
                break;
            case 9:
                ModifyQuestListScrollRect(-205f, 410f);
                break;
            case 10:
                ModifyQuestListScrollRect(-233.7f, 467f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Enables scrolling and sizes the list at a fixed width of 283.
    /// </summary>
    void ModifyQuestListScrollRect(float yPosition, float height)
    {
        questList.GetComponentInParent<ScrollRect>().vertical = true;
        questList.GetComponent<RectTransform>().localPosition = new Vector2(0f, yPosition);
        questList.GetComponent<RectTransform>().sizeDelta = new Vector2(283, height);
    }

    /// <summary>
    /// Shows the selected floor's two quest item slots, left for slot 0 and right for slot 1. A
    /// filled slot (nonzero ID) gets its quest's item sprite at full opacity and a clickable
    /// button; an empty one is made transparent and unclickable.
    /// </summary>
    public void UpdateQuestItemIconRoomStatus()
    {
        int[] floorQuestIDs = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.questID;

        if (floorQuestIDs[0] != 0)
        {
            leftQuestItemIcon.color = new Color(1f, 1f, 1f, 1f);
            leftQuestItemIcon.sprite = FindQuestIconSprite(floorQuestIDs[0]);

            leftQuestItemIcon.GetComponentInParent<Button>().interactable = true;
        }
        else if (floorQuestIDs[0] == 0)
        {
            leftQuestItemIcon.color = new Color(1f, 1f, 1f, 0f);
            leftQuestItemIcon.GetComponentInParent<Button>().interactable = false;
        }

        if (floorQuestIDs[1] != 0)
        {
            RightQuestItemIcon.color = new Color(1f, 1f, 1f, 1f);
            RightQuestItemIcon.sprite = FindQuestIconSprite(floorQuestIDs[1]);

            RightQuestItemIcon.GetComponentInParent<Button>().interactable = true;
        }
        else if (floorQuestIDs[1] == 0)
        {
            RightQuestItemIcon.color = new Color(1f, 1f, 1f, 0f);
            RightQuestItemIcon.GetComponentInParent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Maps a quest ID to its name, then the name to the QuestSO item sprite; returns null when
    /// either lookup finds nothing.
    /// </summary>
    Sprite FindQuestIconSprite(int questID)
    {
        List<Quest> quests = questSaveLoadData.questData.quests;
        string questName = string.Empty;

        for (int i = 0; i < quests.Count; i++)
        {
            if (questID == quests[i].questID)
            {
                questName = quests[i].questName;
                break;
            }
        }

        for (int i = 0; i < soCacheLoader.questSoCache.Length; i++)
        {
            if (soCacheLoader.questSoCache[i].questName == questName)
            {
                return soCacheLoader.questSoCache[i].questItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Notification buttons 0 to 2 stand for the first to third unaccepted quests, matching the
    /// children ProcessQuestNotificationPopup turns on.
    /// </summary>
    public void Quest0Button()
    {
        questIndex = 0;
        UpdateQuestAcceptanceUI();
        questAcceptanceCanvas.SetActive(true);
    }

    public void Quest1Button()
    {
        questIndex = 1;
        UpdateQuestAcceptanceUI();
        questAcceptanceCanvas.SetActive(true);
    }

    public void Quest2Button()
    {
        questIndex = 2;
        UpdateQuestAcceptanceUI();
        questAcceptanceCanvas.SetActive(true);
    }

    public void AcceptQuestButton()
    {
        AcceptQuest();
    }

    public void DeclineQuestButton()
    {
        soundManager.PlayDeclineQuestAcceptanceSFX();
        DeclineQuest();
    }

    /// <summary>
    /// Leaves the quest pending; only clears the menu flag and hides the canvas.
    /// </summary>
    public void CloseQuestAcceptanceCanvas()
    {
        soundManager.PlayCancelMenuSFX();
        BitBenderGames.TouchInputController.isInMenu = false;
        questAcceptanceCanvas.SetActive(false);
    }

    /// <summary>
    /// Status buttons 0 to 9 are quest log rows, i.e. positions among accepted quests in the order
    /// UpdateAcceptedQuestList fills them.
    /// </summary>
    public void Quest0StatusButton()
    {
        UpdateQuestStatusPageUI(0);
    }

    public void Quest1StatusButton()
    {
        UpdateQuestStatusPageUI(1);
    }

    public void Quest2StatusButton()
    {
        UpdateQuestStatusPageUI(2);
    }

    public void Quest3StatusButton()
    {
        UpdateQuestStatusPageUI(3);
    }

    public void Quest4StatusButton()
    {
        UpdateQuestStatusPageUI(4);
    }

    public void Quest5StatusButton()
    {
        UpdateQuestStatusPageUI(5);
    }

    public void Quest6StatusButton()
    {
        UpdateQuestStatusPageUI(6);
    }

    public void Quest7StatusButton()
    {
        UpdateQuestStatusPageUI(7);
    }

    public void Quest8StatusButton()
    {
        UpdateQuestStatusPageUI(8);
    }

    public void Quest9StatusButton()
    {
        UpdateQuestStatusPageUI(9);
    }

    /// <summary>
    /// Pays out the quest on the status page if its item has been collected. All four reward fields
    /// are added to the player, though only one is nonzero for a generated quest. The quest is then
    /// removed and the accepted counter lowered; CollectQuestItem has already cleared its room
    /// slot.
    /// </summary>
    public void CompleteQuestButton()
    {
        List<Quest> quests = questSaveLoadData.questData.quests;
        // _questStatusPageIndex is the raw list index resolved by UpdateQuestStatusPageUI, not the
        // log row.
        if (quests[_questStatusPageIndex].isCompleted == true)
        {
            // The canvas is filled from the quest before it is removed below.
            ProcessRewardReceivedCanvas(quests[_questStatusPageIndex]);

            saveLoadData.playerData.money += quests[_questStatusPageIndex].money;
            saveLoadData.playerData.gem += quests[_questStatusPageIndex].gem;
            saveLoadData.playerData.staffTicket += quests[_questStatusPageIndex].staffTicket;
            saveLoadData.playerData.blueprintTicket += quests[_questStatusPageIndex].blueprintTicket;
            saveLoadData.SaveData();

            topMenuControlHandler.UpdateTopUIValueText();

            // Removal shifts later quests down; the log is rebuilt from the new list and the
            // status page closed.
            quests.RemoveAt(_questStatusPageIndex);
            questSaveLoadData.questData.totalQuestAccepted--;
            
            questSaveLoadData.SaveQuestData();

            UpdateAcceptedQuestList();
            questStatusPageCanvas.SetActive(false);
            soundManager.PlayCompleteQuestSFX();

            milestoneDataHandler.ProcessMilestone("A Kind Soul");

            // While the quest menu is open the badge is hidden outright; otherwise it is
            // recomputed from the quests left.
            if (overallMenuControlHandler.GetBottomMenuState() == BottomMenuState.Quest)
            {
                questButtonNotificationIcon.gameObject.SetActive(false);
            }
            else
            {
                ProcessQuestBottomButtonNotificationIcon();
            }
        }
        else
        {
            popupCanvasManager.ActivatePopupError("Quest item not found.");
        }
    }

    /// <summary>
    /// Same precedence as the reward labels: money, gem, staff ticket, blueprint ticket. Money and
    /// gems use the bulk sprites and tickets the regular ticket sprites, each with its own size.
    /// </summary>
    void ProcessRewardReceivedCanvas(Quest newQuestData)
    {
        currencyReceivedCanvas.SetActive(true);

        if (newQuestData.money != 0)
        {
            currencyReceivedIcon.sprite = moneyBulkSprite;
            currencyReceivedIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(62, 78);
            // E.g. 150000 shows as $150K.
            currencyReceivedText.text = "$" + FormatNumber(newQuestData.money);
        }
        else if (newQuestData.gem != 0)
        {
            currencyReceivedIcon.sprite = gemBulkSprite;
            currencyReceivedIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(66, 72);
            currencyReceivedText.text = (newQuestData.gem.ToString() + " gem(s)");
        }
        else if (newQuestData.staffTicket != 0)
        {
            currencyReceivedIcon.sprite = staffTicketSprite;
            currencyReceivedIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 36);
            currencyReceivedText.text = (newQuestData.staffTicket.ToString() + " staff ticket(s)");
        }
        else if (newQuestData.blueprintTicket != 0)
        {
            currencyReceivedIcon.sprite = blueprintTicketSprite;
            currencyReceivedIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 36);
            currencyReceivedText.text = (newQuestData.blueprintTicket.ToString() + " blueprint ticket(s)");
        }
    }

    public void CloseQuestStatusPageCanvas()
    {
        soundManager.PlayCloseMailSFX();
        questStatusPageCanvas.SetActive(false);
    }

    /// <summary>
    /// Turns a log row number into a raw list index: the parameter goes up by one for each
    /// unaccepted quest passed, so it equals i at the row-th accepted quest. E.g. quests
    /// [unaccepted, accepted, accepted] with row 1: i=0 raises it to 2, i=1 does not match, i=2
    /// matches, so 2 is stored. If nothing matches, the canvas still opens and
    /// _questStatusPageIndex keeps the row number.
    /// </summary>
    void UpdateQuestStatusPageUI(int questStatusPageIndex)
    {
        soundManager.PlayOpenMailSFX();
        _questStatusPageIndex = questStatusPageIndex;

        questStatusPageCanvas.SetActive(true);

        List<Quest> quests = questSaveLoadData.questData.quests;
        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].isAccepted == true)
            {
                if (i == questStatusPageIndex)
                {
                    SearchThroughQuestCacheAndUpdateStatusPageUI(quests[i].questName);
                    _questStatusPageIndex = questStatusPageIndex;
                    UpdateQuestRewardUIQuestAcceptedCanvas(quests[i]);
                    break;
                }
            }
            else questStatusPageIndex++;
        }
    }

    /// <summary>
    /// Finds the QuestSO by name to fill the status page's title, item sprite and description.
    /// </summary>
    void SearchThroughQuestCacheAndUpdateStatusPageUI(string questName)
    {
        QuestSO[] questSOCache = soCacheLoader.questSoCache;
        for(int i = 0; i < questSOCache.Length; i++)
        { 
            if (questSOCache[i].questName == questName)
            {
                questItemIcon_StatusPage.sprite = questSOCache[i].questItem;
                questNameText_StatusPage.text = questSOCache[i].questName;
                questDescriptionText_StatusPage.text = questSOCache[i].questDescription;
                break;
            }
        }
    }

    /// <summary>
    /// Shows the single reward on the status page with the same precedence and icon sizes as the
    /// acceptance canvas, at status page positions.
    /// </summary>
    void UpdateQuestRewardUIQuestAcceptedCanvas(Quest newQuestData)
    {
        if (newQuestData.money != 0)
        {
            questRewardText_StatusPage.text = FormatNumber(newQuestData.money);
            questRewardIcon_StatusPage.sprite = moneySprite;
            questRewardIcon_StatusPage.GetComponent<RectTransform>().sizeDelta = new Vector2(28, 16);

            if (newQuestData.money > 999)
                questRewardIcon_StatusPage.GetComponent<RectTransform>().localPosition = new Vector2(0f, -155f);
            else if (newQuestData.money <= 999)
                questRewardIcon_StatusPage.GetComponent<RectTransform>().localPosition = new Vector2(0f, -155f);
        }
        else if (newQuestData.gem != 0)
        {
            questRewardText_StatusPage.text = newQuestData.gem.ToString();
            questRewardIcon_StatusPage.sprite = gemSprite;
            questRewardIcon_StatusPage.GetComponent<RectTransform>().sizeDelta = new Vector2(23, 20);
            questRewardIcon_StatusPage.GetComponent<RectTransform>().localPosition = new Vector2(-9f, -155f);
        }
        else if (newQuestData.staffTicket != 0)
        {
            questRewardText_StatusPage.text = newQuestData.staffTicket.ToString();
            questRewardIcon_StatusPage.sprite = staffTicketSprite;
            questRewardIcon_StatusPage.GetComponent<RectTransform>().sizeDelta = new Vector2(35, 18);
            questRewardIcon_StatusPage.GetComponent<RectTransform>().localPosition = new Vector2(-9f, -155f);
        }
        else if (newQuestData.blueprintTicket != 0)
        {
            questRewardText_StatusPage.text = newQuestData.blueprintTicket.ToString();
            questRewardIcon_StatusPage.sprite = blueprintTicketSprite;
            questRewardIcon_StatusPage.GetComponent<RectTransform>().sizeDelta = new Vector2(35, 18);
            questRewardIcon_StatusPage.GetComponent<RectTransform>().localPosition = new Vector2(-9, -155);
        }
    }

    /// <summary>
    /// Collects the item in the selected floor's slot (0 left, 1 right): clears and saves the slot,
    /// marks the quest with that ID completed, refreshes the room icons and sets the badge to the
    /// completed sprite.
    /// </summary>
    public void CollectQuestItem(int itemSlot)
    {
        int[] floorQuestIDs = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.questID;

        int questID = floorQuestIDs[itemSlot];

        // The slot is cleared and saved before the quest lookup below.
        floorQuestIDs[itemSlot] = 0;

        saveLoadData.SaveData();

        List<Quest> quests = questSaveLoadData.questData.quests;

        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].questID == questID)
            {
                questItemSelectedButton.SetActive(false);
                // This flag is what CompleteQuestButton checks before paying out.
                quests[i].isCompleted = true;
                questSaveLoadData.SaveQuestData();
                break;
            }
        }
        UpdateQuestItemIconRoomStatus();
        questButtonNotificationIcon.gameObject.SetActive(true);
        questButtonNotificationIcon.sprite = questAcceptedAndCompletedSprite;
    }

    //Gently delete quest
    public void DeleteQuest(int floorIndex)
    {
        // Drops every quest tied to floorIndex, accepted or not. Both room slots are zeroed, the
        // IDs are gathered first and each is then removed by its own search, and the two counters
        // drop by how many of each kind were removed.
        int[] floorQuestIDs = saveLoadData.playerData.floors[floorIndex].room.questID;
        floorQuestIDs[0] = 0;
        floorQuestIDs[1] = 0;
        saveLoadData.SaveData();

        List<Quest> quests = questSaveLoadData.questData.quests;
        List<int> questIDs = new List<int>();
        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].floorNumber == floorIndex)
            {
                questIDs.Add(quests[i].questID);
            }
        }

        int validQuestAccepted = 0;
        int validQuestNotAccepted = 0;

        if (questIDs.Count > 0)
        {
            for (int i = 0; i < questIDs.Count; i++)
            {
                for (int j = 0; j < quests.Count; j++)
                {
                    if (questIDs[i] == quests[j].questID)
                    {
                        //Decrease total quest Accepted or NotAccepted
                        if (quests[j].isAccepted == true)
                            validQuestAccepted++;
                        else if (quests[j].isAccepted == false)
                            validQuestNotAccepted++;

                        // Break right after RemoveAt, so the shifted list is not read further in
                        // this pass.
                        quests.RemoveAt(j);
                        break;
                    }
                }
            }        
        }
        // Counters change once after all removals; with no quests on the floor both amounts are 0
        // and only the save and UI refresh happen.
        questSaveLoadData.questData.totalQuestAccepted -= validQuestAccepted;
        questSaveLoadData.questData.totalQuestNotAccepted -= validQuestNotAccepted;
        questSaveLoadData.SaveQuestData();
        ProcessQuestNotificationPopup();
        ProcessQuestBottomButtonNotificationIcon();
    }

    /// <summary>
    /// 60 to 89 counter units, about 30 to 44.5 seconds at Update's double rate.
    /// </summary>
    int RandomizeQuestSpawnCounter()
    {
        return UnityEngine.Random.Range(60, 90);
    }

    /// <summary>
    /// Values from 100000 up are shown in thousands with a K, e.g. 123456 becomes 123K and 2500000
    /// becomes 2,500K; division truncates, so 199999 shows 199K. Smaller values get group
    /// separators for the current culture, e.g. 99999 becomes 99,999.
    /// </summary>
    string FormatNumber(int num)
    {
        if (num >= 100000)
            return (FormatNumber(num / 1000) + "K");

        return num.ToString("#,0");
    }
    #endregion
}
