/*
 * Keeps the mailbox panel in sync with the persisted mail data: story letters in one tab and
 * claimable reward mails in another, plus a badge on the mail button that counts pending content.
 * Start wires each pre-built slot child to a click handler by index. The Update* methods then
 * rebuild the visible slots from mailSaveLoadData.mailData, so a slot's position always matches a
 * list index. The Generate* methods append letters and rewards and save them. Reading a letter or
 * claiming a reward changes that shared data, saves it, redraws the slots and recomputes the badge
 * through EnableOrDisableMailButton.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MailControlHandler : MonoBehaviour
{
    //=====================================Controlling Components========================================

    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private MailSaveLoadData mailSaveLoadData;
    /// <summary>
    /// Only isMailItemVisited is used here; it decides whether the item-tab tutorial box is still
    /// shown.
    /// </summary>
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private BlueprintCollectionSaveLoadData blueprintCollectionSaveLoadData;
    [SerializeField] private SOCacheLoader sOCacheLoader;

    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;

    //====================================================================================================

    [SerializeField] private GameObject mailCanvasBG;

    /// <summary>
    /// Shown each time the mailbox opens until the items tab has been visited once.
    /// </summary>
    [SerializeField] private GameObject mailItemTutorialBox;

    [Header("Letter")]
    [SerializeField] private GameObject letterCanvas;
    [SerializeField] private GameObject letterInfoCanvas;
    [SerializeField] private ScrollRect letterSlotScrollRect;
    [SerializeField] private GameObject letterPanel;
    [SerializeField] private GameObject letterNumber;

    [SerializeField] private TextMeshProUGUI title_LetterInfo;
    [SerializeField] private TextMeshProUGUI description_LetterInfo; 

    [SerializeField] private GameObject lettersIcon;
    [SerializeField] private GameObject lettersText;

    /// <summary>
    /// Filled in Start from letterPanel's children in hierarchy order, so slot i always displays
    /// letters[i].
    /// </summary>
    public List<GameObject> letterSlots;

    [Header("Items")]
    [SerializeField] private GameObject itemsCanvas;
    [SerializeField] private ScrollRect itemSlotScrollRect;
    [SerializeField] private GameObject itemsPanel;
    [SerializeField] private GameObject itemNumber;

    [SerializeField] private GameObject rewardCanvas;
    [SerializeField] private Image rewardIcon;
    [SerializeField] private TextMeshProUGUI rewardDescription;

    [SerializeField] private GameObject itemsIcon;
    [SerializeField] private GameObject itemsText;

    /// <summary>
    /// Filled the same way from itemsPanel's children; slot i displays mails[i] and claims it on
    /// click.
    /// </summary>
    public List<GameObject> itemSlots;

    [Header("Mail")]
    [SerializeField] private GameObject mailCanvas;
    [SerializeField] private TextMeshProUGUI mailNumberText;
    [SerializeField] private GameObject mailNumberBG;

    [SerializeField] private GameObject mailGO;

    [Header("Sprite")]
    [SerializeField] private Sprite mailSprite;
    [SerializeField] private Sprite mailReadSprite;
    [SerializeField] private Sprite gemRewardSprite;
    [SerializeField] private Sprite moneyRewardSprite;
    [SerializeField] private Sprite blueprintRewardSprite;
    [SerializeField] private Sprite staffRewardSprite;
    [SerializeField] private Sprite staffTicketRewardSprite;
    [SerializeField] private Sprite blueprintTicketRewardSprite;

    [SerializeField] private Sprite letterCanvasBGSprite;
    [SerializeField] private Sprite itemCanvasBGSprite;

    /// <summary>
    /// Count of unread letters, zeroed by ResetLetterContent and recounted on every
    /// UpdateLetterContent pass.
    /// </summary>
    private int totalUnreadLetterCount;

    private MailMenuState mailMenuState;

    /// <summary>
    /// The badge is set up first. The slot lists must be filled here before any Update*Content call
    /// indexes letterSlots.
    /// </summary>
    private void Start() 
    {
        EnableOrDisableMailButton();
        InitializeLetterSlotPanel();
        InitializeItemSlotPanel();
    }

    private void InitializeLetterSlotPanel()
    {
        for (int i = 0; i < letterPanel.transform.childCount; i++)
        {
            GameObject childObject = letterPanel.transform.GetChild(i).gameObject;
            letterSlots.Add(childObject);

            // The for-loop variable is shared across iterations, so without this copy every
            // listener would see the final i (childCount) instead of its own slot index.
            int _i = i;
            // Each slot prefab is expected to hold its Button at child 1, its title text at child
            // 2 and its icon at child 3.
            letterSlots[i].transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                TaskOnClickLetter(_i);
            });
            // Renames each slot to its index, e.g. the third child becomes "2".
            letterSlots[i].name = i.ToString();
        }
    }

    private void InitializeItemSlotPanel()
    {
        for (int i = 0; i < itemsPanel.transform.childCount; i++)
        {
            GameObject childObject = itemsPanel.transform.GetChild(i).gameObject;
            itemSlots.Add(childObject);

            int _i = i;
            itemSlots[i].transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                TaskOnClickItem(_i);
            });
            itemSlots[i].name = i.ToString();
        }
    }

    private void TaskOnClickLetter(int i)
    {
        OpenLetterInfoCanvasAndUpdateUI(i);
    }

    private void TaskOnClickItem(int i)
    {
        ProcessReward(i);
    }

    /// <summary>
    /// Opens on the letters tab. It sets the static isInMenu flags on CameraHandler and
    /// TouchInputController, which CloseMailButton clears again.
    /// </summary>
    public void OpenMailButton()
    {
        mailMenuState = MailMenuState.Mail;
        soundManager.PlaySelectMenuSFX();
        mailCanvas.SetActive(true);
        CameraHandler.isInMenu = true;
        BitBenderGames.TouchInputController.isInMenu = true;
        UpdateMailContent();
        topMenuControlHandler.EnableOrDisableReceptionWarningButton();
        mailCanvasBG.GetComponent<Image>().sprite = letterCanvasBGSprite;

        if(!milestoneSaveLoadData.milestoneData.isMailItemVisited)
        {
            mailItemTutorialBox.SetActive(true);
        }

        else
        {
            mailItemTutorialBox.SetActive(false);
        }

        // Active-tab layout: the letters icon and badge are raised and its label shown, while the
        // items tab is lowered with its label hidden. OpenLetterCanvas uses the same values.
        lettersIcon.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        letterNumber.GetComponent<RectTransform>().localPosition = new Vector2(4, 16);
        lettersText.SetActive(true);

        itemsIcon.GetComponent<RectTransform>().localPosition = new Vector2(6, -10);
        itemNumber.GetComponent<RectTransform>().localPosition = new Vector2(14, 6);
        itemsText.SetActive(false);
    }

    private void UpdateMailContent()
    {
        letterCanvas.SetActive(true);
        itemsCanvas.SetActive(false);
        UpdateLetterContent(false);
        UpdateItemContent();
    } 

    /// <summary>
    /// Badge count = reward mails + unread letters, e.g. 3 mails and 2 unread letters show "5".
    /// With nothing pending the button stays visible with no badge and its "Has Content" animator
    /// flag is false.
    /// </summary>
    public void EnableOrDisableMailButton()
    {
        MailData _mailData = mailSaveLoadData.mailData;

        int unreadLetterCount = 0;
        List<Letter> letters = mailSaveLoadData.mailData.letters;

        for (int i = 0; i < letters.Count; i++)
        {
            if(!letters[i].isRead)
            {
                unreadLetterCount++;
            }
        }

        if(_mailData.mails.Count == 0 && unreadLetterCount == 0)
        {
            mailGO.SetActive(true);
            mailNumberText.text = string.Empty;
            mailNumberBG.SetActive(false);
            mailGO.GetComponent<Animator>().SetBool("Has Content",false);
        }

        else if(unreadLetterCount >= 1 || _mailData.mails.Count >= 1)
        {
            // The button and badge are only refreshed while no bottom menu is open;
            // otherwise they keep what they showed before.
            if(overallMenuControlHandler.GetBottomMenuState() == BottomMenuState.None)
            {
                mailGO.SetActive(true);
                mailNumberBG.SetActive(true);
                mailNumberText.text = (_mailData.mails.Count + unreadLetterCount).ToString();
                mailGO.GetComponent<Animator>().SetBool("Has Content",true);
            }
        }
    }

    public void EnableMailButton()
    {
        mailGO.SetActive(true);
    }

    public void OpenLetterCanvas()
    {
        mailCanvasBG.GetComponent<Image>().sprite = letterCanvasBGSprite;

        // The sound plays only when switching from the other tab, not when tapping the tab that is
        // already open.
        if(letterCanvas.activeSelf == false)
        {
            soundManager.PlayOpenMailSFX();
        }

        letterCanvas.SetActive(true);
        itemsCanvas.SetActive(false);

        lettersIcon.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        letterNumber.GetComponent<RectTransform>().localPosition = new Vector2(4, 16);
        lettersText.SetActive(true);

        itemsIcon.GetComponent<RectTransform>().localPosition = new Vector2(6, -10);
        itemNumber.GetComponent<RectTransform>().localPosition = new Vector2(14, 6);
        itemsText.SetActive(false);
    }

    public void OpenItemCanvas()
    {
        mailCanvasBG.GetComponent<Image>().sprite = itemCanvasBGSprite;

        if(itemsCanvas.activeSelf == false)
        {
            soundManager.PlayOpenMailSFX();
        }

        letterCanvas.SetActive(false); 
        itemsCanvas.SetActive(true);

        // Mirror of the letters-tab layout: the items icon and badge are raised and the letters
        // tab is lowered.
        lettersIcon.GetComponent<RectTransform>().localPosition = new Vector2(0, -20);
        letterNumber.GetComponent<RectTransform>().localPosition = new Vector2(4, 6);
        lettersText.SetActive(false);

        itemsIcon.GetComponent<RectTransform>().localPosition = new Vector2(6, 10);
        itemNumber.GetComponent<RectTransform>().localPosition = new Vector2(14, 16);
        itemsText.SetActive(true);

        // The first visit to the items tab hides the tutorial box and saves the flag so it never
        // appears again.
        if(!milestoneSaveLoadData.milestoneData.isMailItemVisited)
        {
            mailItemTutorialBox.SetActive(false);
            milestoneSaveLoadData.milestoneData.isMailItemVisited = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }
    }

    public void CloseMailButton()
    {
        mailMenuState = MailMenuState.None;
        soundManager.PlayCloseMailSFX();
        mailCanvas.SetActive(false);
        CameraHandler.isInMenu = false;
        BitBenderGames.TouchInputController.isInMenu = false;
        topMenuControlHandler.EnableOrDisableReceptionWarningButton();
    }

    public MailMenuState GetMailMenuState()
    {
        return mailMenuState;
    }

    /// <summary>
    /// Letters are looked up by asset name, 0 and 1 here. Both letters and all three mails are
    /// written in a single save.
    /// </summary>
    public void GenerateHireStaffLetterAndReward()
    {
        GenerateLetter(0);
        GenerateLetter(1);

        mailSaveLoadData.mailData.mails.Add(new Mail(0,1000,string.Empty,0,0,0));
        mailSaveLoadData.mailData.mails.Add(new Mail(10000,0,string.Empty,0,0,0));
        mailSaveLoadData.mailData.mails.Add(new Mail(0,0,"Surgical Clinic",5,0,0));

        mailSaveLoadData.SaveMailData();
    }

    public void GenerateFirstUtlityLetterAndReward()
    {
        GenerateLetter(2);

        mailSaveLoadData.mailData.mails.Add(new Mail(0,0,"Meeting Room",5,0,0));

        mailSaveLoadData.SaveMailData();
        EnableOrDisableMailButton();
    }

    public void GenerateFirstConsumerLetterAndReward()
    {
        GenerateLetter(3);

        mailSaveLoadData.mailData.mails.Add(new Mail(0,0,"Gift Shop",5,0,0));

        mailSaveLoadData.SaveMailData();
        EnableOrDisableMailButton();        
    }

     public void GenerateFirstQuestLetter()
    {
        GenerateLetter(4);

        mailSaveLoadData.mailData.mails.Add(new Mail(0,0,string.Empty,0,20,0));
        mailSaveLoadData.mailData.mails.Add(new Mail(0,0,string.Empty,0,0,20));

        mailSaveLoadData.SaveMailData();
        EnableOrDisableMailButton();             
    }

    public void GenerateBlueprintTicketLetter()
    {
        GenerateLetter(5);
        GenerateLetter(6);

        mailSaveLoadData.mailData.mails.Add(new Mail(0,0,string.Empty,0,30,0));

        mailSaveLoadData.SaveMailData();
        EnableOrDisableMailButton();
    }

    public void GenerateFirstBlueprintRollLetterAndReward()
    {
        GenerateLetter(7);

        mailSaveLoadData.mailData.mails.Add(new Mail(0,1000,string.Empty,0,0,0));
        mailSaveLoadData.mailData.mails.Add(new Mail(0,1000,string.Empty,0,0,0));

        mailSaveLoadData.SaveMailData();
        EnableOrDisableMailButton();  
    }
    
    /// <summary>
    /// Finds the cached LetterSO whose asset name equals the index as text, e.g. 5 matches an asset
    /// named "5". If no asset matches, nothing is added.
    /// </summary>
    private void GenerateLetter(int index)
    {
        for (int i = 0; i < sOCacheLoader.letterSoCache.Length; i++)
        {
            if(sOCacheLoader.letterSoCache[i].name == index.ToString())
            {
                LetterSO letterSO = sOCacheLoader.letterSoCache[i];

                mailSaveLoadData.mailData.letters.Add(new Letter(index,letterSO.letterName,letterSO.description));
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the letter slots from scratch. Slots are hidden first, so any slot beyond
    /// letters.Count stays hidden.
    /// </summary>
    private void UpdateLetterContent(bool inLetterCanvas)
    {
        ResetLetterContent();

        List<Letter> letters = mailSaveLoadData.mailData.letters;

        for (int i = 0; i < letters.Count; i++)
        {
            // Requires letters.Count to be no more than the number of slot children, since
            // letterSlots[i] is indexed directly.
            letterSlots[i].SetActive(true);
            letterSlots[i].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = letters[i].mailName;
            // Every slot first gets the read icon at 31x27. Unread letters then switch to the mail
            // icon at 31x20, so reused slots never keep a stale state.
            letterSlots[i].transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(31,27);
            letterSlots[i].transform.GetChild(3).GetComponent<Image>().sprite = mailReadSprite;
            if(!letters[i].isRead)
            {
                letterSlots[i].transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(31,20);
                letterSlots[i].transform.GetChild(3).GetComponent<Image>().sprite = mailSprite;
                totalUnreadLetterCount++;
            }
        }

        if(totalUnreadLetterCount == 0)
        {
            letterNumber.SetActive(false); 
        }

        else
        {
            letterNumber.SetActive(true);
            letterNumber.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = totalUnreadLetterCount.ToString();
        }

        // Fewer than six entries need no scrolling, so vertical scrolling is enabled only from six
        // letters upward. The items list uses the same limit.
        if(letters.Count < 6)
        {
            letterSlotScrollRect.vertical = false;
        }

        else
        {
            letterSlotScrollRect.vertical = true;
        }
    }

    private void ResetLetterContent()
    {
        totalUnreadLetterCount = 0;
        for (int i = 0; i < letterSlots.Count; i++)
        {
            letterSlots[i].SetActive(false);
        }
    }

    /// <summary>
    /// letterIndex is the slot index, which equals the list index because the slots are filled in
    /// list order.
    /// </summary>
    private void OpenLetterInfoCanvasAndUpdateUI(int letterIndex)
    {
        soundManager.PlayOpenMailSFX();

        List<Letter> letters = mailSaveLoadData.mailData.letters;

        title_LetterInfo.text = letters[letterIndex].mailName;
        description_LetterInfo.text = letters[letterIndex].mailContext;

        letterInfoCanvas.SetActive(true);

        // The letter is marked read and saved as soon as it is opened. The slot icon only changes
        // when CloseLetterInfoCanvas rebuilds the list.
        letters[letterIndex].isRead = true;
        mailSaveLoadData.SaveMailData();
        EnableOrDisableMailButton();
    }

    public void CloseLetterInfoCanvas()
    {
        soundManager.PlayCloseMailSFX();

        letterInfoCanvas.SetActive(false);
        UpdateLetterContent(true);
    }
 
    /// <summary>
    /// Rebuilds the reward slots from the mails list. It uses itemsPanel's children directly, which
    /// are the same objects as itemSlots.
    /// </summary>
    private void UpdateItemContent()
    {
        ResetItemContent();

        List<Mail> mails = mailSaveLoadData.mailData.mails;

        for (int i = 0; i < mails.Count; i++)
        {   
            itemsPanel.transform.GetChild(i).gameObject.SetActive(true);
            
            TextMeshProUGUI description = itemsPanel.transform.GetChild(i).transform.GetChild(2).GetComponent<TextMeshProUGUI>();
            Image image = itemsPanel.transform.GetChild(i).transform.GetChild(3).GetComponent<Image>();

            // Each Mail is shown as one reward, picked by the first nonzero amount in this order:
            // money, gems, blueprints, blueprint tickets, staff tickets. ProcessReward uses the
            // same order, so the claimed reward matches the displayed one.
            if(mails[i].moneyAmount != 0)
            {
                description.text = "$" + FormatNumber(mails[i].moneyAmount);
                image.sprite = moneyRewardSprite;
            }

            else if (mails[i].gemAmount != 0)
            {
                description.text = FormatNumber(mails[i].gemAmount) + " gems";
                image.sprite = gemRewardSprite;
            }

            else if (mails[i].blueprintAmount != 0)
            {
                description.text = mails[i].blueprintAmount + "x " + mails[i].blueprintName + " blueprints";
                image.sprite = blueprintRewardSprite;
            }

            else if (mails[i].blueprintTicketAmount != 0)
            {
                description.text = mails[i].blueprintTicketAmount + " blueprint tickets";
                image.sprite = blueprintTicketRewardSprite;
            }

            else if (mails[i].staffTicketAmount != 0)
            {
                description.text = mails[i].staffTicketAmount + " staff tickets";
                image.sprite = staffTicketRewardSprite;
            }
        }

        if(mails.Count == 0)
        {
            itemNumber.SetActive(false);
        }

        else
        {
            itemNumber.SetActive(true);
            itemNumber.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = mails.Count.ToString();
        }

        if(mails.Count < 6)
        {
            itemSlotScrollRect.vertical = false;
        }

        else
        {
            itemSlotScrollRect.vertical = true;
        }

        // Moves the list content back to its origin so the list starts at the top after a redraw.
        itemsPanel.GetComponent<RectTransform>().localPosition = new Vector2(0,0);
        
        // Item changes also change the badge total, so the mail button is refreshed here.
        EnableOrDisableMailButton();
    }

    private void ResetItemContent()
    {
        for (int i = 0; i < itemsPanel.transform.childCount; i++)
        {
            itemsPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void CloseRewardCanvas()
    {
        rewardCanvas.SetActive(false);
    }

    /// <summary>
    /// Grants the reward in slot index, using the same priority as UpdateItemContent, then removes
    /// that mail and redraws. Later mails shift up one slot.
    /// </summary>
    private void ProcessReward(int index)
    {
        soundManager.PlayCompleteQuestSFX();

        Mail mail = mailSaveLoadData.mailData.mails[index];

        rewardIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(84,84);

        if(mail.moneyAmount != 0)
        {
            currencyManager.AddMoney(mail.moneyAmount);
            string popupText = "$" + FormatNumber(mail.moneyAmount);
            popupCanvasManager.ActivateCurrencyReceivedPopup(popupText,CurrencyType.Money);
        }

        else if (mail.gemAmount != 0)
        {
            currencyManager.AddGem(mail.gemAmount);
            string popupText = FormatNumber(mail.gemAmount) + " gems";
            popupCanvasManager.ActivateCurrencyReceivedPopup(popupText,CurrencyType.Gem);
        }

        else if (mail.blueprintAmount != 0)
        {
            // A blueprint reward is added to the player's RoomBlueprint entry with the same name.
            // The first match also unlocks its collection entry and saves player data.
            List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;

            for (int i = 0; i < roomBlueprints.Count; i++)
            {
                if(roomBlueprints[i].blueprintName == mail.blueprintName)
                {
                    roomBlueprints[i].blueprintAmount += mail.blueprintAmount;
                    UpdateBlueprintCollection(roomBlueprints[i].blueprintName);
                    saveLoadData.SaveData();

                    string popupText = mail.blueprintAmount + "x " + mail.blueprintName + " blueprints";
                    popupCanvasManager.ActivateCurrencyReceivedPopup(popupText,CurrencyType.Blueprint);

                    break;
                }
            }
        }

        else if (mail.blueprintTicketAmount != 0)
        {
            currencyManager.AddBlueprintTicket(mail.blueprintTicketAmount);
            string popupText = mail.blueprintTicketAmount + "x blueprint tickets";
            popupCanvasManager.ActivateCurrencyReceivedPopup(popupText,CurrencyType.BlueprintTicket);
        }
        
        else if (mail.staffTicketAmount != 0)
        {
            currencyManager.AddStaffTicket(mail.staffTicketAmount);
            string popupText = mail.staffTicketAmount + "x staff tickets";
            popupCanvasManager.ActivateCurrencyReceivedPopup(popupText,CurrencyType.StaffTicket);
        }
        
        // The mail is removed whether or not a grant branch ran, then saved. UpdateItemContent
        // redraws the list and the badge.
        mailSaveLoadData.mailData.mails.RemoveAt(index);
        mailSaveLoadData.SaveMailData();
        UpdateItemContent();
    }

    /// <summary>
    /// Unlocks the first collection entry with a matching name and saves only when it was still
    /// locked. An entry that is already unlocked returns with no save.
    /// </summary>
    private void UpdateBlueprintCollection(string newName)
    {
        List<BlueprintCollection> blueprintCollections = blueprintCollectionSaveLoadData.blueprintCollectionData.blueprintCollections;

        for (int i = 0; i < blueprintCollections.Count; i++)
        {
            if(blueprintCollections[i].blueprintName == newName)
            {
                if(blueprintCollections[i].isUnlocked)
                {
                    return;
                }

                if(!blueprintCollections[i].isUnlocked)
                {
                    blueprintCollections[i].isUnlocked = true;
                    blueprintCollectionSaveLoadData.SaveBlueprintCollectionData();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Values of 100000 or more are divided by 1000 with integer division and get "K". For example,
    /// 250000 becomes FormatNumber(250) + "K" = "250K", while 99999 stays "99,999". The group
    /// separator comes from the current culture.
    /// </summary>
    private string FormatNumber(int num)
    {
        if(num >= 100000)
        {
            return FormatNumber(num/1000) + "K";
        }

        return num.ToString("#,0");
    }
}
