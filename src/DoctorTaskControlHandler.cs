/*
 * Runs a doctor mini-game: AddDoctorTask randomly queues patients into a fixed set of UI slots,
 * StartDoctorTaskButton opens the task scene, and InitTaskContent fills in each patient's X-ray
 * colour bands, ID card and file in turn. The player stamps one of five answers, and CompleteTask
 * scores it against correctAnswerIndex and advances pCounter. NextPatientEnter then either loads
 * the next patient or opens the scoreboard. InitScoreboard pays money and gems for right answers,
 * coroutines reveal each patient and count up the rewards, and EndDoctorTask clears the queue and
 * sets the task state back to None. doctorTasks and pCounter are the shared state behind every
 * step, so the order start, stamp, next patient, scoreboard, end must hold.
 */
using System.Collections;
using System.Collections.Generic;
using BitBenderGames;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DoctorTaskControlHandler : MonoBehaviour
{
    
    #region References
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    /// <summary>
    /// The shared task state from this handler gates the mini-game. AddDoctorTask only queues
    /// patients while it is None, StartDoctorTaskButton sets it to Doctor, and EndDoctorTask sets
    /// it back to None. It also supplies the money and gem reward amounts.
    /// </summary>
    [SerializeField] private TaskControlHandler taskControlHandler;
    /// <summary>
    /// Each child is one queue slot, and its child count is the queue's capacity. A slot's child 0
    /// is the patient image, child 1 the name text and child 2 the star image, and
    /// UpdateDoctorTaskList fills slot i from doctorTasks[i].
    /// </summary>
    [SerializeField] private GameObject doctorTaskSlotPanel;
    [SerializeField] private GameObject noTaskText;
    [SerializeField] private GameObject startTaskButton;
    [SerializeField] private GameObject jobMainMenuCanvas;
    [SerializeField] private GameObject doctorJobCanvas;
    [SerializeField] private GameObject doctorTaskScene;
    [SerializeField] private GameObject doctorTaskPatientGO;
    [SerializeField] private GameObject stampGO;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private CurrencyManager currencyManager;
    // Patients File
    [SerializeField] private GameObject patientsFileClosedGO;
    [SerializeField] private GameObject contentGO;
    /// <summary>
    /// The ID card's child 0 is the photo, child 1 the name, child 2 the age and child 3 the ID
    /// text. InitTaskContent may overwrite exactly one of these with a value that differs from the
    /// patient file.
    /// </summary>
    [SerializeField] private GameObject idGO;
    [SerializeField] private GameObject blackFilter;
    [SerializeField] private GameObject jobNotification;
    /// <summary>
    /// The patient file's children 1 to 3 hold name, age and ID text, and they always show the
    /// task's true data. The ID card is compared against this file.
    /// </summary>
    [Header("Patient file")]
    [SerializeField] private GameObject patientsFileGO;
    [SerializeField] private GameObject answerButtons;
    // Xray
    [Header("Xray")]
    [SerializeField] private GameObject xrayGO;
    /// <summary>
    /// These three images tint the top, middle and bottom bands of the X-ray. ArrangeXrayColor
    /// colours them in a pattern that identifies the disease.
    /// </summary>
    [SerializeField] private Image topColorGO;
    [SerializeField] private Image midColorGO;
    [SerializeField] private Image bottomColorGO;
    // Legend
    [Header("Legend")]
    [SerializeField] private GameObject legendGO;
    [SerializeField] private GameObject skullLegendButton;
    [SerializeField] private GameObject chestLegendButton;
    [SerializeField] private GameObject abdomenLegendButton;
    [SerializeField] private GameObject skullLegend;
    [SerializeField] private GameObject chestLegend;
    [SerializeField] private GameObject abdomenLegend;
    // Scoreboard
    [Header("Scoreboard")]
    [SerializeField] private GameObject scoreboardCanvas;
    [SerializeField] private GameObject patientsDiagnosedCanvas;
    /// <summary>
    /// One child per diagnosed patient, indexed like doctorTasks. Each child's own child 0 shows
    /// the correct or wrong mark.
    /// </summary>
    [SerializeField] private GameObject patientsDiagnosedSlots;
    [SerializeField] private GameObject rewardCanvas;
    [SerializeField] private GameObject moneyRewardText;
    [SerializeField] private GameObject gemRewardText;
    [SerializeField] private GameObject confirmButton;
    // Sprites
    [Header("Sprites")]
    [SerializeField] private List<Sprite> malePatientSprites;
    /// <summary>
    /// Besides picking a patient's look, the male and female sprite lists supply a different photo
    /// for an altered ID card. That step compares sprites by name, so each list needs at least one
    /// sprite whose name differs from the patient's.
    /// </summary>
    [SerializeField] private List<Sprite> femalePatientSprites;
    [SerializeField] private Sprite oneStarSprite;
    [SerializeField] private Sprite twoStarSprite;
    [SerializeField] private Sprite threeStarSprite;
    [SerializeField] private Sprite skullTabSprite;
    [SerializeField] private Sprite skullTabPressedSprite;
    [SerializeField] private Sprite chestTabSprite;
    [SerializeField] private Sprite chestTabPressedSprite;
    [SerializeField] private Sprite abdomenTabSprite;
    [SerializeField] private Sprite abdomenTabPressedSprite;
    [SerializeField] private Sprite skullXraySprite;
    [SerializeField] private Sprite chestXraySprite;
    [SerializeField] private Sprite abdomenXraySprite;
    [SerializeField] private Sprite correctMarkSprite;
    [SerializeField] private Sprite wrongMarkSprite;
    // Tutorial
    [Header("Tutorial")]
    [SerializeField] private GameObject fingerTap;
    [SerializeField] private GameObject jobTutorialCanvas;
    [SerializeField] private GameObject fingerTapMoveID;
    [SerializeField] private GameObject tooltip;
    #endregion
    #region Model
    /// <summary>
    /// The queue of patients for the current or next session. It is filled by
    /// ProcessAddingDoctorTask, read by index through pCounter, and only emptied in EndDoctorTask.
    /// </summary>
    private List<DoctorTask> doctorTasks;
    private TaskState currentTask;
    /// <summary>
    /// Index of the patient currently on screen. StartDoctorTaskButton resets it to 0 and
    /// CompleteTask increments it, and once it equals doctorTasks.Count the session is over.
    /// </summary>
    private int pCounter;
    /// <summary>
    /// A stamp is accepted only while this is true. This class only ever sets it to false, after a
    /// stamp and when the scoreboard opens.
    /// </summary>
    public bool isInteractable;
    /// <summary>
    /// Holds 0 to 3 when the answer is a disease, as a position in that X-ray region's disease
    /// list. It holds 4 when the ID card has been altered, which matches Answer4Button.
    /// </summary>
    private int correctAnswerIndex;
    /// <summary>
    /// Name pool for male patients. It is also searched for a substitute name on an altered ID
    /// card, so it must contain a name other than the patient's.
    /// </summary>
    private List<string> patientMaleNames = new List<string>
    {
        "James Smith",
        "Mark Paul",
        "Kevin Brian",
        "John Ronald",
        "Olive King",
        "Brice Webb",
        "Mario Stout",
        "Gunner Carr",
        "Nigel Lucas",
        "Jayden Rios",
        "Ty Steele",
        "Erick Fry",
        "Bruce Paul",
        "Elle Stark",
        "Odin Krause",
        "Jay Chung",
        "Mia Baker",
        "Diya Burns",
        "Mila Mullen",
        "Eden Kaiser",
        "Rowan Hess",
        "Van Brewer",
        "Jax Baker",
        "Asa Lynn",
        "Alex Heath",
        "Jade Bird",
        "Leo Norris",
        "Collin Crane",
        "Ricky Le",
        "Aron Fischer",
        "Derek Wood",
        "Enzo Webster",
        "Dario Stanley",
        "Jonas Li",
        "Aliana Robles",
        "Ralph Boyle",
        "Yahir Hood",
        "Aedan Bright",
        "Tyler Rice",
        "Shawn Bird",
        "Matteo Owens",
        "Ian Caldwell",
        "Jay Wong",
        "Lexi Parker",
        "Jaden Kane",
        "Taylor Stark",
        "Ryan Davila",
        "Calvin Wu",
        "Ali Tucker",
        "Ali Sanders",
        "Troy Frye",
        "Felix Meyer",
        "David Park",
        "Mateo Cole",
        "Gabriel Day",
        "Simon Ho",
        "Xavier Lin",
        "Paul Bowen",
        "Reid Mann",
        "David Salas",
        "Chris Allen",
        "Ian Hanson",
        "Duncan Marsh",
        "Hideo Kojima",
        "Roger Baker",
        "Dean Pace",
        "Damien Berry",
        "Kimora Green",
        "Alfredo Frye",
        "Alan Nash",
        "Aliza Blair",
        "Imani Pham",
        "Jake Oneal",
        "Jairo Ray",
        "Agustin Villa",
        "Karter Wu",
        "Rory Peck",
        "Sage Duran",
        "Jack Bailey",
        "Irvin Smith",
        "Cloud Strife",
        "Ace Barber",
        "Gemma Ray",
        "Stephen Ball",
        "Craig Barber",
        "Tobias Lin",
        "Andres Lowe",
        "Tony Horton",
        "Reed Butler",
        "Jax Griffith",
        "Jon Moses",
        "Kael Banks",
        "Colt Kelley",
        "Blaze Koch",
        "Will Mann",
        "Harper Jones",
        "Aiden Ray",
        "Jake Davis",
        "Gia Orr",
        "Jade Rivas",
        "Makhi Hull",
        "Ethan Rivers",
        "Jadiel Stein",
        "Beau Rivas",
        "Robert Hale",
        "Eddie Webb",
        "Lesly York",
        "Henry Kent",
        "Harry Ritter",
        "Mira Barron",
        "Ibrahim Wall",
        "Kamari Ray",
        "Kai Ruiz",
        "Luis Walter",
        "Dax May",
        "Dalia Stuart",
        "Saul Price",
        "Ali Roth",
        "Gaven Dillon",
        "Cohen Lamb",
        "Eden Farrell",
        "Brice Solis",
        "Marc Key",
        "Mike Porter",
        "Itzel Wells",
        "Zaid Carr",
        "Jairo Zavala",
        "Kelvin Peck",
        "Toby Hood",
        "Kobe Page",
        "Jamir Salas",
        "Seth Sutton",
        "Jon Brandt",
        "Max Haley",
        "Cyrus Estes",
        "Seth Berger",
        "King Curtis",
        "Urijah Long",
        "Ronan Roy",
        "Erik Booker",
        "Luke Sosa",
        "Parker Hill",
        "Max Moss",
        "Karson Silva"
    };
    /// <summary>
    /// Name pool for female patients, used the same way as the male list. It also needs a name
    /// other than the patient's for the altered-ID case.
    /// </summary>
    private List<string> patientFemaleNames = new List<string>
    {
        "Rachel Gay",
        "Sadie Chen",
        "Kate Rogers",
        "Eva Stokes",
        "Lina Gomez",
        "Karen Prince",
        "Jean Horton",
        "Selah Levy",
        "Ellie Duffy",
        "Sariah Shaw",
        "Rachel Reed",
        "Keon Gill",
        "Lexi Moon",
        "Skye Holt",
        "Elsie Glass",
        "Ella Kidd",
        "Asa Greene",
        "Elyse Frye",
        "Jadyn Salas",
        "Annika Ali",
        "Lily Mata",
        "Ava Wilson",
        "Ellis Pope",
        "Isiah Bates",
        "June Giles",
        "Beau Orr",
        "Ada Myers",
        "Rory Wells",
        "Kathryn Huff",
        "Shyann Lam",
        "Olivia Kane",
        "Donna Pena",
        "Ellie Hardy",
        "Alina Levine",
        "Layne Reed",
        "Lilly Wiley",
        "Tara Smith",
        "Joslyn Lin",
        "Asher Wolfe",
        "Malia Ali",
        "Tia Roach",
        "Jessie Good",
        "Brenda Hill",
        "Elaine Holt",
        "Akira Hill",
        "Diana Harris",
        "Asa Ayers",
        "Zoe Kirk",
        "Rubi Herrera",
        "Sarai Clark",
        "Gina Watson",
        "Yair Zavala",
        "Elsa Pena",
        "Ross Murillo",
        "Skyler Reid",
        "Karli Rice",
        "Finn Vaughn",
        "Sarah Snow",
        "Tifa Lockhart",
        "Aleah Bell",
        "Mya Boyle",
        "Alicia Beck",
        "Brisa Little",
        "Ann Conrad",
        "Carley Hart",
        "Kyla Jones",
        "Yael Campos",
        "Royce Hess",
        "Rogelio Lee",
        "Tess Ho",
        "Kylee Nash",
        "Angelina Gay",
        "Mary Smith",
        "Maria Garcia",
        "Ara Gates",
        "Kate Lynch",
        "Yuda Tama",
        "Lina Lee",
        "Rose Butler",
        "Eve Keith",
        "Troy Flynn",
        "Talon Joyce",
        "Ann Mullen",
        "Sara Leblanc",
        "Miya Blair",
        "Karli Cross",
        "Luna Briggs",
        "Kody Ponce",
        "Jasmin Adams",
        "Gia Warner",
        "Elise Vargas",
        "Rubi Herman",
        "Ariana Grande",
        "Katy Perry",
        "Carla Wells",
        "Nico Reeves",
        "Angel Horn",
        "Zaire Hays",
        "Elsa Rubio",
        "Janet Riggs",
        "Violet York",
        "Maren Lee",
        "Emily Marks",
        "Kyra Burke",
        "Tiana Ray",
        "Iyana Lane",
        "Sierra Tapia",
        "Sasha Rich",
        "Helen Webb",
        "Kyla Kramer",
        "Alyvia Yates",
        "Miah Gay",
        "Nicole Patel",
        "Shirley Duke",
        "Alexus Holt",
        "Laila Heath",
        "Isabela Ward",
        "Nancy Carney",
        "Cali Benton",
        "Caylee Nash",
        "Ally Ritter",
        "Aditya Roth",
        "Heidy Barr",
        "Serena Moyer",
        "Karla Paul",
        "Ruby Ritter",
        "Anika Hart",
        "Jane Perez",
        "Ellis Deleon",
        "Luna Howe",
        "Kody Flores",
        "Kailyn Dunn",
        "Kasen Luna",
        "Mylie Jarvis",
        "Miley Cyrus",
        "Zaria Wu",
        "Hana Chavez",
        "Laci Hogan",
        "Melody Bray",
        "Carlee Khan",
        "Kale Molina",
        "Renee Pace"
    };
    #endregion
    #region Unity Methods
    /// <summary>
    /// The list must exist before the first slot refresh, because UpdateDoctorTaskList reads
    /// doctorTasks.Count.
    /// </summary>
    void Start()
    {
        doctorTasks = new List<DoctorTask>();
        UpdateDoctorTaskList();
    }
    #endregion
    #region Main Methods
    /// <summary>
    /// Redraws the queue panel from doctorTasks. With tasks, it shows the start button and one slot
    /// per task. With none, it hides the start button and shows the no-task text.
    /// </summary>
    public void UpdateDoctorTaskList()
    {
        if(doctorTasks.Count > 0) // If tasks exist, Update the slots (icon, name, star) based on doctorTask List
        {
            startTaskButton.SetActive(true);
            // All slots are hidden first, so slots left over from a longer earlier queue do not
            // stay visible.
            ResetDoctorTaskSlotPanel();
            noTaskText.SetActive(false);
            for(int i = 0; i < doctorTasks.Count; i++)
            {
                Transform slotGO = doctorTaskSlotPanel.transform.GetChild(i);
                slotGO.gameObject.SetActive(true);
                slotGO.transform.GetChild(0).GetComponent<Image>().sprite = doctorTasks[i].patientSprite; // Set patient sprite
                slotGO.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = doctorTasks[i].patientName; // Set patient name
                // A star count outside 1 to 3 leaves the slot's star image as it was.
                switch (doctorTasks[i].starCount) // Set star count
                {
                    case (int)PatientStarCount.OneStar:
                        slotGO.transform.GetChild(2).GetComponent<Image>().sprite = oneStarSprite;
                        break;
                    case (int)PatientStarCount.TwoStar:
                        slotGO.transform.GetChild(2).GetComponent<Image>().sprite = twoStarSprite;
                        break;
                    case (int)PatientStarCount.ThreeStar:
                        slotGO.transform.GetChild(2).GetComponent<Image>().sprite = threeStarSprite;
                        break;
                    default:
                        break;
                }
            }
        }
        else // Update the slots with a new content which says no task currently available
        {
            startTaskButton.SetActive(false);
            ResetDoctorTaskSlotPanel();
            noTaskText.SetActive(true);
        }
    }

    private void ResetDoctorTaskSlotPanel() // Inactive all doctor task slots
    {
        for(int i = 0; i < doctorTaskSlotPanel.transform.childCount; i++)
        {
            doctorTaskSlotPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each call has a 10 in 100 chance (values 90 to 99 of Random.Range(0, 100)) of adding a
    /// patient. This holds only when a free slot exists, no task is running and
    /// ConstVariable._totalFloor is at least 12.
    /// </summary>
    public void AddDoctorTask()
    {
        int addTaskRoll = Random.Range(0, 100);

        // The slot-count check keeps doctorTasks no longer than the panel, because
        // UpdateDoctorTaskList indexes a slot for every task.
        if(doctorTasks.Count < doctorTaskSlotPanel.transform.childCount && addTaskRoll >= 90 && taskControlHandler.GetTaskState() == TaskState.None && ConstVariable._totalFloor >= 12)
        {
            soundManager.PlayDoorKnockSFX();
            ProcessAddingDoctorTask(); // Add a new doctor task into doctorTasks list
            jobNotification.SetActive(true);
        }
    }

    /// <summary>
    /// Picks male for rolls 50 to 99 and female for rolls 0 to 49, so each gender has even odds.
    /// Name and sprite are drawn independently from that gender's lists. Only name, gender and
    /// sprite are passed to DoctorTask; every other field InitTaskContent reads comes from the
    /// DoctorTask instance.
    /// </summary>
    public void ProcessAddingDoctorTask()
    {
        int genderRoll = Random.Range(0, 100);
        PatientGender setPatientGender;
        string setPatientName;
        Sprite setPatientSprite;
        if(genderRoll >= 50) // Random for male
        {
            setPatientGender = PatientGender.Male;
            setPatientName = patientMaleNames[Random.Range(0, patientMaleNames.Count)];
            setPatientSprite = malePatientSprites[Random.Range(0, malePatientSprites.Count)];
        }
        else // Random for female
        {
            setPatientGender = PatientGender.Female;
            setPatientName = patientFemaleNames[Random.Range(0, patientFemaleNames.Count)];
            setPatientSprite = femalePatientSprites[Random.Range(0, femalePatientSprites.Count)];
        }

        DoctorTask newDoctorTask = new DoctorTask(setPatientName, setPatientGender, setPatientSprite);

        doctorTasks.Add(newDoctorTask);

        UpdateDoctorTaskList();
    }

    /// <summary>
    /// Opens the task scene behind a full black overlay that fades out over one second. It sets the
    /// task state to Doctor, which stops AddDoctorTask from queueing more patients. It then
    /// restarts at the first patient.
    /// </summary>
    public void StartDoctorTaskButton()
    {
        blackFilter.SetActive(true);
        // Alpha is forced to 1 here because BlackFilterFadeTo lerps from the image's current
        // colour. Starting fully opaque makes the fade run from black to clear.
        blackFilter.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        StartCoroutine(BlackFilterFadeTo(0f, 1.0f));
        taskControlHandler.SetTaskState(TaskState.Doctor);
        doctorTaskScene.SetActive(true);
        jobMainMenuCanvas.SetActive(false);
        doctorJobCanvas.SetActive(false);
        rewardCanvas.SetActive(false);
        pCounter = 0;
        NextPatientEnter();
    }

    /// <summary>
    /// Handles a stamp press. It plays the stamp animation at the given position, sends the patient
    /// out and records whether buttonIndex matched correctAnswerIndex. Wrong answers are left as
    /// they were on the task, so only right ones are marked.
    /// </summary>
    public void CompleteTask(int buttonIndex, string animString, Vector2 stampPosition)
    {
        if (isInteractable)
        {
            soundManager.PlayStampSFX();
            stampGO.SetActive(true);
            stampGO.GetComponent<RectTransform>().localPosition = stampPosition;
            stampGO.GetComponent<Animator>().SetTrigger(animString);
            doctorTaskPatientGO.GetComponent<Animator>().SetTrigger("Patient Exit");
            if(correctAnswerIndex == buttonIndex)
            {
                doctorTasks[pCounter].isAnswerRight = true;
            }
            // pCounter moves on here, before NextPatientEnter runs. When that method is called
            // next, it loads the following task or, after the last one, the scoreboard.
            pCounter++;
            // Clearing the flag ignores further presses until something sets it true again, so a
            // patient cannot be stamped twice.
            isInteractable = false;
            tooltip.SetActive(false);
            // The first stamp ends the job tutorial; it is not shown again
            if (!milestoneSaveLoadData.milestoneData.isFirstTimeDoctorTask)
            {
                milestoneSaveLoadData.milestoneData.isFirstTimeDoctorTask = true;
                milestoneSaveLoadData.SaveMilestoneData();
            }
        }    
    }

    /// <summary>
    /// Restores the desk props first, then branches on whether every queued patient has been
    /// stamped. For example, with 3 tasks, this call shows the scoreboard once pCounter reaches 3.
    /// </summary>
    public void NextPatientEnter()
    {
        ResetTaskContent();

        if(pCounter == doctorTasks.Count) // When all tasks are completed
        {
            scoreboardCanvas.SetActive(true);
            isInteractable = false;
            doctorTaskPatientGO.SetActive(false);
            stampGO.SetActive(false);
        }
        else // When starting a new task (first time after accepting or after completing task) 
        {
            InitTaskContent();
            stampGO.SetActive(false);
            doctorTaskPatientGO.SetActive(true);
            doctorTaskPatientGO.GetComponent<Image>().sprite = doctorTasks[pCounter].patientSprite;
            doctorTaskPatientGO.GetComponent<Animator>().SetTrigger("Patient Enter");
        }
    }

    /// <summary>
    /// Totals the rewards over all right answers: a fixed money amount each, plus gems that depend
    /// on the task's star count. Both are added to the currency balance at once, before any
    /// animation. The coroutine then only displays the totals.
    /// </summary>
    public void InitScoreboard()
    {
        patientsDiagnosedCanvas.SetActive(true);
        confirmButton.SetActive(false);
        int moneyToCount = 0;
        int gemToCount = 0;
        for(int i = 0; i < doctorTasks.Count; i++)
        {
            if (doctorTasks[i].isAnswerRight)
            {
                moneyToCount += taskControlHandler.GetMoneyReward();
                gemToCount += taskControlHandler.GetGemReward(doctorTasks[i].starCount);
            }
        }
        // All result slots are hidden first. PatientIconAppearing then re-enables exactly one per
        // task.
        for(int i = 0; i < patientsDiagnosedSlots.transform.childCount; i++) // Inactive patients diagnosed slot
        {
            patientsDiagnosedSlots.transform.GetChild(i).gameObject.SetActive(false);
        }
        currencyManager.AddMoney(moneyToCount); // Add correct money reward
        currencyManager.AddGem(gemToCount); // Add correct gem reward
        StartCoroutine(PatientIconAppearing(moneyToCount, gemToCount)); // Start patient icon appearing in the scoreboard and rewards appear
    }

    /// <summary>
    /// Closes the session and clears doctorTasks, which every index-based method here depends on.
    /// It must run only after the scoreboard coroutines have finished reading the list. The patient
    /// image's position and colour are put back so the next session starts from the same state.
    /// </summary>
    public void EndDoctorTask()
    {
        soundManager.PlayCompleteQuestSFX();
        taskControlHandler.SetTaskState(TaskState.None);
        patientsDiagnosedCanvas.SetActive(false);
        scoreboardCanvas.SetActive(false);
        moneyRewardText.SetActive(false);
        gemRewardText.SetActive(false);
        rewardCanvas.SetActive(false);
        confirmButton.SetActive(false);
        doctorTasks.Clear();
        doctorTaskScene.SetActive(false);
        TouchInputController.isInMenu = false;
        doctorTaskPatientGO.GetComponent<RectTransform>().localPosition = new Vector2(6f, 230f);
        doctorTaskPatientGO.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        jobNotification.SetActive(false);
    }
    #endregion
    #region Doctor Task Content

    #region Content Creator
    /// <summary>
    /// Builds the current patient's desk from doctorTasks[pCounter]. It sets the X-ray sprite and
    /// colour bands, copies the true data to both the ID card and the file, and labels the four
    /// answer buttons. It then finds which label matches the disease and, in some cases, alters one
    /// ID field.
    /// </summary>
    public void InitTaskContent()
    {
        DoctorTask task = doctorTasks[pCounter];
        switch (task.xRayType)
        {
            case XRayType.None:
                xrayGO.GetComponent<Image>().sprite = null;
                break;
            case XRayType.Skull:
                xrayGO.GetComponent<Image>().sprite = skullXraySprite;
                break;
            case XRayType.Chest:
                xrayGO.GetComponent<Image>().sprite = chestXraySprite;
                break;
            case XRayType.Abdomen:
                xrayGO.GetComponent<Image>().sprite = abdomenXraySprite;
                break;
            default:
                xrayGO.GetComponent<Image>().sprite = null;
                break;
        }
        ArrangeXrayColor(task);
        // Insert patient info to ID slots
        idGO.transform.GetChild(0).GetComponent<Image>().sprite = task.patientSprite;
        idGO.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = task.patientName;
        idGO.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Age: " + task.patientAge;
        idGO.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = task.patientID;
        // Insert patient info to Patient File slots
        patientsFileGO.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = task.patientName;
        patientsFileGO.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Age: " + task.patientAge;
        patientsFileGO.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = task.patientID;

        // Each region has its own ordered list of four diseases. The position of the task's
        // disease in that list is the index of the button that answers it. For example, a Chest
        // task with "Heart" gives correctAnswerIndex 2.
        if(task.xRayType == XRayType.Skull) // Set answer buttons text & its index to correctAnswer if this task has skull xray
        {
            List<string> skullDiseases = new List<string> {"Throat", "Brain", "Eyes", "Neck"};
            InsertDiseasesAnswerText(skullDiseases);
            for(int i = 0; i < skullDiseases.Count; i++)
            {
                if(skullDiseases[i] == task.diseaseType)
                {
                    correctAnswerIndex = i;
                    break;
                }
            }
        }
        else if(task.xRayType == XRayType.Chest) // Set answer buttons text & its index to correctAnswer if this task has chest xray
        {
            List<string> chestDiseases = new List<string> {"Diaphragm", "Lung", "Heart", "Bone"};
            InsertDiseasesAnswerText(chestDiseases);
            for(int i = 0; i < chestDiseases.Count; i++)
            {
                if(chestDiseases[i] == task.diseaseType)
                {
                    correctAnswerIndex = i;
                    break;
                }
            }
        }
        else if(task.xRayType == XRayType.Abdomen) // Set answer buttons text & its index to correctAnswer if this task has abdomen xray
        {
            List<string> abdomenDiseases = new List<string> {"Femur", "Kidney", "Intestines", "Spine"};
            InsertDiseasesAnswerText(abdomenDiseases);
            for(int i = 0; i < abdomenDiseases.Count; i++)
            {
                if(abdomenDiseases[i] == task.diseaseType)
                {
                    correctAnswerIndex = i;
                    break;
                }
            }
        }

        // Will the data shown on ID slots/Patient File slots are the same with patient's data? (20% for different false data shown)
        int randomInitChance = Random.Range(0, 100);
        // Values 0 to 20 of the 0 to 99 roll make the ID card disagree with the file. The correct
        // answer then becomes button 4, overriding the disease index set above.
        if(randomInitChance <= 20)
        {
            correctAnswerIndex = 4;
            // The roll runs from 0 to 80, and the four bands below cover every value. So exactly
            // one field is always altered: name for 0 to 20, age for 21 to 40, ID for 41 to 60 and
            // photo for 61 to 80.
            int randomDiffTypeData = Random.Range(0, 81);
            if(randomDiffTypeData >= 0 && randomDiffTypeData <= 20) // 20% chance the name is a different one (not the same with task's patient name)
            {
                if(task.patientGender == PatientGender.Male) // Male patient initialization type
                {
                    // Indices of all names except the patient's are collected, so the substitute
                    // name can never equal the real one. Duplicate entries of the real name are
                    // all skipped.
                    List<int> diffNameIndexList = new List<int>();
                    for(int i = 0; i < patientMaleNames.Count; i++)
                    {
                        if(patientMaleNames[i] == task.patientName)
                        {
                            continue;
                        }
                        diffNameIndexList.Add(i);
                    }
                    int chosenNameIndex = Random.Range(0, diffNameIndexList.Count);
                    idGO.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = patientMaleNames[diffNameIndexList[chosenNameIndex]];
                }
                else if(task.patientGender == PatientGender.Female) // Female patient initialization type
                {
                    List<int> diffNameIndexList = new List<int>();
                    for(int i = 0; i < patientFemaleNames.Count; i++)
                    {
                        if(patientFemaleNames[i] == task.patientName)
                        {
                            continue;
                        }
                        diffNameIndexList.Add(i);
                    }
                    int chosenNameIndex = Random.Range(0, diffNameIndexList.Count);
                    idGO.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = patientFemaleNames[diffNameIndexList[chosenNameIndex]];
                }
            }
            else if(randomDiffTypeData > 20 && randomDiffTypeData <= 40) // 20% chance the age is a different one (not the same with task's patient age)
            {
                int chosenNewAge = GetNewRandomAge(task.patientAge);
                idGO.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Age: " + chosenNewAge;
            }
            else if(randomDiffTypeData > 40 && randomDiffTypeData <= 60) // 20% chance the ID is a different one (not the same with task's patient ID)
            {
                // The ID text is replaced with a freshly generated one from DoctorTask. Only the
                // ID card changes, and the file keeps the task's real ID.
                idGO.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = DoctorTask.GenerateNewID();
            }
            else if(randomDiffTypeData > 60 && randomDiffTypeData <= 80) // 20% chance the profile pic is a different one (not the same with task's patient profile pic)
            {
                if(task.patientGender == PatientGender.Male) // Male patient initialization type
                {
                    // Photos are matched by sprite name, not by reference. Every sprite sharing
                    // the patient sprite's name is left out of the choice.
                    List<int> diffPicIndexList = new List<int>();
                    for(int i = 0; i < malePatientSprites.Count; i++)
                    {
                        if(task.patientSprite.name == malePatientSprites[i].name)
                        {
                            continue;
                        }
                        diffPicIndexList.Add(i);
                    }
                    int chosenPicIndex = Random.Range(0, diffPicIndexList.Count);
                    idGO.transform.GetChild(0).GetComponent<Image>().sprite = malePatientSprites[diffPicIndexList[chosenPicIndex]];
                }
                else if(task.patientGender == PatientGender.Female) // Female patient initialization type
                {
                    List<int> diffPicIndexList = new List<int>();
                    for(int i = 0; i < femalePatientSprites.Count; i++)
                    {
                        if(task.patientSprite.name == femalePatientSprites[i].name)
                        {
                            continue;
                        }
                        diffPicIndexList.Add(i);
                    }
                    int chosenPicIndex = Random.Range(0, diffPicIndexList.Count);
                    idGO.transform.GetChild(0).GetComponent<Image>().sprite = femalePatientSprites[diffPicIndexList[chosenPicIndex]];
                }
            }
        }
    }

    /// <summary>
    /// Writes the labels onto the first diseases.Count answer buttons, taking the text from each
    /// button's child 0. Button 4 is never relabelled here.
    /// </summary>
    private void InsertDiseasesAnswerText(List<string> diseases)
    {
        for(int i = 0; i < diseases.Count; i++)
        {
            answerButtons.transform.GetChild(i).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = diseases[i];
        }
    }

    /// <summary>
    /// Returns a random age from 20 to 70 that differs from the given one. For example, given 35,
    /// it builds the 50 other ages and picks one. Given an age outside that range, all 51 values
    /// are candidates.
    /// </summary>
    private int GetNewRandomAge(int currentAge)
    {
        List<int> newAgeList = new List<int>();
        for(int i = 20; i < 71; i++)
        {
            if(i == currentAge)
            {
                continue; // skip when the age is the same as currentAge
            }
            newAgeList.Add(i);
        }
        int chosenNewAgeIndex = Random.Range(0, newAgeList.Count);
        return newAgeList[chosenNewAgeIndex];
    }

    /// <summary>
    /// Colours the X-ray's three bands by region and disease. Within one region every disease has a
    /// distinct top, middle and bottom pattern. The same pattern recurs across regions (Throat,
    /// Diaphragm and Femur are all green, yellow, red), so the legend tab must match the X-ray. An
    /// unlisted disease leaves the bands from the previous patient.
    /// </summary>
    private void ArrangeXrayColor(DoctorTask newDoctorTask)
    {
        Color ecgGreen = new Color(0.078f, 0.67f, 0.40f, 0.41f);
        Color yellow = new Color(1.0f, 0.75f, 0.26f, 0.59f);
        Color red = new Color(0.75f, 0.28f, 0.24f, 0.59f);
        if(newDoctorTask.xRayType == XRayType.Skull)
        {
            switch(newDoctorTask.diseaseType)
            {
                case "Throat":
                    InsertXrayColor(ecgGreen, yellow, red);
                    break;
                case "Brain":
                    InsertXrayColor(red, ecgGreen, yellow);
                    break;
                case "Eyes":
                    InsertXrayColor(yellow, red, ecgGreen);
                    break;
                case "Neck":
                    InsertXrayColor(ecgGreen, red, red);
                    break;
                default:
                    break;
            }
        }
        else if(newDoctorTask.xRayType == XRayType.Chest)
        {
            switch(newDoctorTask.diseaseType)
            {
                case "Diaphragm":
                    InsertXrayColor(ecgGreen, yellow, red);
                    break;
                case "Lung":
                    InsertXrayColor(red, red, yellow);
                    break;
                case "Heart":
                    InsertXrayColor(ecgGreen, red, yellow);
                    break;
                case "Bone":
                    InsertXrayColor(red, ecgGreen, ecgGreen);
                    break;
                default:
                    break;
            }
        }
        else if(newDoctorTask.xRayType == XRayType.Abdomen)
        {
            switch(newDoctorTask.diseaseType)
            {
                case "Femur":
                    InsertXrayColor(ecgGreen, yellow, red);
                    break;
                case "Kidney":
                    InsertXrayColor(red, ecgGreen, ecgGreen);
                    break;
                case "Intestines":
                    InsertXrayColor(red, red, yellow);
                    break;
                case "Spine":
                    InsertXrayColor(red, yellow, red);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Band colours are applied top to bottom in argument order.
    /// </summary>
    private void InsertXrayColor(Color topColor, Color midColor, Color botColor)
    {
        topColorGO.color = topColor;
        midColorGO.color = midColor;
        bottomColorGO.color = botColor;
    }
    #endregion

    #region Content Handler
    /// <summary>
    /// Puts the ID card, X-ray and legend back at their starting local positions and the legend
    /// back to the skull tab. Nothing moved during one patient carries over to the next.
    /// </summary>
    private void ResetTaskContent()
    {
        idGO.GetComponent<RectTransform>().localPosition = new Vector2(0f, -40f);
        xrayGO.GetComponent<RectTransform>().localPosition = new Vector2(0f, -50f);
        legendGO.GetComponent<RectTransform>().localPosition = new Vector2(0f, -46f);

        ResetLegendContent();
    }

    /// <summary>
    /// Swaps the closed file for the open file and its contents, and hides the tap hint on the
    /// closed file. The move-ID hint is shown only while the milestone flag isFirstTimeDoctorTask
    /// is false.
    /// </summary>
    public void OpenPatientsFile()
    {
        soundManager.PlaySelectMenuSFX();
        patientsFileClosedGO.SetActive(false);
        patientsFileGO.SetActive(true);
        contentGO.SetActive(true);
        fingerTap.SetActive(false);
        MilestoneData data = milestoneSaveLoadData.milestoneData;
        if(data.isFirstTimeDoctorTask == false)
        {
            fingerTapMoveID.SetActive(true);
        }
        else
        {
            fingerTapMoveID.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the file closed on the table. While isFirstTimeDoctorTask is false, it also shows the
    /// tap hint and the tutorial canvas.
    /// </summary>
    public void EnablePatientsFileOnTable()
    {
        patientsFileClosedGO.SetActive(true);
        patientsFileGO.SetActive(false);
        contentGO.SetActive(false);
        MilestoneData data = milestoneSaveLoadData.milestoneData;
        if(data.isFirstTimeDoctorTask == false)
        {
            fingerTap.SetActive(true);
            jobTutorialCanvas.SetActive(true);
        }
        else
        {
            fingerTap.SetActive(false);
            jobTutorialCanvas.SetActive(false);
        }
    }

    public void CloseJobTutorialCanvas()
    {
        jobTutorialCanvas.SetActive(false);
    }

    public void DisablePatientsFileOnTable()
    {
        patientsFileClosedGO.SetActive(false);
        patientsFileGO.SetActive(false);
        contentGO.SetActive(false);
    }

    /// <summary>
    /// Does nothing, not even play a sound, when the chosen legend is already open. Otherwise it
    /// resets all three tabs and legends, then opens the chosen one with its pressed tab sprite.
    /// Exactly one legend is visible after each change.
    /// </summary>
    private void ActivateLegend(GameObject legendToActivate, GameObject legendButton, Sprite buttonSprite)
    {
        if(!legendToActivate.activeSelf)
        {
            soundManager.PlayOpenMailSFX();
            skullLegendButton.GetComponent<Image>().sprite = skullTabSprite;
            chestLegendButton.GetComponent<Image>().sprite = chestTabSprite;
            abdomenLegendButton.GetComponent<Image>().sprite = abdomenTabSprite;
            skullLegend.SetActive(false);
            chestLegend.SetActive(false);
            abdomenLegend.SetActive(false);
            legendToActivate.SetActive(true);
            legendButton.GetComponent<Image>().sprite = buttonSprite;
        }
    }

    /// <summary>
    /// Sets the skull legend and its pressed tab as the default view for each new patient.
    /// </summary>
    private void ResetLegendContent()
    {
        skullLegend.SetActive(true);
        chestLegend.SetActive(false);
        abdomenLegend.SetActive(false);
        skullLegendButton.GetComponent<Image>().sprite = skullTabPressedSprite;
        chestLegendButton.GetComponent<Image>().sprite = chestTabSprite;
        abdomenLegendButton.GetComponent<Image>().sprite = abdomenTabSprite;
    }
    #endregion

    #region Getter & Setter
    public int GetDoctorTaskCount()
    {
        return doctorTasks.Count;
    }
    #endregion
    #endregion

    #region Buttons

    /// <summary>
    /// Each answer button passes its index, its stamp animation trigger and where the stamp lands
    /// on the sheet. The index must line up with correctAnswerIndex: 0 to 3 for the disease labels
    /// and 4 for altered ID data.
    /// </summary>
    public void Answer0Button()
    {
        CompleteTask(0, "Answer 0", new Vector2(82f, -40f));
    }

    public void Answer1Button()
    {
        CompleteTask(1, "Answer 1", new Vector2(82f, -100f));
    }

    public void Answer2Button()
    {
        CompleteTask(2, "Answer 2", new Vector2(82f, -160f));
    }

    public void Answer3Button()
    {
        CompleteTask(3, "Answer 3", new Vector2(82f, -220f));
    }

    public void Answer4Button()
    {
        CompleteTask(4, "Answer 4", new Vector2(82f, -160f));
    }

    /// <summary>
    /// Each legend button opens its region's legend and shows its own tab as pressed.
    /// </summary>
    public void SkullLegendButton()
    {
        ActivateLegend(skullLegend, skullLegendButton, skullTabPressedSprite);
    }

    public void ChestLegendButton()
    {
        ActivateLegend(chestLegend, chestLegendButton, chestTabPressedSprite);
    }

    public void AbdomenLegendButton()
    {
        ActivateLegend(abdomenLegend, abdomenLegendButton, abdomenTabPressedSprite);
    }
    #endregion
    #region Coroutine

    /// <summary>
    /// Lerps the overlay's RGB and alpha from their current values toward aValue over aTime
    /// seconds. For example, starting from opaque black with aValue 0, RGB stays 0 and alpha falls
    /// from 1 to 0. The final frame's colour is whatever the last step reached. Only a target of 0
    /// turns the overlay off afterward.
    /// </summary>
    private IEnumerator BlackFilterFadeTo(float aValue, float aTime)
    {
        Color GOColor = blackFilter.GetComponent<Image>().color;
        float alpha = GOColor.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(Mathf.Lerp(GOColor.r, aValue, t), Mathf.Lerp(GOColor.g, aValue, t), Mathf.Lerp(GOColor.b, aValue, t), Mathf.Lerp(alpha, aValue, t));
            blackFilter.GetComponent<Image>().color = newColor;
            yield return null;
        }
        if(aValue == 0)
        {
            blackFilter.SetActive(false);
        }
        else
        {
            blackFilter.SetActive(true);
        }
    }

    /// <summary>
    /// Reveals one result slot every 0.3 seconds, with the task's patient sprite and a correct or
    /// wrong mark. Three patients therefore take about 0.9 seconds before the rewards appear. The
    /// confirm button is enabled only after every slot is shown.
    /// </summary>
    private IEnumerator PatientIconAppearing(int moneyToCount, int gemToCount)
    {
        for(int i = 0; i < doctorTasks.Count; i++)
        {
            soundManager.PlaySelectGeneral01SFX();
            patientsDiagnosedSlots.transform.GetChild(i).gameObject.SetActive(true);
            patientsDiagnosedSlots.transform.GetChild(i).GetComponent<Image>().sprite = doctorTasks[i].patientSprite;
            if (doctorTasks[i].isAnswerRight)
            {
                patientsDiagnosedSlots.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().sprite = correctMarkSprite;
            }
            else
            {
                patientsDiagnosedSlots.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().sprite = wrongMarkSprite;
            }
            yield return new WaitForSeconds(0.3f);
        }
        rewardCanvas.SetActive(true);
        // The gem text is hidden here and shown again by CountToMoney only after the money count
        // ends, so the two totals appear one after the other.
        gemRewardText.SetActive(false);
        confirmButton.SetActive(true);
        StartCoroutine(CountToMoney(moneyToCount, moneyRewardText.transform.GetChild(1).GetComponent<TextMeshProUGUI>(), gemToCount));
    }

    /// <summary>
    /// Counts the displayed money from 0 up to target over 0.05 seconds, setting one lerped value
    /// per frame. It cycles three tick sounds in order 1, 2, 3 on successive frames. The gem count
    /// starts only after this and only when the money target is nonzero, so a zero money total
    /// shows no gem count here.
    /// </summary>
    private IEnumerator CountToMoney(int target, TextMeshProUGUI scoreText, int gemReward)
    {
        if(target != 0)
        {
            moneyRewardText.SetActive(true);
            // Count up to the target score
            float duration = 0.05f;
            int start = 0;
            int sfxCounter = 0;

            for (float timer = 0; timer < duration; timer += Time.deltaTime)
            {
                float progress = timer / duration;
                int moneyScore = (int)Mathf.Lerp((float)start, (float)target, progress);
                scoreText.text = moneyScore.ToString();

                if(sfxCounter == 2)
                {
                    soundManager.PlayText03SFX();
                    sfxCounter = 0;
                }
                else if(sfxCounter == 1)
                {
                    soundManager.PlayText02SFX();
                    sfxCounter++;
                }
                else if(sfxCounter == 0)
                {
                    soundManager.PlayText01SFX();
                    sfxCounter++;
                }
                yield return null;
            }
            soundManager.PlayLiftReceivedSFX();
            scoreText.text = FormatNumber(target);
            if(gemReward > 0)
            {
                gemRewardText.SetActive(true);
                StartCoroutine(CountToGem(gemReward, gemRewardText.transform.GetChild(1).GetComponent<TextMeshProUGUI>()));
            }
        }
        // The final value is written again here so the text is formatted even when the count was
        // skipped for a zero target.
        scoreText.text = FormatNumber(target);
    }

    /// <summary>
    /// Counts the displayed gems up the same way as the money. It finishes with the exact target in
    /// plain digits, without FormatNumber's grouping.
    /// </summary>
    private IEnumerator CountToGem(int target, TextMeshProUGUI scoreText)
    {
        // Count up to the target score
        float duration = 0.05f;
        int start = 0;

        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            float progress = timer / duration;
            int gemScore = (int)Mathf.Lerp((float)start, (float)target, progress);
            scoreText.text = gemScore.ToString();
            yield return null;
        }
        scoreText.text = target.ToString();
        soundManager.PlayLiftReceivedSFX();
    }

    /// <summary>
    /// At 10,000,000 and above, the number is divided by 1000 and shown with a "K" suffix. Below
    /// that, it uses grouped digits from the current culture. For example, 12,345,678 becomes
    /// FormatNumber(12345) plus "K", giving "12,345K", while 9,999,999 stays "9,999,999".
    /// </summary>
    private string FormatNumber(int num)
    {
        // 10M
        if(num >= 10000000)
        {
            return FormatNumber(num / 1000) + "K";
        }
        return num.ToString("#,0");
    }
    #endregion
}
