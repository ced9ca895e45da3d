/*
 * Runs the in-game tutorial from saved milestone progress. It picks which dialogue lines to type,
 * where to place a pointing finger, and when to open tutorial panels, feature-unlock banners and a
 * rate prompt. Dialogue comes from a text asset split into lines and typed letter by letter by a
 * coroutine that restarts itself for each following line. Most decisions scan the shared milestone
 * list in MilestoneSaveLoadData by name, so the list's order decides which speech or pointer
 * position applies. Tutorial panels block camera and touch input through static flags and release
 * them only when no build or shop menu is open.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BitBenderGames;

public class TutorialControlHandler : MonoBehaviour
{
    /// <summary>
    /// Shared save object: its milestone list drives every branch here, and its flags (rate prompt
    /// shown, final tutorial speech reached) are written back through SaveMilestoneData.
    /// </summary>
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    /// <summary>
    /// Inspector value copied into tutorialCounter in Start.
    /// </summary>
    [SerializeField] private float tutorialCounterCache;

    [SerializeField] private GameObject tutorialCanvas;
    [SerializeField] private Animator textSpeecAnim;
    [SerializeField] private GameObject rerunSpeecButton;
    [SerializeField] private BuildRoomMenuControlHandler buildRoomMenuControlHandler;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private GameObject fingerTap;
    [SerializeField] private GameObject fingerTapUI;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private GameObject rateUsCanvas;
    [SerializeField] private GameObject featureUnlockedCanvas;
    [SerializeField] private GameObject chooseYourPerkTooltip;
    [SerializeField] private DoctorTaskControlHandler doctorTaskControlHandler;
    
    /// <summary>
    /// Set only from tutorialCounterCache in Start.
    /// </summary>
    private float tutorialCounter;

    [Header("Dialogue")]
    [SerializeField] private TextAsset textFile;
    /// <summary>
    /// Filled from textFile in Start when a file is assigned; otherwise the array set in the
    /// inspector is used. Speech ranges below index into it directly, so it needs at least 15
    /// entries for the ranges used here.
    /// </summary>
    [SerializeField] private string[] textLines;
    [SerializeField] private GameObject textBox;
    [SerializeField] private TextMeshProUGUI speechText;

    /// <summary>
    /// Must stay below a speech's end index for TextScroll to type letters, and not above endAtLine
    /// for EnableTutorialSpeech to run.
    /// </summary>
    [SerializeField] private int currentLine;
    /// <summary>
    /// Zero in the inspector means "up to the last loaded line"; Start replaces it with
    /// textLines.Length.
    /// </summary>
    [SerializeField] private int endAtLine;

    /// <summary>
    /// Seconds waited after each typed letter.
    /// </summary>
    [SerializeField] private float typeSpeed;

    [SerializeField] private Image staffPotrait;
    /// <summary>
    /// Talking portrait frames, cycled by TextScroll through indices 0 to 19, so at least 20
    /// sprites are needed.
    /// </summary>
    [SerializeField] Sprite[] staffSpeakingSprites;

    [Header("Tutorial Canvas")]
    [SerializeField] private GameObject mailTutorialCanvas;
    [SerializeField] private GameObject staffManagementTutorialCanvas;
    [SerializeField] private GameObject shopTutorialCanvas;
    [SerializeField] private GameObject medicalFacilityTutorialCanvas;
    [SerializeField] private GameObject utilityRoomTutorialCanvas;
    [SerializeField] private GameObject consumerRoomTutorialCanvas;
    [SerializeField] private GameObject questTutorialCanvas;
    [SerializeField] private GameObject hospitalUpkeepTutorialCanvas;
    [SerializeField] private GameObject liftTutorialCanvas;
    [SerializeField] private GameObject staffPassiveCanvas;
    [SerializeField] private GameObject jobTutorialCanvas;

    [Header("Sprites")]
    [SerializeField] private Sprite staffSprite;

    /// <summary>
    /// Last range passed to TextScroll, kept for RefreshSpeech. TextScroll rewrites the start on
    /// every line it types, so this holds the line in progress, not the first line of the speech.
    /// </summary>
    private int lineToStartIndex;
    private int lineToEndIndex;

    #region Universal Methods
    /// <summary>
    /// Loads the dialogue before choosing a speech, because CheckWhichSpeechBasedOnMilestone starts
    /// TextScroll, which reads textLines.
    /// </summary>
    private void Start()
    {
        tutorialCounter = tutorialCounterCache;

        if (textFile != null)
        {
            textLines = (textFile.text.Split('\n'));
        }

        // Runs after loading so the default end matches the number of lines just split from the
        // file.
        if (endAtLine == 0)
        {
            endAtLine = textLines.Length;
        }

        CheckWhichSpeechBasedOnMilestone();
        CheckForTutorialTooltip();
    }

    /// <summary>
    /// Shows the perk tooltip only while the saved first-perk flag is false and at least 10 floors
    /// exist; otherwise it hides it. Called at Start and again after each feature-unlock banner.
    /// </summary>
    public void CheckForTutorialTooltip()
    {
        MilestoneData milestoneData = milestoneSaveLoadData.milestoneData;

        if ((!milestoneData.isFirstTimePerk) && ConstVariable._totalFloor >= 10)
        {
            chooseYourPerkTooltip.SetActive(true);
        }
        else
        {
            chooseYourPerkTooltip.SetActive(false);
        }
    }

    public void CheckWhichSpeechBasedOnMilestone()
    {
        List<Milestone> milestoneList = milestoneSaveLoadData.milestoneData.milestones;

        for (int i = 0; i < milestoneList.Count; i++)
        {
            if (milestoneList[i].milestoneName == "Pharmacy")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    // Once "Pharmacy" is achieved, both pointers are hidden and no speech starts.
                    DisableFingerTap();
                    DisableFingerTapUI();

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "Break Room")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    EnableTutorialSpeech(11, 13);
                    EnableFingerTap(new Vector2(0, 1.7f));

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "A Good Start")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    EnableFingerTap(new Vector2(0, 0.06f));
                    EnableTutorialSpeech(9, 11);

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "Improvement")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    EnableTutorialSpeech(7, 9);
                    EnableFingerTap(new Vector2(0, 0.06f));

                    return;
                }
            }

            if (milestoneList[i].milestoneName == "New Hire")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    EnableTutorialSpeech(4, 5);

                    return;
                }                
            }
            else if (milestoneList[i].milestoneName == "Medical Clinic")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    EnableTutorialSpeech(3, 4);
                    EnableFingerTap(new Vector2(0, -3.3f));

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "Reception")
            {
                if (milestoneList[i].isAchieved == false)
                {
                    EnableTutorialSpeech(0, 2);
                    EnableFingerTap(new Vector2(0, -3.3f));

                    return;
                }
                else if (milestoneList[i].isAchieved == true)
                {
                    EnableTutorialSpeech(2, 3);
                    EnableFingerTap(new Vector2(0, -1.63f));
                }
            }
            else if (milestoneList[i].milestoneName == "The Doctor")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    EnableTutorialSpeech(5, 7);

                    return;
                }
            }
        }

    }

    public void SkipSpeechTextButton()
    {
        List<Milestone> milestoneList = milestoneSaveLoadData.milestoneData.milestones;

        for (int i = 0; i < milestoneList.Count; i++)
        {
            if (milestoneList[i].milestoneName == "Pharmacy")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "Break Room")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    SkipSpeechTextScrolling(12);

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "A Good Start")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    SkipSpeechTextScrolling(10);

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "Improvement")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    SkipSpeechTextScrolling(8);

                    return;
                }
            }

            if (milestoneList[i].milestoneName == "New Hire")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    SkipSpeechTextScrolling(4);
                    
                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "Medical Clinic")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    SkipSpeechTextScrolling(3);

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "Reception")
            {
                if (milestoneList[i].isAchieved == false)
                {
                    SkipSpeechTextScrolling(1);

                    return;
                }
                else if (milestoneList[i].isAchieved == true)
                {                    
                    SkipSpeechTextScrolling(2);

                    return;
                }
            }
            else if (milestoneList[i].milestoneName == "The Doctor")
            {
                if (milestoneList[i].isAchieved == true)
                {
                    SkipSpeechTextScrolling(6);

                    return;
                }

            }
        }
    }
    #endregion

    #region Speech Related Methods
    /// <summary>
    /// Shows one whole line and the static portrait. StopAllCoroutines ends every coroutine on this
    /// component, including a running RunFeatureUnlocked wait, and not only the typing chain.
    /// </summary>
    private void SkipSpeechTextScrolling(int textIndex)
    {
        StopAllCoroutines();
        staffPotrait.sprite = staffSprite;
        speechText.text = textLines[textIndex];
    }

    private void DisableTextBox()
    {
        textBox.SetActive(false);
    }

    private IEnumerator TextScroll(int lineToStart, int newEndAtALine)
    {
        // The tutorial canvas is not activated while the build room menu is open, but typing still
        // runs.
        if (buildRoomMenuControlHandler.GetIsInBuildRoomMenu() == false)
        {
            tutorialCanvas.SetActive(true);
        }        

        int textSFXCounter = 0;

        int letter = 0;
        speechText.text = string.Empty;

        lineToStartIndex = lineToStart;
        lineToEndIndex = newEndAtALine;

        // Throws if lineToStart is past the loaded lines, because indices are not range-checked.
        string textToPrint = textLines[lineToStart];

        int staffSpeakingSpriteIndex = 0;

        // When currentLine is not below the end index, no letters are typed, but the chain below
        // still advances through the range.
        if (currentLine < newEndAtALine)
        {
            while (letter < textToPrint.Length)
            {
                speechText.text += textToPrint[letter];

                // Spaces and periods play no sound and do not advance the counter. Other
                // characters cycle through the three sounds, so "Hi." plays sound 1 for H, sound 2
                // for i, and nothing for the period.
                if (textToPrint[letter].Equals(' ') || textToPrint[letter].Equals('.'))
                {

                }
                else if (textSFXCounter == 2)
                {
                    soundManager.PlayText03SFX();
                    textSFXCounter = 0;
                }
                else if (textSFXCounter == 1)
                {
                    soundManager.PlayText02SFX();
                    textSFXCounter++;
                }
                else if (textSFXCounter == 0)
                {
                    soundManager.PlayText01SFX();
                    textSFXCounter++;
                }

                letter++;

                // The frame is set before the wait, so each letter shows one talking frame for
                // typeSpeed seconds.
                staffPotrait.sprite = staffSpeakingSprites[staffSpeakingSpriteIndex];

                yield return new WaitForSeconds(typeSpeed);

                // Wraps after index 19, giving a 20-frame loop regardless of the array length.
                staffSpeakingSpriteIndex++;
                if (staffSpeakingSpriteIndex == 20)
                {
                    staffSpeakingSpriteIndex = 0;
                }
            }
        }

        // On the last line of a range, the chain stops. Only a range ending at 15 also fires the
        // "TutorialFinish" animator trigger and saves isAtFinalSpeechBasicTutorial.
        if (lineToStart == (newEndAtALine - 1))
        {
            if (newEndAtALine == 15)
            {
                textSpeecAnim.SetTrigger("TutorialFinish");
                milestoneSaveLoadData.milestoneData.isAtFinalSpeechBasicTutorial = true;
                milestoneSaveLoadData.SaveMilestoneData();
            }
        }
        else
        {
            // StartCoroutine runs the next line up to its first wait before control returns here,
            // so the reset below happens after that line's first letter appears.
            lineToStart = lineToStart + 1;
            StartCoroutine(TextScroll(lineToStart, newEndAtALine));
        }

        // Leaves the portrait on its first frame when typing ends.
        staffPotrait.sprite = staffSpeakingSprites[0];
    }

    /// <summary>
    /// Public entry for starting a speech range. Stopping coroutines first keeps two typing chains
    /// from writing into the same text at once.
    /// </summary>
    public void EnableTutorialSpeech(int lineToStart, int lineToEnd)
    {
        StopAllCoroutines();

        // Hides the text box instead of typing when currentLine has passed endAtLine.
        if (currentLine > endAtLine)
        {
            DisableTextBox();
            return;
        }

        StartCoroutine(TextScroll(lineToStart, lineToEnd));
    }

    /// <summary>
    /// Restarts typing from the line last reached, not from the start of the speech.
    /// </summary>
    public void RefreshSpeech()
    {
        EnableTutorialSpeech(lineToStartIndex, lineToEndIndex);
    }

    #endregion

    #region New Method for Each Tutorial Canvas

    /// <summary>
    /// Each "Open" panel call plays the flip sound, shows its panel, and, for most panels, blocks
    /// camera and touch input until the matching "Close" call.
    /// </summary>
    public void OpenMailTutorialCanvas()
    {
        soundManager.PlayNewspaperFlipSFX();
        mailTutorialCanvas.SetActive(true);

        DisableCameraScrolling();
    }

    /// <summary>
    /// After the mail panel closes, the staff management panel opens in its place while "Shopping
    /// Spree" is unachieved. The early return keeps input blocked for that panel.
    /// </summary>
    public void CloseMailTutorialCanvas()
    {
        mailTutorialCanvas.SetActive(false);

        List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

        for (int i = 0; i < milestones.Count; i++)
        {
            if (milestones[i].milestoneName == "Shopping Spree")
            {
                if (milestones[i].isAchieved == false)
                {
                    soundManager.PlayNewspaperFlipSFX();
                    staffManagementTutorialCanvas.SetActive(true);

                    return;
                }
            }
        }

        // Reached when "Shopping Spree" is achieved or absent from the list.
        EnableCameraScrolling();
    }

    /// <summary>
    /// Does not block input; when reached from CloseMailTutorialCanvas, the block set by the mail
    /// panel is still active.
    /// </summary>
    public void OpenStaffMangementTutorialCanvas()
    {
        soundManager.PlayNewspaperFlipSFX();
        staffManagementTutorialCanvas.SetActive(true);
    }

    public void CloseStaffManagementTutorialCanvas()
    {
        staffManagementTutorialCanvas.SetActive(false);

        EnableCameraScrolling();
        soundManager.PlayCancelMenuSFX();
    }

    public void OpenShopTutorialCanvas()
    {
        soundManager.PlayNewspaperFlipSFX();
        shopTutorialCanvas.SetActive(true);

        DisableCameraScrolling();
    }

    /// <summary>
    /// Leaves the camera and touch flags as they are.
    /// </summary>
    public void CloseShopTutorialCanvas()
    {
        shopTutorialCanvas.SetActive(false);

        soundManager.PlayCancelMenuSFX();
    }

    public void OpenMedicalFacilityTutorialCanvas()
    {
        soundManager.PlayNewspaperFlipSFX();
        medicalFacilityTutorialCanvas.SetActive(true);

        DisableCameraScrolling();
    }
    public void CloseMedicalFacilityTutorialCanvas()
    {
        medicalFacilityTutorialCanvas.SetActive(false);

        EnableCameraScrolling();
        soundManager.PlayCancelMenuSFX();
    }

    public void OpenUtilityRoomTutorialCanvas()
    {
        soundManager.PlayNewspaperFlipSFX();
        utilityRoomTutorialCanvas.SetActive(true);

        DisableCameraScrolling();
    }

    public void CloseUtilityRoomTutorialCanvas()
    {
        utilityRoomTutorialCanvas.SetActive(false);

        EnableCameraScrolling();
        soundManager.PlayCancelMenuSFX();
    }

    public void OpenConsumerRoomTutorialCanvas()
    {
        soundManager.PlayNewspaperFlipSFX();
        consumerRoomTutorialCanvas.SetActive(true);

        DisableCameraScrolling();
    }

    public void CloseConsumerRoomTutorialCanvas()
    {
        consumerRoomTutorialCanvas.SetActive(false);

        EnableCameraScrolling();
        soundManager.PlayCancelMenuSFX();
    }

    /// <summary>
    /// Feature-unlock pattern: clears all four banner icons, turns on this feature's icon (child 4)
    /// and sets the label at child 7, then shows the panel after the banner's four-second wait.
    /// Input is blocked at once, not after the wait.
    /// </summary>
    public void OpenQuestTutorialCanvas()
    {
        DisableFeatureUnlockedIcons();
        featureUnlockedCanvas.transform.GetChild(4).gameObject.SetActive(true);
        featureUnlockedCanvas.transform.GetChild(7).GetComponent<TextMeshProUGUI>().text = "Quest unlocked!";

        StartCoroutine(RunFeatureUnlocked(questTutorialCanvas));

        DisableCameraScrolling();
    }

    public void CloseQuestTutorialCanvas()
    {
        questTutorialCanvas.SetActive(false);

        EnableCameraScrolling();
        soundManager.PlayCancelMenuSFX();
    }
    /// <summary>
    /// Reopens the panel directly, with no banner and no input block.
    /// </summary>
    public void OpenQuestTutorial_SystemMenu()
    {
        soundManager.PlayNewspaperFlipSFX();
        questTutorialCanvas.SetActive(true);
    }

    public void OpenHospitalUpkeepTutorialCanvas()
    {
        DisableFeatureUnlockedIcons();
        featureUnlockedCanvas.transform.GetChild(6).gameObject.SetActive(true);
        featureUnlockedCanvas.transform.GetChild(7).GetComponent<TextMeshProUGUI>().text = "Perk unlocked!";

        StartCoroutine(RunFeatureUnlocked(hospitalUpkeepTutorialCanvas));

        DisableCameraScrolling();
    }

    /// <summary>
    /// The first time this panel closes with at least 5 floors, the rate prompt opens. Its flag is
    /// saved so the prompt appears only once.
    /// </summary>
    public void CloseHospitalUpkeepTutorialCanvas()
    {
        hospitalUpkeepTutorialCanvas.SetActive(false);

        EnableCameraScrolling();
        soundManager.PlayCancelMenuSFX();

        if (milestoneSaveLoadData.milestoneData.isRateUsUnlocked == false && ConstVariable._totalFloor >= 5)
        {
            rateUsCanvas.SetActive(true);

            milestoneSaveLoadData.milestoneData.isRateUsUnlocked = true;
            milestoneSaveLoadData.SaveMilestoneData();
            // Re-blocks input that EnableCameraScrolling just released, so the camera stays locked
            // behind the rate prompt.
            DisableCameraScrolling();
        }
    }

    public void OpenHospitalUpkeepTutorial_SystemMenu()
    {
        soundManager.PlayNewspaperFlipSFX();
        hospitalUpkeepTutorialCanvas.SetActive(true);
    }

    public void OpenLiftTutorialCanvas()
    {
        DisableFeatureUnlockedIcons();
        featureUnlockedCanvas.transform.GetChild(3).gameObject.SetActive(true);
        featureUnlockedCanvas.transform.GetChild(7).GetComponent<TextMeshProUGUI>().text = "Lift unlocked!";

        StartCoroutine(RunFeatureUnlocked(liftTutorialCanvas));

        DisableCameraScrolling();
    }

    public void CloseLiftTutorialCanvas()
    {
        liftTutorialCanvas.SetActive(false);

        EnableCameraScrolling();
        soundManager.PlayCancelMenuSFX();
    }

    public void OpenLiftTutorial_SystemMenu()
    {
        soundManager.PlayNewspaperFlipSFX();
        liftTutorialCanvas.SetActive(true);
    }

    /// <summary>
    /// Staff passive panel open and close change no input flags.
    /// </summary>
    public void OpenStaffPassiveTutorialCanvas()
    {
        soundManager.PlayNewspaperFlipSFX();
        staffPassiveCanvas.SetActive(true);
    }

    public void CloseStaffPassiveTutorialCanvas()
    {        
        staffPassiveCanvas.SetActive(false);

        soundManager.PlayCancelMenuSFX();
    }

    /// <summary>
    /// Same banner pattern as the quest panel, with icon child 5. The doctor task is added
    /// immediately, before the four-second banner ends.
    /// </summary>
    public void OpenJobTutorialCanvas()
    {
        DisableFeatureUnlockedIcons();
        featureUnlockedCanvas.transform.GetChild(5).gameObject.SetActive(true);
        featureUnlockedCanvas.transform.GetChild(7).GetComponent<TextMeshProUGUI>().text = "Job unlocked!";

        StartCoroutine(RunFeatureUnlocked(jobTutorialCanvas));

        DisableCameraScrolling();

        doctorTaskControlHandler.ProcessAddingDoctorTask();
    }

    public void CloseJobTutorialCanvas()
    {
        jobTutorialCanvas.SetActive(false);

        soundManager.PlayCancelMenuSFX();
        EnableCameraScrolling();
    }
    #endregion

    #region Camera Handling
    /// <summary>
    /// Sets the static menu flags read by CameraHandler and TouchInputController.
    /// </summary>
    void DisableCameraScrolling()
    {
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
    }

    void EnableCameraScrolling()
    {
        // Input is released only when neither the build room menu nor the Shop bottom menu is
        // open, so closing a panel over those menus keeps the camera locked.
        if (buildRoomMenuControlHandler.GetIsInBuildRoomMenu() == false && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop)
        {
            CameraHandler.isInMenu = false;
            TouchInputController.isInMenu = false;
        }        
    }

    #endregion 
    

    /// <summary>
    /// Places the scene pointer in world coordinates through its Transform.
    /// </summary>
    public void EnableFingerTap(Vector2 newVector2)
    {
        fingerTap.SetActive(true);

        fingerTap.GetComponent<Transform>().position = newVector2;
    }

    /// <summary>
    /// Places the UI pointer in coordinates local to its parent RectTransform.
    /// </summary>
    public void EnableFingerTapUI(Vector2 newVector2)
    {
        fingerTapUI.SetActive(true);

        fingerTapUI.GetComponent<RectTransform>().localPosition = newVector2;        
    }

    public void DisableFingerTap()
    {
        fingerTap.SetActive(false);
    }

    public void DisableFingerTapUI()
    {
        fingerTapUI.SetActive(false);
    }

    /// <summary>
    /// Tutorial-only pointer for the floor list. Before "Reception" is achieved, it points on floor
    /// 0 and hides on floor 1; after, the reverse. Other floors, or a list without "Reception",
    /// leave the pointer unchanged.
    /// </summary>
    public void EnableFingerTapBasedOnFloorNumberTapped()
    {
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

            for (int i = 0; i < milestones.Count; i++)
            {
                if (milestones[i].milestoneName == "Reception")
                {
                    if (!milestones[i].isAchieved)
                    {
                        if (FloorDataHandler.currentFloorSelected == 0)
                        {
                            EnableFingerTapUI(new Vector2(-72, 36));
                            return;
                        }
                        else if (FloorDataHandler.currentFloorSelected == 1)
                        {
                            DisableFingerTapUI();
                            return;
                        }                        
                    }                    
                    else if (milestones[i].isAchieved)
                    {
                        if (FloorDataHandler.currentFloorSelected == 0)
                        {
                            DisableFingerTapUI();
                            return;
                        }
                        else if (FloorDataHandler.currentFloorSelected == 1)
                        {
                            EnableFingerTapUI(new Vector2(-72, 36));
                            return;
                        }
                    }                    
                }
            }
        }
    }

    /// <summary>
    /// Same floor and "Reception" rule as the floor-number pointer, at the blueprint position.
    /// </summary>
    public void EnableFingerTapBasedOnMilestoneForBlueprintTapped()
    {
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

            for (int i = 0; i < milestones.Count; i++)
            {
                if (milestones[i].milestoneName == "Reception")
                {
                    if (!milestones[i].isAchieved)
                    {
                        if (FloorDataHandler.currentFloorSelected == 0)
                        {
                            EnableFingerTapUI(new Vector2(-64, -10));
                            return;
                        }
                        else if (FloorDataHandler.currentFloorSelected == 1)
                        {
                            DisableFingerTapUI();
                            return;
                        }     
                    }
                    else if (milestones[i].isAchieved)
                    {
                        if (FloorDataHandler.currentFloorSelected == 0)
                        {
                            DisableFingerTapUI();
                            return;
                        }
                        else if (FloorDataHandler.currentFloorSelected == 1)
                        {
                            EnableFingerTapUI(new Vector2(-64, -10));
                            return;
                        }
                    }                                      
                }
            }
        }
    }

    /// <summary>
    /// Picks a world pointer position after a room is built. The first achieved entry in list order
    /// wins, and nothing changes if none is achieved or the basic tutorial is done.
    /// </summary>
    public void EnableFingerTapBasedOnMilestoneForRoomBuilt()
    {
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

            for (int i = 0; i < milestones.Count; i++)
            {
                if (milestones[i].milestoneName == "Break Room")
                {
                    if (milestones[i].isAchieved == true)
                    {
                        EnableFingerTap(new Vector2(0, 1.7f));
                        return;
                    }
                }
                else if (milestones[i].milestoneName == "Improvement")
                {
                    if (milestones[i].isAchieved == true)
                    {
                        EnableFingerTap(new Vector2(0, 0.06f));
                        return;
                    }
                }
                else if (milestones[i].milestoneName == "New Hire")
                {
                    if (milestones[i].isAchieved == true)
                    {
                        EnableFingerTap(new Vector2(0, -1.63f));
                        return;
                    }
                }
                else if (milestones[i].milestoneName == "Medical Clinic")
                {
                    if (milestones[i].isAchieved == true)
                    {
                        EnableFingerTap(new Vector2(0, -3.3f));
                        return;
                    }
                }
                else if (milestones[i].milestoneName == "Reception")
                {
                    if (milestones[i].isAchieved == true)
                    {
                        EnableFingerTap(new Vector2(0, -1.63f));
                        return;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Only acts once "Medical Clinic" is achieved. It then rescans the whole list, and an achieved
    /// "Improvement" hides the pointer and ends the search.
    /// </summary>
    public void EnableFingerTapBasedOnRoomTapped()
    {
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

            for (int i = 0; i < milestones.Count; i++)
            {
                if (milestones[i].milestoneName == "Medical Clinic")
                {
                    if(milestones[i].isAchieved == true)
                    {
                        // Hide calls in this scan do not stop it; only show calls and the
                        // Improvement check return. A later entry can therefore still show the
                        // pointer after an earlier one hid it.
                        for (int j = 0; j < milestones.Count; j++)
                        {
                            if (milestones[j].milestoneName == "Improvement" && milestones[j].isAchieved == true)
                            {
                                DisableFingerTapUI();
                                return;
                            }

                            // An achieved "The Doctor" shows the pointer on floor 1. On floor 0 it
                            // hides it, whether achieved or not.
                            if (milestones[j].milestoneName == "The Doctor")
                            {
                                if (milestones[j].isAchieved == true && FloorDataHandler.currentFloorSelected == 1)
                                {
                                    EnableFingerTapUI(new Vector2(110, -168));
                                    return;
                                }
                                else if (FloorDataHandler.currentFloorSelected == 0)
                                {
                                    DisableFingerTapUI();
                                }
                            }
                            else if (milestones[j].milestoneName == "New Hire")
                            {
                                if (milestones[j].isAchieved == true && FloorDataHandler.currentFloorSelected == 1)
                                {
                                    EnableFingerTapUI(new Vector2(-19, 0));
                                    return;
                                }
                                else if(milestones[j].isAchieved == true && FloorDataHandler.currentFloorSelected == 0)
                                {
                                    DisableFingerTapUI();
                                }
                                else if (milestones[j].isAchieved == false && FloorDataHandler.currentFloorSelected == 0)
                                {
                                    EnableFingerTapUI(new Vector2(-19, 0));
                                    return;
                                }
                            }
                            else
                            {
                                // Any milestone name other than the three checked above hides the
                                // pointer.
                                DisableFingerTapUI();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pointer for the staff floor picker, shown at the same spot in two cases: "New Hire"
    /// unachieved on floor 0, or achieved on floor 1.
    /// </summary>
    public void EnableFingerTapBasedOnStaffSlectionFloorNumberTapped()
    {
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

            for (int i = 0; i < milestones.Count; i++)
            {
                // The outer loop keeps going after the inner scan ends without a return. Any later
                // entry that is not an achieved "Medical Clinic" then hides the pointer.
                if (milestones[i].milestoneName == "Medical Clinic" && milestones[i].isAchieved == true)
                {
                    for (int j = 0; j < milestones.Count; j++)
                    {
                        if (milestones[j].milestoneName == "New Hire")
                        {
                            if (milestones[j].isAchieved == false && FloorDataHandler.currentFloorSelected == 0)
                            {
                                EnableFingerTapUI(new Vector2(-45, 0));
                                return;
                            }
                            else if (milestones[j].isAchieved == true && FloorDataHandler.currentFloorSelected == 1)
                            {
                                EnableFingerTapUI(new Vector2(-45, 0));
                                return;
                            }
                            else
                            {
                                // Covers "New Hire" on any other floor and state combination.
                                DisableFingerTapUI();
                            }
                        }                           
                    }
                }
                else
                {
                    DisableFingerTapUI();
                }
            }
        }
    }

    /// <summary>
    /// Shows the floor selection pointer throughout the basic tutorial and hides it once that
    /// tutorial is done.
    /// </summary>
    public void EnableFingerTapOnFloorSelectionCanvas()
    {
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            EnableFingerTapUI(new Vector2(72, -167));
        }
        else
        {
            DisableFingerTapUI();
        }
    }

    /// <summary>
    /// Children 3 to 6 of the banner canvas are its feature icons; child 7 holds the label the Open
    /// methods set.
    /// </summary>
    private void DisableFeatureUnlockedIcons()
    {
        featureUnlockedCanvas.transform.GetChild(3).gameObject.SetActive(false);
        featureUnlockedCanvas.transform.GetChild(4).gameObject.SetActive(false);
        featureUnlockedCanvas.transform.GetChild(5).gameObject.SetActive(false);
        featureUnlockedCanvas.transform.GetChild(6).gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the app's store listing link, then closes the prompt and releases input under the same
    /// menu conditions as the panels.
    /// </summary>
    public void OpenRateUsURL()
    {
        Application.OpenURL("market://details?id=com.dradavan.minihospital");

        rateUsCanvas.SetActive(false);
        EnableCameraScrolling();
    }

    public void CloseRateUsCanvasButton()
    {
        EnableCameraScrolling();
        rateUsCanvas.SetActive(false);
    }

    /// <summary>
    /// Shows the banner for 4 seconds with a flash sound, then swaps in the given panel. The
    /// parameter hides the tutorialCanvas field inside this method.
    /// </summary>
    IEnumerator RunFeatureUnlocked(GameObject tutorialCanvas)
    {
        soundManager.PlayOpeningFlashSFX();
        featureUnlockedCanvas.SetActive(true);
        yield return new WaitForSeconds(4);
        featureUnlockedCanvas.SetActive(false);
        soundManager.PlayNewspaperFlipSFX();
        tutorialCanvas.SetActive(true);

        // Rechecks the perk tooltip, since the perk banner can appear once the floor and perk
        // conditions are met.
        CheckForTutorialTooltip();
    }
}
