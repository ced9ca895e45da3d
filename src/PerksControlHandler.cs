/*
 * Drives the perk panel, where each child row of perkSlotPanel is a ten-floor tier with a left and
 * a right perk. Positions 2·row and 2·row+1 of the saved perk list, perkSOCaches and
 * perkPanelSlots all refer to that row's two slots, so the lists must share this order. Start
 * assigns assets, renames slots, paints their state and wires the buttons. A slot click stores
 * perkIndex and opens a confirmation, and confirming saves the unlock, applies its side effects,
 * shows a banner and repaints. Reset and unlock-all follow the same save, apply and repaint
 * pattern, and the Get* methods turn saved unlock flags into stat multipliers.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class PerksControlHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private PatientSaveLoadData patientSaveLoadData;
    [SerializeField] private PerkSaveLoadData perkSaveLoadData;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;

    [SerializeField] private GameObject perkSlotPanel;

    [SerializeField] private List<PerkSO> perkSOCaches;

    [SerializeField] private GameObject perkConfirmationCanvas;
    [SerializeField] private GameObject perkResetConfirmationCanvas;
    [SerializeField] private GameObject unlockAllPerksConfirmationCanvas;
    [SerializeField] private GameObject unlockAllPerksButton;

    [SerializeField] private GameObject perksUnlockedCanvas;
    [SerializeField] private GameObject allPerksUnlockedCanvas;

    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private SoundManager soundManager;

    [SerializeField] private GameObject receptionPatientHolder;
    [SerializeField] private GameObject allUnlockedIcon;

    #region Sprites
    [Header("Sprites")]
    [SerializeField] private Sprite perkSlot;
    [SerializeField] private Sprite perkSlotUnlocked;
    [SerializeField] private Sprite perkSlotLocked;

    [SerializeField] private Sprite lockSprite;
    [SerializeField] private Sprite unlockedSprite;
    #endregion

    /// <summary>
    /// Filled by InitPerkPanelSlots row by row, left then right, so index 2·row is a row's left
    /// slot and 2·row+1 its right, the same index used for the saved perk list.
    /// </summary>
    public List<GameObject> perkPanelSlots;

    /// <summary>
    /// Saved-list index of the slot last clicked; TaskOnClick sets it, and PerkConfirmButton and
    /// EnablePerksUnlockedCanvas read it.
    /// </summary>
    private int perkIndex;
    /// <summary>
    /// Holds a row index from ResetOnClick until PerkResetConfirmButton turns it into that row's
    /// left perk index.
    /// </summary>
    private int perkResetIndex;

    // Start is called before the first frame update
    void Start()
    {
        // Rows get their assets and slot names before InitPerkSlots paints them; the listeners are
        // added last, once at Start.
        InsertPerkSOSlot();
        SetPerkSlotID();
        InitPerkSlots();
        InitPerkPanelSlots();
    }

    private void InitPerkPanelSlots()
    {
        int perkSlotIndex = 0;
        for (int perkRowIndex = 0; perkRowIndex < perkSlotPanel.transform.childCount; perkRowIndex++)
        {
            GameObject leftSlot = perkSlotPanel.transform.GetChild(perkRowIndex).transform.GetChild(1).gameObject;
            perkPanelSlots.Add(leftSlot);
            // Copied into a fresh local so each lambda keeps its own index; capturing
            // perkSlotIndex itself would give every listener the loop's final value.
            int i = perkSlotIndex;
            perkPanelSlots[perkSlotIndex].GetComponent<Button>().onClick.AddListener(() => { TaskOnClick(i); });
            perkSlotIndex += 1;

            GameObject rightSlot = perkSlotPanel.transform.GetChild(perkRowIndex).transform.GetChild(2).gameObject;
            perkPanelSlots.Add(rightSlot);
            int j = perkSlotIndex;
            perkPanelSlots[perkSlotIndex].GetComponent<Button>().onClick.AddListener(() => { TaskOnClick(j); });
            perkSlotIndex += 1;


            int k = perkRowIndex;
            // Child 4 of a row is its reset button, and k is the row index rather than a perk
            // index.
            perkSlotPanel.transform.GetChild(perkRowIndex).transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() => { ResetOnClick(k); });
        }
    }

    void TaskOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();
        perkIndex = i;
        perkConfirmationCanvas.SetActive(true);
        // The same i indexes both the saved perk list and perkPanelSlots, which relies on their
        // shared pairing order.
        perkConfirmationCanvas.transform.GetChild(6).GetComponent<TextMeshProUGUI>().text = "Unlock " + perkSaveLoadData.perkData.perks[i].perkName + "?";
        Sprite sprite = perkPanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite;
        perkConfirmationCanvas.transform.GetChild(4).GetComponent<Image>().sprite = sprite;
        // The preview is drawn at twice the sprite's pixel size, e.g. a 32×32 icon becomes 64×64.
        perkConfirmationCanvas.transform.GetChild(4).GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width * 2f, sprite.rect.height * 2f);
    }

    void ResetOnClick(int i)
    {
        soundManager.PlaySelectMenuSFX();
        perkResetConfirmationCanvas.SetActive(true);
        perkResetIndex = i;
        // (i + 1) + "0" is string concatenation, so row 0 reads "Floor 10" and row 2 "Floor 30";
        // the 100 gems matches what PerkResetConfirmButton deducts.
        perkResetConfirmationCanvas.transform.GetChild(6).GetComponent<TextMeshProUGUI>().text = "Reset Floor " + (i + 1) + "0 perks for 100 gems? ";
    }

    private void InsertPerkSOSlot()
    {
        int j = 0;
        for (int i = 0; i < perkSlotPanel.transform.childCount; i++)
        {
            // Labels each row with its tier the same way; perkSOCaches needs two entries per row,
            // taken left then right.
            perkSlotPanel.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Floor " + (i + 1) + "0";
            perkSlotPanel.transform.GetChild(i).GetComponent<PerkSlotHandler>().SetLeftPerkSO(perkSOCaches[j]);
            j++;
            perkSlotPanel.transform.GetChild(i).GetComponent<PerkSlotHandler>().SetRightPerkSO(perkSOCaches[j]);
            j++;
        }

    }

    public void InitPerkSlots()
    {
        // Paints every row from the saved flags and the floor count; called at Start and after
        // each unlock or reset.
        if (!perkSaveLoadData.perkData.isAllUnlocked)
        {
            allUnlockedIcon.SetActive(false);
            int j = 0;
            for (int i = 0; i < perkSlotPanel.transform.childCount; i++)
            {

                // stop marks a row whose choice is made: the chosen slot shows as unlocked, its
                // partner is greyed as locked, and the partner's flag is not read.
                bool stop = false;
                if (!perkSaveLoadData.perkData.perks[j].isUnlocked)
                {
                    perkSlotPanel.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = perkSlot;
                }
                else
                {
                    perkSlotPanel.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = perkSlotUnlocked;
                    perkSlotPanel.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = perkSlotLocked;
                    stop = true;
                }

                // j still advances when the right perk is skipped, so it stays at 2·i for every
                // row.
                j++;

                if (!stop)
                {
                    if (!perkSaveLoadData.perkData.perks[j].isUnlocked)
                    {
                        perkSlotPanel.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = perkSlot;
                    }
                    else
                    {
                        perkSlotPanel.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = perkSlotUnlocked;
                        perkSlotPanel.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = perkSlotLocked;
                        stop = true;
                    }
                }

                j++;

                // A row with a chosen perk shows children 3 and 4 (the reset button). Otherwise it
                // opens once _totalFloor reaches its tier, e.g. row 2 needs at least 30 floors,
                // and below that both slots are locked and the reset button is hidden.
                if (stop)
                {
                    perkSlotPanel.transform.GetChild(i).GetChild(3).gameObject.SetActive(true);
                    perkSlotPanel.transform.GetChild(i).GetChild(4).gameObject.SetActive(true);
                }
                else if (ConstVariable._totalFloor >= (i + 1) * 10)
                {
                    perkSlotPanel.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = perkSlot;
                    perkSlotPanel.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = perkSlot;
                    perkSlotPanel.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
                    perkSlotPanel.transform.GetChild(i).GetChild(4).gameObject.SetActive(false);
                    perkSlotPanel.transform.GetChild(i).GetChild(5).GetComponent<Image>().sprite = unlockedSprite;
                }
                else
                {
                    perkSlotPanel.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = perkSlotLocked;
                    perkSlotPanel.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = perkSlotLocked;
                    perkSlotPanel.transform.GetChild(i).GetChild(3).gameObject.SetActive(true);
                    perkSlotPanel.transform.GetChild(i).GetChild(4).gameObject.SetActive(false);
                    perkSlotPanel.transform.GetChild(i).GetChild(5).GetComponent<Image>().sprite = lockSprite;
                }

            }
        }
        else
        {
            // In this branch every slot is painted as chosen and the reset and unlock-all buttons
            // are hidden, ignoring the per-perk flags and the floor count.
            allUnlockedIcon.SetActive(true);
            for (int i = 0; i < perkSlotPanel.transform.childCount; i++)
            {
                perkSlotPanel.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = perkSlotUnlocked;
                perkSlotPanel.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = perkSlotUnlocked;
                perkSlotPanel.transform.GetChild(i).GetChild(4).gameObject.SetActive(false);
                perkSlotPanel.transform.GetChild(i).GetChild(3).gameObject.SetActive(true);
                unlockAllPerksButton.SetActive(false);
                perkSlotPanel.transform.GetChild(i).GetChild(5).GetComponent<Image>().sprite = unlockedSprite;
            }
        }
    }

    private void SetPerkSlotID()
    {
        // Renames each slot GameObject to its perk's enum name using the same two-per-row walk;
        // the saved list needs at least two perks per row.
        List<Perk> tempPerks = perkSaveLoadData.perkData.perks;
        int perkListIndex = 0;
        for (int i = 0; i < perkSlotPanel.transform.childCount; i++)
        {
            perkSlotPanel.transform.GetChild(i).GetChild(1).name = tempPerks[perkListIndex].perkID.ToString();
            perkListIndex++;
            perkSlotPanel.transform.GetChild(i).GetChild(2).name = tempPerks[perkListIndex].perkID.ToString();
            perkListIndex++;
        }
    }

    //Handle button hit
    #region perk panel button OnHit handler
    public void PerkConfirmButton()
    {
        soundManager.PlayCompleteQuestSFX();
        perkConfirmationCanvas.SetActive(false);

        // Perk is a class, because the indexer assignment in ConfirmAllPerksUnlockButton compiles,
        // so the flag set below lands in perkData before it is saved.
        Perk newPerkData = perkSaveLoadData.perkData.perks[perkIndex];

        //Unlock perk
        newPerkData.isUnlocked = true;
        // The flag is saved before ProcessPerkFunction, so getters such as GetGreed already see
        // the perk as unlocked while its effect is applied.
        perkSaveLoadData.SavePerkData();

        //Process Function
        ProcessPerkFunction(newPerkData);

        //Call perk unlock text
        EnablePerksUnlockedCanvas();
        // Repaints so the pair's other slot turns locked and the row's reset button shows.
        InitPerkSlots();

        // The milestone is set only once ten floors exist; the flag keeps it from being saved
        // again.
        if (!milestoneSaveLoadData.milestoneData.isFirstTimePerk && ConstVariable._totalFloor >= 10)
        {
            milestoneSaveLoadData.milestoneData.isFirstTimePerk = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }
    }

    public void PerkCancelButton()
    {
        soundManager.PlayCancelMenuSFX();
        perkConfirmationCanvas.SetActive(false);
    }

    public void PerkResetConfirmButton()
    {
        soundManager.PlaySelectMenuSFX();
        perkResetConfirmationCanvas.SetActive(false);

        currencyManager.DeductGem(100);
        // Doubling turns row k into its left perk index, e.g. row 3 becomes 6 with the right perk
        // at 7.
        perkResetIndex += perkResetIndex;
        // Flags are captured before clearing so removal effects run only for a perk that was
        // active, e.g. a reception slot is dropped only if P014 had added it.
        bool[] wasUnlocked = { perkSaveLoadData.perkData.perks[perkResetIndex].isUnlocked, perkSaveLoadData.perkData.perks[perkResetIndex + 1].isUnlocked };
        perkSaveLoadData.perkData.perks[perkResetIndex].isUnlocked = false;
        perkSaveLoadData.perkData.perks[perkResetIndex + 1].isUnlocked = false;

        // Saved before the remove handlers run, so any modifier read during removal sees both
        // perks as locked.
        perkSaveLoadData.SavePerkData();

        if (wasUnlocked[0]) RemovePerkFunction(perkSaveLoadData.perkData.perks[perkResetIndex]);
        if (wasUnlocked[1]) RemovePerkFunction(perkSaveLoadData.perkData.perks[perkResetIndex + 1]);


        InitPerkSlots();
    }


    public void PerkResetCancelButton()
    {
        soundManager.PlayCancelMenuSFX();
        perkResetConfirmationCanvas.SetActive(false);

    }

    public void UnlockAllPerksButton()
    {
        soundManager.PlaySelectMenuSFX();
        unlockAllPerksConfirmationCanvas.SetActive(true);
    }

    public void ConfirmAllPerksUnlockButton()
    {
        soundManager.PlayCompleteQuestSFX();
        unlockAllPerksConfirmationCanvas.SetActive(false);

        // This switches InitPerkSlots to its all-unlocked branch; nothing in this class sets it
        // back to false.
        perkSaveLoadData.perkData.isAllUnlocked = true;
        List<Perk> tempPerk = perkSaveLoadData.perkData.perks;
        for (int i = 0; i < tempPerk.Count; i++)
        {
            // Skipping perks that are already unlocked keeps one-time effects from applying twice,
            // such as P06 raising income again or P014 adding a second reception slot.
            if (tempPerk[i].isUnlocked) continue;
            tempPerk[i].isUnlocked = true;
            ProcessPerkFunction(tempPerk[i]);
        }

        perkSaveLoadData.SavePerkData();
        InitPerkSlots();
        allPerksUnlockedCanvas.SetActive(true);

        // The assignment after this block sets the flag unconditionally, so after unlocking all it
        // is true whatever the floor count.
        if (!milestoneSaveLoadData.milestoneData.isFirstTimePerk && ConstVariable._totalFloor >= 10)
        {
            milestoneSaveLoadData.milestoneData.isFirstTimePerk = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }
        milestoneSaveLoadData.milestoneData.isFirstTimePerk = true;
        milestoneSaveLoadData.SaveMilestoneData();
    }

    public void CancelAllPerksUnlockButton()
    {
        soundManager.PlayCancelMenuSFX();
        unlockAllPerksConfirmationCanvas.SetActive(false);
    }

    public void ClosePerkUnlockedCanvas()
    {
        soundManager.PlayCancelMenuSFX();
        perksUnlockedCanvas.SetActive(false);
    }

    public void CloseAllperksUnlockedCanvas()
    {
        soundManager.PlayCancelMenuSFX();
        allPerksUnlockedCanvas.SetActive(false);
    }
    #endregion

    #region perk functions
    /// <summary>
    /// Applies one-time changes to saved player data when a perk unlocks; perks with no effect here
    /// act only through the Get* getters.
    /// </summary>
    private void ProcessPerkFunction(Perk newPerkData)
    {
        switch (newPerkData.perkID)
        {
            case PerkID.P01:
                floorDataHandler.AdjustFameStats();
                break;

            case PerkID.P06:
                Room tempRoom = saveLoadData.playerData.floors[0].room;
                // With P06 unlocked GetGreed returns 1.5, so a minIncome of 100 becomes 150;
                // Mathf.RoundToInt rounds halves to even, e.g. 101 × 1.5 = 151.5 gives 152.
                tempRoom.roomStats.minIncome = Mathf.RoundToInt(tempRoom.roomStats.minIncome * GetGreed());
                tempRoom.roomStats.maxIncome = Mathf.RoundToInt(tempRoom.roomStats.maxIncome * GetGreed());
                saveLoadData.SaveData();
                break;

            case PerkID.P09:
                floorDataHandler.AdjustFameStats();
                break;

            case PerkID.P014:
                // Adds one reception slot by appending an empty ID 0; the array is rebuilt through
                // a list because arrays cannot grow.
                List<int> receptionPatientIDs = saveLoadData.playerData.floors[0].room.patientID.ToList<int>();
                receptionPatientIDs.Add(0);
                saveLoadData.playerData.floors[0].room.patientID = receptionPatientIDs.ToArray();
                saveLoadData.SaveData();
                break;

            case PerkID.P019:
                break;

            case PerkID.P020:
                break;

            default:
                break;

        }
    }

    /// <summary>
    /// Undoes ProcessPerkFunction's effects; for P06 both incomes are set to a flat 100.
    /// </summary>
    private void RemovePerkFunction(Perk newPerkData)
    {
        switch (newPerkData.perkID)
        {
            case PerkID.P01:
                floorDataHandler.AdjustFameStats();
                break;

            case PerkID.P06:
                Room tempRoom = saveLoadData.playerData.floors[0].room;
                tempRoom.roomStats.minIncome = 100;
                tempRoom.roomStats.maxIncome = 100;
                saveLoadData.SaveData();
                break;

            case PerkID.P09:
                floorDataHandler.AdjustFameStats();
                break;

            case PerkID.P014:

                // Index 3 is treated as the slot P014 added, so patientID must hold at least four
                // entries.
                Room receptionRoom = saveLoadData.playerData.floors[0].room;

                // A nonzero ID means a patient occupies that slot, and it is removed from the
                // scene holder and from saved patient data before the slot is dropped.
                if (receptionRoom.patientID[3] != 0)
                {
                    if (receptionPatientHolder.transform.childCount != 0)
                    {
                        for (int i = 0; i < receptionPatientHolder.transform.childCount; i++)
                        {
                            // Patient GameObjects are matched by name against the ID's string
                            // form, and only the first match is destroyed.
                            if (receptionPatientHolder.transform.GetChild(i).name == receptionRoom.patientID[3].ToString())
                            {
                                Destroy(receptionPatientHolder.transform.GetChild(i).gameObject);
                                break;
                            }
                        }
                    }

                    List<Patient> tempPatient = patientSaveLoadData.patientData.patients;

                    for (int i = 0; i < tempPatient.Count; i++)
                    {
                        if (tempPatient[i].patientID == receptionRoom.patientID[3])
                        {
                            tempPatient.RemoveAt(i);
                            patientSaveLoadData.SavePatientData();
                        }
                    }
                }

                // Rebuilt as a list so RemoveAt can drop the fourth entry, shifting any later IDs
                // down by one.
                List<int> receptionPatientIDs = saveLoadData.playerData.floors[0].room.patientID.ToList<int>();
                receptionPatientIDs.RemoveAt(3);
                saveLoadData.playerData.floors[0].room.patientID = receptionPatientIDs.ToArray();
                saveLoadData.SaveData();
                break;

            case PerkID.P019:
                break;

            case PerkID.P020:
                break;

            default:
                break;
        }
    }
    #endregion

    #region perk unlocked canvas
    void EnablePerksUnlockedCanvas()
    {
        perksUnlockedCanvas.SetActive(true);
        // Uses perkIndex from TaskOnClick and draws the icon at twice its pixel size, as the
        // confirmation does.
        Sprite sprite = perkPanelSlots[perkIndex].transform.GetChild(0).GetComponent<Image>().sprite;
        perksUnlockedCanvas.transform.GetChild(3).GetComponent<Image>().sprite = sprite;
        perksUnlockedCanvas.transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width * 2f, sprite.rect.height * 2f);

        perksUnlockedCanvas.transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = perkSaveLoadData.perkData.perks[perkIndex].perkName + " unlocked!";
    }
    #endregion

    #region get stats modifier
    /// <summary>
    /// Each getter returns 1 while its perk is locked and a fixed multiplier once it is unlocked,
    /// e.g. GetFameI gives 1.1 and GetEffeciency gives 0.5.
    /// </summary>
    public float GetFameI() { if (IsPerkUnlocked(PerkID.P01)) { return 1.1f; } return 1f; }
    public float GetIncomeI() { if (IsPerkUnlocked(PerkID.P02)) { return 1.1f; } return 1f; }
    public float GetConsumerI() { if (IsPerkUnlocked(PerkID.P03)) { return 0.8f; } return 1f; }
    public float GetReceptionI() { if (IsPerkUnlocked(PerkID.P04)) { return 0.8f; } return 1f; }
    public float GetEffeciency() { if (IsPerkUnlocked(PerkID.P05)) { return 0.5f; } return 1f; }
    public float GetGreed() { if (IsPerkUnlocked(PerkID.P06)) { return 1.5f; } return 1f; }
    public float GetLiftI() { if (IsPerkUnlocked(PerkID.P07)) { return 0.5f; } return 1f; }
    public float GetQuestI() { if (IsPerkUnlocked(PerkID.P08)) { return 1.5f; } return 1f; }
    public float GetFameII() { if (IsPerkUnlocked(PerkID.P09)) { return 1.2f; } return 1f; }
    public float GetIncomeII() { if (IsPerkUnlocked(PerkID.P010)) { return 1.2f; } return 1f; }
    public float GetConsumerII() { if (IsPerkUnlocked(PerkID.P011)) { return 1.2f; } return 1f; }
    public float GetMedicalI() { if (IsPerkUnlocked(PerkID.P012)) { return 0.8f; } return 1f; }
    public float GetLiftII() { if (IsPerkUnlocked(PerkID.P013)) { return 2f; } return 1f; }
    /// <summary>
    /// Returns 0 whatever P014's state; that perk acts through the extra reception slot instead.
    /// </summary>
    public float GetReceptionII() { return 0f; }//special
    public float GetBlueprintI() { if (IsPerkUnlocked(PerkID.P015)) { return 2f; } return 1f; }
    public float GetStaffI() { if (IsPerkUnlocked(PerkID.P016)) { return 2f; } return 1f; }
    public float GetQuestII() { if (IsPerkUnlocked(PerkID.P017)) { return 2f; } return 1f; }
    public float GetVIPI() { if (IsPerkUnlocked(PerkID.P018)) { return 2f; } return 1f; }
    public float GetConsumerIII() { if (IsPerkUnlocked(PerkID.P019)) { return 2f; } return 1f; }
    public float GetMedicalIII() { if (IsPerkUnlocked(PerkID.P020)) { return 2f; } return 1f; }

    /// <summary>
    /// Linear search where the first entry with the ID decides; an ID missing from the list counts
    /// as locked.
    /// </summary>
    private bool IsPerkUnlocked(PerkID newID)
    {
        List<Perk> tempPerkL = perkSaveLoadData.perkData.perks;
        for (int i = 0; i < tempPerkL.Count; i++)
        {
            if (tempPerkL[i].perkID == newID)
            {
                if (tempPerkL[i].isUnlocked)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }
    #endregion
}
