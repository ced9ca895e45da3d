/*
 * Drives a hospital ward's patient-selection UI in Unity. Each patient in the saved list is shown
 * in the slot button with the same index, and clicking a filled slot opens a detail panel. From
 * there the patient can be placed on the left or right bed of the current floor, taken off a bed,
 * or declined and deleted. Two fields connect separate button calls: slotIndexSelected is set by a
 * slot click, and leftOrRightIndexSlot is set by ActivatePatientSelectionCanvas; the confirm and
 * decline handlers read them later. A floorNumber of 999 marks a patient who is off every floor,
 * and a bed ID of 0 marks an empty bed. Every change is saved through the save/load data objects
 * before the portraits, difficulty total and red/green backgrounds are redrawn.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component attached to the selection UI; all of its public methods are entry points for buttons
/// or for other handlers.
/// </summary>
public class PatientSelectionControlHandler : MonoBehaviour
{
    //REFERENCES AND SET VARIABLES
    [SerializeField] private WardSaveLoadData wardSaveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private WardDataHandler wardDataHandler;
    [SerializeField] private AdmittedPatientDataHandler admittedPatientDataHandler;
    [SerializeField] private GameObject patientSelectionCanvas;
    /// <summary>
    /// Filled in Start from the button children, so slot i lines up with index i of the admitted
    /// patient list.
    /// </summary>
    public List<GameObject> patientPanelSlots;
    [SerializeField] private GameObject patientSlotHolder;
    [SerializeField] AdmittedPatientSaveLoadData admittedPatientSaveLoadData;
    [SerializeField] SOCacheLoader soCacheLoader;
    [SerializeField] PopupCanvasManager popupCanvasManager;

    [Header("Patients UI")]
    [SerializeField] private Image leftPatientIcon, rightPatientIcon;
    [SerializeField] private TextMeshProUGUI difficultyText, totalKnowledgeText;
    [SerializeField] private GameObject leftPatientHealthBarHolder, rightPatientHealthBarHolder;
    [SerializeField] private GameObject leftPatientXButton, rightPatientXButton;
    [SerializeField] private Image redGreenLeftBG, redGreenRightBG;
    [SerializeField] private Sprite bedSprite, needWardSprite;

    [Header("Patient Admision Info")]
    [SerializeField] private GameObject patientAdmissionInfoCanvas;
    [SerializeField] GameObject declinePatientConfirmationCanvas;
    [SerializeField] private Image patientIcon;
    [SerializeField] private TextMeshProUGUI patientNameText, patientAgeText, patientDifficultyText;
    [SerializeField] private TextMeshProUGUI tagText;
    /// <summary>
    /// Index into the admitted patient list of the last clicked filled slot; the confirm, decline
    /// and confirm-decline handlers all act on this patient.
    /// </summary>
    private int slotIndexSelected;
    /// <summary>
    /// Target bed chosen when the selection canvas was opened; ConfirmAssignPatientToFloor writes
    /// the patient ID into this bed.
    /// </summary>
    private int leftOrRightIndexSlot; 
    /// <summary>
    /// Cached totals compared by ChangeRedOrGreenBG; each is recomputed only by its own Process
    /// method, so the other one keeps its last stored value.
    /// </summary>
    private int totalDifficulty, totalKnowledge;

    void Start()
    {
        // Listeners are wired once at startup, so slot buttons added later get no click handler.
        AddPatientSlotButtonToAListener();
    }

    
    private void AddPatientSlotButtonToAListener()
    {
        // The buttons sit under the holder's first child, which is also the content rect that is
        // resized for scrolling.
        Transform buttonHolder = patientSlotHolder.transform.GetChild(0);
        for (int i = 0; i < buttonHolder.childCount; i++)
        {
            GameObject button = buttonHolder.GetChild(i).gameObject;
            patientPanelSlots.Add(button);
            // A per-iteration copy is needed because the loop variable is shared by every lambda;
            // without it, every button would pass the final loop count.
            int tempi = i;
            patientPanelSlots[i].GetComponent<Button>().onClick.AddListener(() => TaskOnClick(tempi));
        }
    }

    private void TaskOnClick(int i) //Sprite will be blank if there is no sprite in the slot
    {
        // An empty slot has a null sprite after the reset, so clicks on it are ignored; a patient
        // whose sprite lookup fails cannot be opened either.
        if (patientPanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite == null) return;

        slotIndexSelected = i;
        OpenPatientAdmissionInfoCanvas(i);
    }
    //OPENING AND CLOSING THE PATIENT SELECTION CANVAS------------------------------------------------------------------------------
    public void UpdatePatientSelectionSlotUI()
    {
        // Hiding every slot first makes leftover slots disappear when the list shrinks; after a
        // decline takes the list from 5 patients to 4, slot 4 stays hidden.
        ResetSlotIndexAndPatientImageIcon();
        List<AdmittedPatient> newPatients = admittedPatientSaveLoadData.admittedPatientData.patients;
        // Patient i always fills slot i, so the patient count must not exceed the number of slots,
        // or the indexing below goes out of range.
        for (int i = 0; i < newPatients.Count; i++)
        {
            AddPatientSpriteToSlot(newPatients[i].patientSOName, i);
            AddNickNameToSlot(newPatients[i].patietnNickName, i);
            UpdateDifficultyText(newPatients[i].knowledgeRequired, i);
            AddPatientStatusIconToSlot(newPatients[i], i);
            UpdateRoomNameText(newPatients[i], i);
            UpdatePatientHealthBarUI(newPatients[i], i);
        }
        UpdateScrollableRect(newPatients.Count);
    }

    private void UpdateScrollableRect(int totalPatients)
    {
        // Only 7–9 and 10–12 patients turn on scrolling. The y position is minus half the height
        // (384 → -192, 500 → -250), which keeps the top edge in place. Any other count turns
        // scrolling off and leaves the content size as it was last set.
        if(totalPatients >= 7 && totalPatients < 10)
        {
            SetpatientSelectionScrollRectYpositionAndHeight(-192f, 384);
        }
        else if(totalPatients >= 10 && totalPatients < 13)
        {
            SetpatientSelectionScrollRectYpositionAndHeight(-250f, 500);
        }
        else
        {
            patientSlotHolder.GetComponent<ScrollRect>().vertical = false;
        }
    }

    private void SetpatientSelectionScrollRectYpositionAndHeight(float yPosition, float height)
    {
        // Scrolling is switched on before resizing, and the normalized position of 1 jumps the
        // list back to the top.
        patientSlotHolder.GetComponent<ScrollRect>().vertical = true;
        patientSlotHolder.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0.37f, yPosition);
        patientSlotHolder.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(249.21f, height);
        patientSlotHolder.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
    }
    

    private void UpdateRoomNameText(AdmittedPatient newAdmittedPatient, int slotIndex)
    {
        Transform roomNameText = patientPanelSlots[slotIndex].transform.GetChild(7);
        // 999 means the patient is not on a floor, so there is no room name to show.
        if (newAdmittedPatient.floorNumber == 999) roomNameText.gameObject.SetActive(false);
        else
        {
            roomNameText.gameObject.SetActive(true);
            // The room label's text lives on its second child, and the first child is left
            // untouched.
            roomNameText.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = newAdmittedPatient.roomName;
        }
    }

    private void UpdateDifficultyText(int knowledgeRequired, int slotIndex)
    {
        // Slots rely on a fixed child order: 0 icon, 2 health holder, 4 difficulty, 5 nickname, 6
        // status icon, 7 room label. Reordering the prefab children breaks these lookups.
        patientPanelSlots[slotIndex].transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = knowledgeRequired.ToString();
    }

    private void AddNickNameToSlot(string patientNickName, int slotIndex)
    {
        patientPanelSlots[slotIndex].transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = patientNickName;
    }

    private void AddPatientSpriteToSlot(string patientName, int slotIndex)
    {
        patientPanelSlots[slotIndex].SetActive(true);
        // Alpha is set back to 1 because the reset made the icon fully transparent.
        patientPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        patientPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().sprite = GetPatientSprite(patientName);
    }

    private void AddPatientStatusIconToSlot(AdmittedPatient newPatient, int slotIndex)
    {
        patientPanelSlots[slotIndex].transform.GetChild(6).gameObject.SetActive(true);
        // A bed icon marks a patient already placed on a floor; a need-ward icon marks one still
        // waiting.
        if (newPatient.isAdmitted)
        {
            patientPanelSlots[slotIndex].transform.GetChild(6).GetComponent<Image>().sprite = bedSprite;
        }
        else if (!newPatient.isAdmitted)
        {
            patientPanelSlots[slotIndex].transform.GetChild(6).GetComponent<Image>().sprite = needWardSprite;
        }
    }

    private Sprite GetPatientSprite(string patientName)
    {
        // Linear search that returns the first cached entry whose patientName equals the given
        // name, or null when none matches.
        for(int i = 0; i < soCacheLoader.inPatientSOCache.Length; i++)
        {
            if(soCacheLoader.inPatientSOCache[i].patientName == patientName)
            {
                return soCacheLoader.inPatientSOCache[i].sprite;
            }
        }

        return null;
    }

    private void ResetSlotIndexAndPatientImageIcon()
    {
        for (int i = 0; i < patientPanelSlots.Count; i++)
        {
            patientPanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = null;
            // Clearing both sprite and alpha keeps the empty image invisible and lets TaskOnClick
            // detect the empty slot.
            patientPanelSlots[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            patientPanelSlots[i].gameObject.SetActive(false);
        }
    }

    public void ActivatePatientSelectionCanvas(int slotIndex)
    {
        // Static flag that AdmittedPatientDataHandler reads to know the menu is open;
        // DeactivatePatientSelectionCanvas clears it.
        AdmittedPatientDataHandler.inPatientSelectionMenu = true;
        // Remembers which bed (0 left, 1 right) opened the menu, for the later confirm.
        leftOrRightIndexSlot = slotIndex;
        patientSelectionCanvas.SetActive(true);
    }
    public void DeactivatePatientSelectionCanvas()
    {
        AdmittedPatientDataHandler.inPatientSelectionMenu = false;
        patientSelectionCanvas.SetActive(false);
        // Closing the list also closes any detail panel left open on top of it.
        ClosePatientAdmissionInfoCanvas();
    }
    private void UpdatePatientHealthBarUI(AdmittedPatient newAdmittedPatient, int slotIndex)
    {
        // Resolves the slot's health holder, bar and label children, then hands off to the shared
        // sizing method.
        GameObject patientHealthHolder = patientPanelSlots[slotIndex].transform.GetChild(2).gameObject;
        RectTransform patientHealthBar = patientHealthHolder.transform.GetChild(1).GetComponent<RectTransform>();
        TextMeshProUGUI healthValue = patientHealthHolder.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

        int newPatientHealth = newAdmittedPatient.health;
        int maxPatientHealth = newAdmittedPatient.maxHealth;

        UpdatePatientHealthBarUI(patientHealthHolder, patientHealthBar, healthValue, newPatientHealth, maxPatientHealth);
    }
    private void UpdatePatientHealthBarUI(GameObject patientHealthHolder, RectTransform patientHealthBar, TextMeshProUGUI healthValue, int patientHealth, int maxPatientHealth)
    {
        patientHealthHolder.SetActive(true);
        // The bar's right edge is pulled in by the missing health. With a holder 200 wide,
        // maxHealth 10 and health 7, the step is 20 and the result is 60, so offsetMax.x becomes
        // -60. The top offset is fixed at 5.
        float stepSize = patientHealthHolder.GetComponent<RectTransform>().sizeDelta.x / maxPatientHealth;
        float result = stepSize * (maxPatientHealth - patientHealth);

        patientHealthBar.offsetMax = new Vector2(-result, 5f);
        healthValue.text = patientHealth.ToString() + "/" + maxPatientHealth.ToString();
    }
    //OPENING AND CLOSING THE PATIENT ADMISSION CANVAS--------------------------------------------
    
    public void ClosePatientAdmissionInfoCanvas()
    {
        patientAdmissionInfoCanvas.SetActive(false);
    }

    public void ConfirmAssignPatientToFloor()
    {
        Ward currentWard = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected];
        AdmittedPatient patientWanted = admittedPatientSaveLoadData.admittedPatientData.patients[slotIndexSelected];
        // An admitted patient cannot be placed again; the error names the floor that already holds
        // them.
        if (patientWanted.isAdmitted)
        {
            popupCanvasManager.ActivatePopupError("Patient is currently being treated at floor " + patientWanted.floorNumber);
        }
        else if (!patientWanted.isAdmitted)
        {
            // The patient object is created before the bed is cleared. RemovePatientFromFloor then
            // destroys only the previous occupant, found by that occupant's ID.
            admittedPatientDataHandler.InstantiatePatientOnFloor(patientWanted);
            //If you're placing a patient on a bed that needs a patient to be removed
            //The 0 stands for left or right index slot on the ward, 0 is left, 1 is right
            RemovePatientFromFloor(leftOrRightIndexSlot);

            // The patient's own record is updated and saved first, so the difficulty sum below
            // already counts them on this floor.
            patientWanted.floorNumber = FloorDataHandler.currentFloorSelected;
            patientWanted.roomName = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].roomName;
            patientWanted.isAdmitted = true;
            admittedPatientSaveLoadData.SaveAdmittedPatientData();

            // Storing the ID in the bed slot is what makes the bed count as occupied for
            // portraits, colours and later removal.
            wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].patientID[leftOrRightIndexSlot] = patientWanted.patientID;
            wardSaveLoadData.SaveWardData();

            // Redraws the bed portraits and health bars from the ward data that was just saved.
            UpdatePatientPotraitAndHealthUIRoomStatus();

            patientAdmissionInfoCanvas.SetActive(false);
            patientSelectionCanvas.SetActive(false);
            if (leftOrRightIndexSlot == 0)
            {
                leftPatientXButton.SetActive(true);
            }
            else if (leftOrRightIndexSlot == 1)
            {
                rightPatientXButton.SetActive(true);
            }
            ProcessDifficultyValueUI();

            // Re-evaluates the floor's lighting now that bed occupancy has changed.
            wardDataHandler.CheckRoomOccupancyForLightingSwitches(FloorDataHandler.currentFloorSelected);
        }
    }

    /// <summary>
    /// Sums knowledgeRequired over patients whose floorNumber is the current floor. Patients
    /// needing 3 and 4 give "Difficulty: 7", while a total of 0 blanks the text. The background
    /// colours are then refreshed.
    /// </summary>
    public void ProcessDifficultyValueUI()
    {
        List<AdmittedPatient> newPatients = admittedPatientSaveLoadData.admittedPatientData.patients;

        totalDifficulty = 0;
        for (int i = 0; i < newPatients.Count; i++)
        {
            if (newPatients[i].floorNumber == FloorDataHandler.currentFloorSelected)
            {
                totalDifficulty += newPatients[i].knowledgeRequired;
            }
        }
        if (totalDifficulty != 0)
        {
            difficultyText.text = "Difficulty: " + totalDifficulty.ToString();
        }
        else
        {
            difficultyText.text = string.Empty;
        }
        ChangeRedOrGreenBG();
    }
    /// <summary>
    /// Sums knowledge over staff on the current floor whose hospitalType is PatientsWard, shows it
    /// (blank when 0), and refreshes the background colours.
    /// </summary>
    public void ProcessTotalKnowledgeValueUI()
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        totalKnowledge = 0;
        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].floorNumber == FloorDataHandler.currentFloorSelected && staffList[i].hospitalType == HospitalType.PatientsWard)
            {
                totalKnowledge += staffList[i].staffStats.knowledge;
            }
        }
        if (totalKnowledge != 0)
        {
            totalKnowledgeText.text = "Knowledge: " + totalKnowledge.ToString();
        }
        else
        {
            totalKnowledgeText.text = string.Empty;
        }

        ChangeRedOrGreenBG();
    }
    /// <summary>
    /// With no difficulty, both backgrounds are hidden. Otherwise an occupied bed turns green when
    /// knowledge ≥ difficulty and red when it is lower, and an empty bed is hidden. With knowledge
    /// 5, difficulty 7 and only the left bed filled, left turns red and right is hidden. If both
    /// bed IDs are 0, the colours are left unchanged.
    /// </summary>
    private void ChangeRedOrGreenBG()
    {
        int[] patientsIDInRoom = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].patientID;
        Color invisible = new Color(0f, 0f, 0f, 0f);
        //Green
        Color green = new Color(56 / 255f, 199 / 255f, 190 / 255f);
        //Red
        Color red = new Color(148 / 255f, 77 / 255f, 77 / 255f);
        if (totalDifficulty == 0)
        {
            redGreenLeftBG.color = invisible;
            redGreenRightBG.color = invisible;
        }
        else if (totalKnowledge >= totalDifficulty)
        {
            if (patientsIDInRoom[0] != 0 && patientsIDInRoom[1] == 0)
            {
                redGreenLeftBG.color = green;
                redGreenRightBG.color = invisible;
            }
            else if (patientsIDInRoom[0] == 0 && patientsIDInRoom[1] != 0)
            {
                redGreenLeftBG.color = invisible;
                redGreenRightBG.color = green;
            }
            else if (patientsIDInRoom[0] != 0 && patientsIDInRoom[1] != 0)
            {
                redGreenLeftBG.color = green;
                redGreenRightBG.color = green;
            }
        }
        else if (totalKnowledge < totalDifficulty)
        {
            if (patientsIDInRoom[0] != 0 && patientsIDInRoom[1] == 0)
            {
                redGreenLeftBG.color = red;
                redGreenRightBG.color = invisible;
            }
            else if (patientsIDInRoom[0] == 0 && patientsIDInRoom[1] != 0)
            {
                redGreenLeftBG.color = invisible;
                redGreenRightBG.color = red;
            }
            else if (patientsIDInRoom[0] != 0 && patientsIDInRoom[1] != 0)
            {
                redGreenLeftBG.color = red;
                redGreenRightBG.color = red;
            }
        }
    }

    public void DeclinePatientButton()
    {
        AdmittedPatient patientToDecline = admittedPatientSaveLoadData.admittedPatientData.patients[slotIndexSelected];
        // Only a patient off every floor (999) may be declined; one on a bed must be removed with
        // the X button first.
        if(patientToDecline.floorNumber != 999)
        {
            popupCanvasManager.ActivatePopupError("Please remove patient from floor");
        }
        else
        {
            declinePatientConfirmationCanvas.SetActive(true);
        }
    }

    public void ConfirmDeclinePatientButton()
    {
        // Removes the entry by list index, so every later patient shifts down one index; the
        // redraw below moves them up one slot to match.
        admittedPatientSaveLoadData.admittedPatientData.patients.RemoveAt(slotIndexSelected);
        admittedPatientSaveLoadData.SaveAdmittedPatientData();
        UpdatePatientSelectionSlotUI();
        patientAdmissionInfoCanvas.SetActive(false);
        declinePatientConfirmationCanvas.SetActive(false);
    }

    public void CloseDeclinePatientConfirmationCanvas()
    {
        declinePatientConfirmationCanvas.SetActive(false);
    }

    //CALLED BY THE RED 'X' BUTTONS THAT APPEAR WHEN THERE IS A PATIENT ON THAT SLOT
    public void LeftXPatientButton()
    {
        // Left bed is index 0 of the ward's patientID array.
        RemovePatientFromFloor(0);
    }

    public void RightXPatientButton()
    {
        // Right bed is index 1.
        RemovePatientFromFloor(1);
    }

    /// <summary>
    /// Finds the patient whose ID sits in the given bed, marks them off-floor and saves, then
    /// destroys their scene object. It then empties the bed, hides its X button, saves the ward and
    /// redraws the UI.
    /// </summary>
    public void RemovePatientFromFloor(int slotIndex)
    {
        //Updates the patient details to outside the ward
        int patientInSlotID = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].patientID[slotIndex];
        List<AdmittedPatient> newPatients = admittedPatientSaveLoadData.admittedPatientData.patients;
        for(int i = 0; i < newPatients.Count; i++)
        {
            // The loop stops after the first match, so at most one patient record and one object
            // are changed.
            if(newPatients[i].patientID == patientInSlotID)
            {
                newPatients[i].floorNumber = 999;
                newPatients[i].roomName = string.Empty;
                newPatients[i].isAdmitted = false;
                admittedPatientSaveLoadData.SaveAdmittedPatientData();

                // Patient objects are named by their ID and sit under the fourth child of the room
                // for the current floor.
                Destroy(wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].transform.GetChild(3).Find(newPatients[i].patientID.ToString()).gameObject);
                break;
            }
        }

        //Update the wards patient slot
        wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].patientID[slotIndex] = 0;

        if(slotIndex == 0)
        {
            // The X button is hidden because the bed no longer holds a patient.
            leftPatientXButton.SetActive(false);
        }
        else if (slotIndex == 1)
        {
            rightPatientXButton.SetActive(false);
        }

        // Saved after the bed is set to 0, so the stored ward shows the bed as empty.
        wardSaveLoadData.SaveWardData();
        UpdatePatientPotraitAndHealthUIRoomStatus();
        ProcessDifficultyValueUI();
    }
    private void OpenPatientAdmissionInfoCanvas(int slotIndex)
    {
        patientAdmissionInfoCanvas.SetActive(true);
        UpdatePatientAdmissionCanvasUI(slotIndex);
    }

    private void UpdatePatientAdmissionCanvasUI(int slotIndex)
    {
        // The slot index doubles as the list index, matching the order used in
        // UpdatePatientSelectionSlotUI.
        AdmittedPatient patientData = admittedPatientSaveLoadData.admittedPatientData.patients[slotIndex];
        patientIcon.sprite = GetPatientSprite(patientData.patientSOName);
        patientNameText.text = patientData.patietnNickName;
        patientAgeText.text = patientData.age.ToString();
        patientDifficultyText.text = patientData.knowledgeRequired.ToString();
        // The tag text is produced by AdmittedPatientDataHandler from the patient record.
        tagText.text = admittedPatientDataHandler.checkPatientTag(patientData);

    }

    /// <summary>
    /// Adds the knowledge of up to two ward staff (an ID of 0 means no staff member) and compares
    /// it with the floor's current patient difficulty plus the candidate's. With staff of 4 and 5,
    /// patients already on the floor needing 3, and a candidate needing 6, the result is 9 ≥ 9,
    /// which is true.
    /// </summary>
    private bool StaffIsAbleToHandlePatient(int patientDifficulty)
    {
        int staffKnowledge = 0;
        Ward ward = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected];
        if(ward.staffID[0] != 0)
        {
            List<Staff> newStaffs = staffSaveLoadData.staffData.staff;
            for(int i = 0; i < newStaffs.Count; i++)
            {
                if(newStaffs[i].staffID == ward.staffID[0])
                {
                    staffKnowledge += newStaffs[i].staffStats.knowledge;
                    break;
                }
            }

        }
        if(ward.staffID[1] != 0)
        {
            List<Staff> newStaffs = staffSaveLoadData.staffData.staff;
            for (int i = 0; i < newStaffs.Count; i++)
            {
                if (newStaffs[i].staffID == ward.staffID[1])
                {
                    staffKnowledge += newStaffs[i].staffStats.knowledge;
                    break;
                }
            }
        }

        //Add difficulty of both the beds to see if there is room for the patient
        int totalPatientDifficulty = 0;
        List<AdmittedPatient> newPatients = admittedPatientSaveLoadData.admittedPatientData.patients;
        for (int i = 0; i < newPatients.Count; i++)
        {
            if (newPatients[i].floorNumber == FloorDataHandler.currentFloorSelected)
            {
                totalPatientDifficulty += newPatients[i].knowledgeRequired;
            }
        }

        totalPatientDifficulty += patientDifficulty;
        if (staffKnowledge >= totalPatientDifficulty) return true;
        else return false;
    }

    public void UpdatePatientPotraitAndHealthUIRoomStatus()
    {
        int[] patientIDS = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].patientID;
        // Difficulty and colours are recomputed before the portraits, using the bed IDs as they
        // stand now.
        ProcessDifficultyValueUI();
        // Everything is hidden first, then only the occupied beds are shown again, so a
        // just-emptied bed loses its bar and button.
        leftPatientHealthBarHolder.SetActive(false);
        rightPatientHealthBarHolder.SetActive(false);
        leftPatientXButton.SetActive(false);
        rightPatientXButton.SetActive(false);
        if (patientIDS[0] != 0)
        {
            List<AdmittedPatient> newPatients = admittedPatientSaveLoadData.admittedPatientData.patients;
            leftPatientXButton.SetActive(true);
            for (int j = 0; j < newPatients.Count; j++)
            {
                // Matches the bed's ID against every patient; the icon and health bar are filled
                // from the matching record.
                if (newPatients[j].patientID == patientIDS[0])
                {
                    leftPatientIcon.gameObject.SetActive(true);
                    leftPatientIcon.sprite = GetPatientSprite(newPatients[j].patientSOName);
                    UpdatePatientHealthUIRoomStatus(newPatients[j], leftPatientHealthBarHolder);
                }
            }
        }
        else
        {
            leftPatientIcon.gameObject.SetActive(false);
        }

        if (patientIDS[1] != 0)
        {
            List<AdmittedPatient> newPatients = admittedPatientSaveLoadData.admittedPatientData.patients;
            rightPatientXButton.SetActive(true);
            for (int j = 0; j < newPatients.Count; j++)
            {
                if (newPatients[j].patientID == patientIDS[1])
                {
                    rightPatientIcon.gameObject.SetActive(true);
                    rightPatientIcon.sprite = GetPatientSprite(newPatients[j].patientSOName);
                    UpdatePatientHealthUIRoomStatus(newPatients[j], rightPatientHealthBarHolder);
                }
            }
        }
        else
        {
            rightPatientIcon.gameObject.SetActive(false);
        }
    }

    private void UpdatePatientHealthUIRoomStatus(AdmittedPatient newAdmittedPatient, GameObject patientHealthHolder)
    {
        // Same child layout as a slot's health holder (bar at 1, label at 2), so both paths share
        // the sizing method.
        patientHealthHolder.SetActive(true);
        RectTransform patientHealthBar = patientHealthHolder.transform.GetChild(1).GetComponent<RectTransform>();
        TextMeshProUGUI healthValue = patientHealthHolder.transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        int newPatientHealth = newAdmittedPatient.health;
        int maxPatientHealth = newAdmittedPatient.maxHealth;
        UpdatePatientHealthBarUI(patientHealthHolder, patientHealthBar, healthValue, newPatientHealth, maxPatientHealth);
    }
}
