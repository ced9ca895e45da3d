/*
 * Drives the bottom menu bar and several shared overlay panels. Each bottom button toggles one
 * page through ExecuteBottomButton, and each of its cases first clears every page with
 * ResetBottomButtonConfiguration, then opens the chosen page and records it in bottomMenuState.
 * Opening and closing pages set the static isInMenu flags on CameraHandler and
 * TouchInputController, so those flags are state shared beyond this class.
 * DisableOrEnableMenuButtons locks or unlocks each bottom button from saved milestone progress and
 * the floor count, and Start runs it before setting up the library, blueprint, maintenance-room
 * and consumer-goods data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BitBenderGames;
using UnityEngine.Purchasing;
using RestClient = Proyecto26.RestClient;

public class OverallMenuControlHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private StaffDataHandler employeeDataHandler;   // handles things like "how many staff does the player have", it also have overall staff list, and library staff list
    [SerializeField]
    private MailSaveLoadData mailSaveLoadData;
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;
    /// <summary>
    /// Root canvas whose Canvas component gets pixelPerfect turned on only when the shop tab opens;
    /// every other tab and the None case turn it off.
    /// </summary>
    [SerializeField]
    private GameObject overallMenuCanvas;
    [SerializeField]
    private FloorSelectionMenuHandler floorSelectionMenuHandler;
    [SerializeField]
    private MilestoneDataHandler milestoneDataHandler;
    [SerializeField]
    private BuildRoomMenuControlHandler buildRoomMenuControlHandler;
    /// <summary>
    /// Re-shown by CloseRoomStatusButton while the basic tutorial is still in progress.
    /// </summary>
    [SerializeField]
    private GameObject tutorialCanvas;
    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;
    /// <summary>
    /// Turned on as the last step of Start, after all menu data has been set up.
    /// </summary>
    [SerializeField]
    private GameObject gameFader;
    [SerializeField]
    private EventMenuControlHandler eventMenuControlHandler;   // responsible for displaying the particular event
    [SerializeField]
    private SalesControlHandler salesControlHandler;    // handle consumer goods sales
    [SerializeField]
    private TaskControlHandler taskControlHandler;
    
    [Header("TopMenu")] 
    [SerializeField]
    private TopMenuControlHandler topMenuControlHandler;
    [SerializeField]
    private MailControlHandler mailControlHandler;
    /// <summary>
    /// Hidden whenever a bottom tab opens; the reset does not show it directly but lets
    /// mailControlHandler decide whether the mail button shows.
    /// </summary>
    [SerializeField]
    private GameObject mailNotification;
    /// <summary>
    /// Hidden when any bottom tab opens and shown again by ResetBottomButtonConfiguration.
    /// </summary>
    [SerializeField]
    private GameObject questNotifications;
    /// <summary>
    /// This and the next two ticket/card canvases are shown only by the Shop case and hidden by
    /// every reset.
    /// </summary>
    [SerializeField]
    private GameObject staffTicketCanvas;
    [SerializeField]
    private GameObject blueprintTicketCanvas;
    [SerializeField]
    private GameObject vipCardCanvas;
    /// <summary>
    /// Hidden by every reset; only the None case and CloseAllCanvasButton ask topMenuControlHandler
    /// to decide whether it comes back.
    /// </summary>
    [SerializeField]
    private GameObject receptionWarningButton;


    [Header("BottomMenu")]
    [SerializeField]
    private GameObject menuCanvas;
    /// <summary>
    /// Pressed look for the active bottom button, set by AnimateButton.
    /// </summary>
    [SerializeField]
    private Sprite bottomButtonDownSprite;
    /// <summary>
    /// Released look, restored by ResetButtonAnimation.
    /// </summary>
    [SerializeField]
    private Sprite bottomButtonUpSprite;
    /// <summary>
    /// This and closeAllCanvasBGButton are hidden only by the Lift tab and shown again by every
    /// reset.
    /// </summary>
    [SerializeField]
    private GameObject fileBackgroundBorder;
    [SerializeField]
    private GameObject closeAllCanvasBGButton;

    [Header("Stats UI")]
    [SerializeField]
    private GameObject towerPageCanvas;
    [SerializeField]
    private Button TowerButtonBorder;
    [SerializeField]
    private GameObject towerText;
    /// <summary>
    /// When the tower button is locked, this icon is dimmed to 0.5 grey, darker than the 0.75 used
    /// for every other locked icon.
    /// </summary>
    [SerializeField]
    private RectTransform towerIconImageRectTransform;
    [SerializeField]
    private MiniHospitalStatsControlHandler miniHospitalStatsControlHandler;
    [SerializeField]
    private PerksControlHandler perksControlHandler;
    
    [Header("Staff Panel UI")]
    [SerializeField]
    private GameObject staffPageCanvas;
    [SerializeField]
    private StaffPanelHandler staffPanelHandler;
    [SerializeField]
    private GameObject staffStatusCanvas;
    [SerializeField]
    private Button staffButtonBorder;
    [SerializeField]
    private RectTransform staffIconImageRectTransform;
    [SerializeField]
    private GameObject staffText;
    [SerializeField]
    private StaffInformationHandler staffInformationHandler;
    [SerializeField]
    private GameObject staffNotificationIcon;
    [SerializeField]
    private StaffPassiveController staffPassiveController;

    [Header("Quest")]
	[SerializeField]
    private QuestDataHandler questDataHandler;
    [SerializeField]
    private GameObject questPageCanvas;
    [SerializeField]
    private GameObject questStatusPageCanvas;
    [SerializeField]
    private Button questButtonBorder;
    [SerializeField]
    private GameObject questText;
    [SerializeField]
    private RectTransform questIconImageRectTransform;
    /// <summary>
    /// Cleared when the quest tab opens; questDataHandler decides during each reset whether it
    /// should show again.
    /// </summary>
    [SerializeField]
    private Image questButtonNotificationIcon;
    
    [Header("Task")]
    [SerializeField]
    private Button taskButtonBorder;
    [SerializeField]
    private RectTransform taskIconImageRectTransform;
    /// <summary>
    /// Unlocked in DisableOrEnableMenuButtons at 12 floors; this class opens no page for it.
    /// </summary>
    [SerializeField]
    private Button jobButtonBorder;
    [SerializeField]
    private RectTransform jobIconImageRectTransform;

    [Header("Lift UI")]
    [SerializeField]
    private GameObject LiftPageCanvas;
    [SerializeField]
    private FloorLiftHandler floorLiftHandler;
    [SerializeField]
    private Button liftButtonBorder;
    [SerializeField]
    private GameObject liftButtonText;
    [SerializeField]
    private RectTransform liftIconImageRectTransform;

    [Header("Library UI")]
    [SerializeField]
    private GameObject libraryPageCanvas;
    [SerializeField]
    private Button libraryButtonBorder;
    [SerializeField]
    private GameObject libraryText;
    [SerializeField]
    private RectTransform libraryIconImageRectTransform;
    [SerializeField]
    private LibraryMenuControlHandler libraryMenuControlHandler;
    
    [Header("Shop UI")]
    [SerializeField]
    private GameObject shopPageCanvas;
    [SerializeField]
    private Button shopButtonBorder;
    [SerializeField]
    private RectTransform shopIconImageRectTransform;
    [SerializeField]
    private GameObject shopText;
    [SerializeField]
    private ShopMenuControlHandler shopMenuControlHandler;
    /// <summary>
    /// Animator on the shop button; opening the shop fires its finish trigger and then disables it.
    /// </summary>
    [SerializeField]
    private Animator shopButtonJumpAnim;

    [Header("Room Status")]
    [SerializeField]
    private GameObject roomStatusCanvas;
    [SerializeField]
    private GameObject staffSelectionCanvas;
    /// <summary>
    /// Scroll position and scrollability are reset on close so the next open starts at the top.
    /// </summary>
    [SerializeField]
    private ScrollRect staffSelectionScrollRect;
    [SerializeField]
    private GameObject roomInfoCanvas;
    [SerializeField]
    private ScrollRect roomInfoScrollRect;
    [SerializeField]
    private PatientSelectionControlHandler patientSelectionControlHandler;
    [SerializeField]
    private GameObject staffSortCanvas;
    [SerializeField]
    private StaffMaintenanceRoomHandler staffMaintenanceRoomHandler;
    [SerializeField]
    private GameObject staffMaintenanceCanvas;
    [SerializeField]
    private GameObject salesCanvas;

    [Header("Confirmation")]
    [SerializeField]
    private GameObject confirmationCanvas;

    [Header("Error status UI")]
    [SerializeField]
    private GameObject errorStatusCanvas;
    [SerializeField]
    private TextMeshProUGUI errorText;

    [Header("Currency")]
    [SerializeField]
    private CurrencyManager moneyManager;

    [Header("Audio")]
    [SerializeField]
    private SoundManager soundManager;

    [Header("Tooltip")]
    [SerializeField]
    private GameObject chooseYourPerkTooltip;

    /// <summary>
    /// Tab currently open; every reset sets it to None, and each open case sets it after that
    /// reset, so the order of those two steps matters.
    /// </summary>
    BottomMenuState bottomMenuState;

    /// <summary>
    /// Runs once when the component starts. Button lock states are applied first, so the bar
    /// already shows the right buttons as locked or unlocked before the library, milestone,
    /// blueprint, maintenance-room and consumer-goods data are built.
    /// </summary>
    private void Start()
    {
        // DISABLE OR ENABLE BOTTOM MENU BUTTON
        DisableOrEnableMenuButtons();

        // INITIALIZE STAFF PAGE
        libraryMenuControlHandler.InitiateStaffPageLibrary();

        // INITIALIZE MILESTONE PAGE
        libraryMenuControlHandler.InitializeMilestonePage();

        // INITIALIZE BLUEPRINT PANEL SLOTS
        buildRoomMenuControlHandler.InitializeBlueprintPanelSlots();

        // INITIALIZE STAFF MAINTENANCE ROOM SLOTS
        staffMaintenanceRoomHandler.InitializeRoomSlots();

        // INITIALIZE CONSUMER GOODS DATA
        salesControlHandler.InitConsumerGoodsData();

        // The fader is switched on only after all the initialisation calls above have returned.
        gameFader.SetActive(true);
    }

    // (ROOM SELECTION PAGE) - BACK BUTTON
    public void CloseRoomStatusButton() 
    {
        // Shows the tutorial canvas unless both flags are true. For example, tutorial done but not
        // at the final speech still shows it; it stays hidden only when both are true.
        if (milestoneSaveLoadData.milestoneData.isBasicTutorialDone == false || milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial == false) {
            tutorialCanvas.SetActive(true);
        }
        
        // Clears both input flags so camera and touch input resume once the room panels are gone.
        soundManager.PlayCloseDoorSFX();
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        confirmationCanvas.SetActive(false);

        // RESET ROOM STATUS & ROOM INFO CANVAS
        roomStatusCanvas.SetActive(false);  
        staffSelectionCanvas.SetActive(false);
        // A normalized position of 1 is the top of the scroll view.
        staffSelectionScrollRect.verticalNormalizedPosition = 1;    // reset position of scroll rect
        staffSelectionScrollRect.vertical = true;   // enable back scroll rect to be scrollable
        staffSortCanvas.SetActive(false);
        staffMaintenanceCanvas.SetActive(false);
        salesCanvas.SetActive(false);

        roomInfoCanvas.SetActive(false);
        roomInfoScrollRect.verticalNormalizedPosition = 1;    // reset position of scroll rect
        roomInfoScrollRect.vertical = true;   // enable back scroll rect to be scrollable

        // RESET PATIENT SELECTION CANVAS
        patientSelectionControlHandler.DeactivatePatientSelectionCanvas();

        // MANIPULATE THE TUTORIAL
        tutorialControlHandler.DisableFingerTapUI();
        // Runs after the finger tap is disabled so the tooltip check sees the panels already
        // closed.
        tutorialControlHandler.CheckForTutorialTooltip();
    }

    /// <summary>
    /// Closes the panel opened by EnableAndSetErrorText and lowers both menu flags, which
    /// EnableAndSetErrorText itself does not raise.
    /// </summary>
    public void CloseErrorStatusButton()
    {
        soundManager.PlayCloseMailSFX();
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        errorStatusCanvas.SetActive(false);
    }

    /// <summary>
    /// Raises both menu flags together with the menu canvas; CloseMainMenuCanvasButton is its exact
    /// inverse.
    /// </summary>
    public void OpenMainMenuCanvasButton()
    {
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
        menuCanvas.SetActive(true);
    }

    public void CloseMainMenuCanvasButton()
    {
        CameraHandler.isInMenu = false; 
        TouchInputController.isInMenu = false;
        menuCanvas.SetActive(false);
    }

    /// <summary>
    /// This and the following button handlers act as toggles: if the page's canvas is active the
    /// menu is cleared with None, otherwise that tab opens.
    /// </summary>
    public void OpenOrCloseTowerCanvasButton() 
    {
        if (towerPageCanvas.activeSelf) 
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else 
        {
            ExecuteBottomButton(BottomMenuState.Stats);
        }
    }

    public void OpenQuestCanvasButton() 
    {
        if (questPageCanvas.activeSelf) 
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else 
        {
            ExecuteBottomButton(BottomMenuState.Quest);
        }
    }

    /// <summary>
    /// In the lift toggle, TurnOnLiftMenu runs after ExecuteBottomButton so it acts on the freshly
    /// opened lift page.
    /// </summary>
    public void OpenOrCloseLiftCanvasButton() 
    {
        if (LiftPageCanvas.activeSelf) 
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else 
        {
            ExecuteBottomButton(BottomMenuState.Lift);
            floorLiftHandler.TurnOnLiftMenu();
        }
    }

    public void OpenLibraryCanvasButton()
    {
        if (libraryPageCanvas.activeSelf) 
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else 
        {
            ExecuteBottomButton(BottomMenuState.Library);
        }
    }

    public void OpenStaffSelectionCanvasButton()
    {
        if (staffPageCanvas.activeSelf) 
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else 
        {
            ExecuteBottomButton(BottomMenuState.Staff);
        }
    }

    public void OpenShopCanvasButton() 
    {
        if (shopPageCanvas.activeSelf) 
        {
            ExecuteBottomButton(BottomMenuState.None);
        }
        else 
        {
            ExecuteBottomButton(BottomMenuState.Shop);
        }
    }

    /// <summary>
    /// Same steps as the None case of ExecuteBottomButton, except the canvas pixelPerfect flag and
    /// the event button are left as they are, and the sound plays before the reset.
    /// </summary>
    public void CloseAllCanvasButton()
    {
        soundManager.PlayCloseMailSFX();
        // The reset hides the reception warning and booster canvases, so the three calls after it
        // let topMenuControlHandler decide whether each one comes back.
        ResetBottomButtonConfiguration();
        topMenuControlHandler.EnableOrDisableReceptionWarningButton();
        topMenuControlHandler.EnableOrDisablePatientBoosterCanvas();
        topMenuControlHandler.EnableOrDisableMarketingBoosterCanvas();
        tutorialControlHandler.CheckForTutorialTooltip();
    }

    /// <summary>
    /// Opens one bottom tab, or closes all of them for None. Every case starts with
    /// ResetBottomButtonConfiguration, which hides all pages and menuCanvas and sets the state to
    /// None; the case then shows its own page, sets bottomMenuState, presses its button with
    /// AnimateButton, and refreshes the event button. Values outside the listed cases do nothing.
    /// </summary>
    void ExecuteBottomButton(BottomMenuState state) 
    {
        switch (state) 
        {
            // The close case undoes the reset's hiding of the top bar items: the reset turns them
            // off, and topMenuControlHandler then turns back on those that should show.
            case BottomMenuState.None:
                ResetBottomButtonConfiguration();
                soundManager.PlayCloseMailSFX();
                topMenuControlHandler.EnableOrDisableReceptionWarningButton();
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                topMenuControlHandler.EnableOrDisablePatientBoosterCanvas();
                topMenuControlHandler.EnableOrDisableMarketingBoosterCanvas();
                eventMenuControlHandler.EnableOrDisableEventButton();
                tutorialControlHandler.CheckForTutorialTooltip();
                break;
            case BottomMenuState.Stats:
                // In the open cases only TouchInputController.isInMenu is set back to true after
                // the reset; CameraHandler.isInMenu stays false.
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Stats;
                // The stats are refreshed before the page is shown, and perk slots are set up
                // after it is shown.
                miniHospitalStatsControlHandler.UpdateStats();
                soundManager.PlayBottomTabSFX();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                towerPageCanvas.SetActive(true);
                AnimateButton(TowerButtonBorder, towerIconImageRectTransform, towerText);
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                perksControlHandler.InitPerkSlots();
                break;
            case BottomMenuState.Quest:
                ResetBottomButtonConfiguration();
                soundManager.PlayBottomTabSFX();
                bottomMenuState = BottomMenuState.Quest;
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                // Opening the quest tab clears the bottom button's notification icon; the next
                // reset asks questDataHandler whether it should show again.
                questButtonNotificationIcon.gameObject.SetActive(false);
                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                questPageCanvas.SetActive(true);
                questDataHandler.UpdateAcceptedQuestList();
                AnimateButton(questButtonBorder, questIconImageRectTransform, questText);
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Lift:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Lift;
                soundManager.PlayBottomTabSFX();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                LiftPageCanvas.SetActive(true);
                // Only the lift tab hides the file border and the background close button, so a
                // tap outside cannot close it. The next reset shows both again.
                fileBackgroundBorder.SetActive(false);
                closeAllCanvasBGButton.SetActive(false);
                AnimateButton(liftButtonBorder, liftIconImageRectTransform, liftButtonText);
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Library:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Library;
                soundManager.PlayBottomTabSFX();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                libraryPageCanvas.SetActive(true);
                AnimateButton(libraryButtonBorder, libraryIconImageRectTransform, libraryText);
                libraryMenuControlHandler.UpdateStaffPage();
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Staff:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Staff;
                soundManager.PlayBottomTabSFX();
                // Staff slots are refreshed before the page is shown, and the staff notification
                // icon is cleared once the tab is open.
                staffPanelHandler.UpdateStaffSlot();
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                staffPageCanvas.SetActive(true);
                AnimateButton(staffButtonBorder, staffIconImageRectTransform, staffText);
                DisableStaffNotification();
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = false;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            case BottomMenuState.Shop:
                ResetBottomButtonConfiguration();
                bottomMenuState = BottomMenuState.Shop;
                soundManager.PlayBottomTabSFX();
				// The ticket and VIP card canvases are shown only for the shop; every reset hides
				// them again.
				staffTicketCanvas.SetActive(true);
                blueprintTicketCanvas.SetActive(true);
                vipCardCanvas.SetActive(true);
                questNotifications.SetActive(false);
                mailNotification.SetActive(false);
                shopButtonJumpAnim.SetTrigger("FinishShopButtonJump");    // after open shop, trigger animation to delete placehlders stuffs
                shopButtonJumpAnim.enabled = false;
                shopMenuControlHandler.InitializeShopMenu();
                // Runs on every shop open; how repeat calls are handled is up to
                // milestoneDataHandler.
                milestoneDataHandler.ProcessMilestone("Shopping Spree");
                TouchInputController.isInMenu = true;
                menuCanvas.SetActive(true);
                shopPageCanvas.SetActive(true);
                AnimateButton(shopButtonBorder, shopIconImageRectTransform, shopText);
                // The only case that turns pixelPerfect on; every other case and None set it to
                // false.
                overallMenuCanvas.GetComponent<Canvas>().pixelPerfect = true;
                eventMenuControlHandler.EnableOrDisableEventButton();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Gives a bottom button its pressed look: down sprite, icon raised 20 units on its local y
    /// axis, label shown. ResetButtonAnimation restores the sprite, the zero position and the
    /// hidden label.
    /// </summary>
    void AnimateButton(Button newButton, RectTransform newRectTransform, GameObject newGO) 
    {
        newButton.GetComponent<UnityEngine.UI.Image>().sprite = bottomButtonDownSprite;
        newRectTransform.localPosition = new Vector3(0, 20, 0);
        newGO.SetActive(true);
    }

    void ResetButtonAnimation(Button newButton, RectTransform newRectTransform, GameObject newGO) 
    {
        newButton.GetComponent<UnityEngine.UI.Image>().sprite = bottomButtonUpSprite;
        newRectTransform.localPosition = new Vector3(0, 0, 0);
        newGO.SetActive(false);
    }

    /// <summary>
    /// Puts the whole bottom menu back to its closed state: state None, both menu flags false,
    /// every tab page and the shop-only canvases hidden, every button released, and the
    /// sub-handlers told to reset their own panels. It does not touch the lift page or the lift
    /// button, which ResetLiftButtonAnimation handles.
    /// </summary>
    public void ResetBottomButtonConfiguration() 
    {
        bottomMenuState = BottomMenuState.None;

        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        
        fileBackgroundBorder.SetActive(true);
        closeAllCanvasBGButton.SetActive(true);
        // The quest notifications come back here because each open case hid them; the mail button
        // is re-evaluated by its own handler.
        questNotifications.SetActive(true);
        mailControlHandler.EnableOrDisableMailButton();
        menuCanvas.SetActive(false);
        staffTicketCanvas.SetActive(false);
        blueprintTicketCanvas.SetActive(false);
        vipCardCanvas.SetActive(false);
        // These top bar items are hidden while a tab is open; callers that close the menu turn
        // them back on through topMenuControlHandler.
        receptionWarningButton.SetActive(false);
        topMenuControlHandler.DisablePatientBoosterCanvas();
        topMenuControlHandler.DisableMarketingBoosterCanvas();

        // RESET TOWER BUTTON 
        towerPageCanvas.SetActive(false);
        ResetButtonAnimation(TowerButtonBorder, towerIconImageRectTransform, towerText);

        // RESET QUEST BUTTON 
        questPageCanvas.SetActive(false);
        questStatusPageCanvas.SetActive(false);
        ResetButtonAnimation(questButtonBorder, questIconImageRectTransform, questText);
        // Runs after the quest pages are hidden so the icon matches any quest accepted while the
        // tab was open.
        questDataHandler.ProcessQuestBottomButtonNotificationIcon();    // account of notification icon changed after quest being accepted

        // RESET TASK BUTTONS
        taskControlHandler.ResetTaskButtons();

        // RESET LIBRARY BUTTON
        libraryPageCanvas.SetActive(false);
        libraryMenuControlHandler.ResetLibraryPage();
        ResetButtonAnimation(libraryButtonBorder, libraryIconImageRectTransform, libraryText);
        // The blueprint info panel is a field on the library handler, so it is hidden directly
        // here on top of ResetLibraryPage.
        libraryMenuControlHandler.blueprintInfoCanvas.SetActive(false);

        // RESET SHOP CANVAS
        shopPageCanvas.SetActive(false);
        ResetButtonAnimation(shopButtonBorder, shopIconImageRectTransform, shopText);
        shopMenuControlHandler.ResetShopTabCanvas();

        // RESET STAFF BUTTON & STAFF STATUS PANEL
        staffStatusCanvas.SetActive(false);
        staffPageCanvas.SetActive(false);
        staffInformationHandler.DisableStaffPassiveCanvas();
        ResetButtonAnimation(staffButtonBorder, staffIconImageRectTransform, staffText);
        // Runs after the passive canvas is disabled and the staff button is released.
        staffPassiveController.CheckForUnequipPassive();

        // RESET CONFIRMATION CANVAS
        confirmationCanvas.SetActive(false);

        // The staff-obtained panel is a field on the shop handler and is hidden on every reset,
        // whichever tab was open.
        shopMenuControlHandler.staffObtainedCanvas.SetActive(false);

        // TOOLTIP BUTTON
        chooseYourPerkTooltip.SetActive(false);
    }

    /// <summary>
    /// Releases only the lift button and sets the state to None, without hiding any canvas or
    /// changing the menu flags.
    /// </summary>
    public void ResetLiftButtonAnimation() 
    {
        ResetButtonAnimation(liftButtonBorder, liftIconImageRectTransform, liftButtonText);
        bottomMenuState = BottomMenuState.None;
    }

    // The button to access floorSelectionCanvas
    public void OpenFloorSelectionCanvasButton()
    {
        // The floor check and anything it opens are left entirely to floorSelectionMenuHandler.
        floorSelectionMenuHandler.CheckFloorOccupancy();
    }

    // The button to close staff status canvas
    public void CloseStaffStatusCanvasButton() 
    {
        // Hides only the staff status panel; the staff page, the menu flags and bottomMenuState
        // are left unchanged.
        staffStatusCanvas.SetActive(false);
        soundManager.PlayCancelMenuSFX();
    }

    // Getter methods
    public BottomMenuState GetBottomMenuState()
    {
        // Reads None after any reset or after ResetLiftButtonAnimation, and otherwise the last tab
        // opened through ExecuteBottomButton.
        return bottomMenuState;
    }
    
    /// <summary>
    /// Shows the error panel with the given text. It does not raise the menu flags, but
    /// CloseErrorStatusButton lowers them.
    /// </summary>
    public void EnableAndSetErrorText(string newText)
    {
        errorStatusCanvas.SetActive(true);
        errorText.text = newText;
    }

    /// <summary>
    /// Re-applies lock rules to every bottom button: an unlocked button is interactable with white
    /// border and icon, a locked one is non-interactable and tinted grey. Tower needs the basic
    /// tutorial; staff, library and shop need player level 3 or more; quest needs isFirstQuest;
    /// task and job need the tutorial plus 9 and 12 floors. For example, with the tutorial done and
    /// 10 floors, task is unlocked and job stays locked.
    /// </summary>
    public void DisableOrEnableMenuButtons()
    {
        #region TOWER MENU
        if (CheckIfBasicTutorialFinished())
        {
            TowerButtonBorder.interactable = true;
            TowerButtonBorder.GetComponent<Image>().color = new Color(1f,1f,1f);
            towerIconImageRectTransform.GetComponent<Image>().color = new Color(1f,1f,1f);
        }
        else
        {
            TowerButtonBorder.interactable = false;
            TowerButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            towerIconImageRectTransform.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }

        // staff menu
        if (milestoneSaveLoadData.milestoneData.playerLevel >= 3)
        {
            staffButtonBorder.interactable = true;
            staffButtonBorder.GetComponent<Image>().color = new Color(1f,1f,1f);
            staffIconImageRectTransform.GetComponent<Image>().color = new Color(1f,1f,1f);
        }
        else
        {
            staffButtonBorder.interactable = false;
            staffButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            staffIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }
        #endregion

        #region QUEST MENU
        if (milestoneSaveLoadData.milestoneData.isFirstQuest) 
        {
            questButtonBorder.interactable = true;
            questButtonBorder.GetComponent<Image>().color = new Color(1f,1f,1f);
            questIconImageRectTransform.GetComponent<Image>().color = new Color(1f,1f,1f);
        } 
        else if ((milestoneSaveLoadData.milestoneData.isFirstQuest == false)) 
        {
            questButtonBorder.interactable = false;
            questButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            questIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }
        #endregion

        #region TASK MENU
        // Floor count is read from the static ConstVariable._totalFloor, not from the saved
        // milestone data.
        if (CheckIfBasicTutorialFinished() && ConstVariable._totalFloor >= 9) 
        {
            taskButtonBorder.interactable = true;
            taskButtonBorder.GetComponent<Image>().color = new Color(1f,1f,1f);
            taskIconImageRectTransform.GetComponent<Image>().color = new Color(1f,1f,1f);
        } 
        else
        {
            taskButtonBorder.interactable = false;
            taskButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            taskIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }
        #endregion

        #region JOB MENU
        if (CheckIfBasicTutorialFinished() && ConstVariable._totalFloor >= 12) 
        {
            jobButtonBorder.interactable = true;
            jobButtonBorder.GetComponent<Image>().color = new Color(1f,1f,1f);
            jobIconImageRectTransform.GetComponent<Image>().color = new Color(1f,1f,1f);
        } 
        else
        {
            jobButtonBorder.interactable = false;
            jobButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            jobIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }
        #endregion

        #region LIBRARY MENU
        if (milestoneSaveLoadData.milestoneData.playerLevel >= 3)
        {
            libraryButtonBorder.interactable = true;
            libraryButtonBorder.GetComponent<Image>().color = new Color(1f,1f,1f);
            libraryIconImageRectTransform.GetComponent<Image>().color = new Color(1f,1f,1f);
        }
        else 
        {
            libraryButtonBorder.interactable = false;
            libraryButtonBorder.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            libraryIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }
        #endregion

        #region SHOP MENU
        if (milestoneSaveLoadData.milestoneData.playerLevel >= 3)
        {
            shopButtonBorder.interactable = true;
            shopButtonBorder.GetComponent<Image>().color = new Color(1f,1f,1f);
            shopIconImageRectTransform.GetComponent<Image>().color = new Color(1f,1f,1f);
        }
        else 
        {
            shopButtonBorder.interactable = false;
            shopButtonBorder.GetComponent<Image>().color = new Color(0.75f,0.75f,0.75f);
            shopIconImageRectTransform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        }
        #endregion

        // The event button is refreshed on every run, whatever the locks above resolved to.
        eventMenuControlHandler.EnableOrDisableEventButton();
    }

    /// <summary>
    /// Returns the saved isBasicTutorialDone flag unchanged.
    /// </summary>
    private bool CheckIfBasicTutorialFinished()
    {
        if (milestoneSaveLoadData.milestoneData.isBasicTutorialDone) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called when the staff tab opens; EnableStaffNotificationIcon is its counterpart.
    /// </summary>
    public void DisableStaffNotification()
    {
        staffNotificationIcon.SetActive(false);
    }

    public void EnableStaffNotificationIcon()
    {
        staffNotificationIcon.SetActive(true);
    }

}
