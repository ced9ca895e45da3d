/*
 * Drives the bottom task tab: it toggles the job and quest buttons with a dark filter, opens and
 * closes the doctor job canvases, and supplies a task state and random money and gem rewards.
 * Opening the job canvas refreshes the doctor task list, marks touch input as in a menu and
 * collapses the tab; closing clears that flag and rechecks the tutorial tooltip.
 */
using BitBenderGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TaskControlHandler : MonoBehaviour {
    [SerializeField]
    private Button taskButton;

    [SerializeField]
    private GameObject taskCanvas;

    [SerializeField]
    private DoctorTaskControlHandler doctorTaskControlHandler;

    [SerializeField]
    private GameObject jobButton;

    [SerializeField]
    private GameObject questButton;

    [SerializeField]
    private SoundManager soundManager;

    [SerializeField]
    private GameObject taskBlackFilter;

    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;

    [SerializeField]
    private GameObject liftNotification;

    [SerializeField]
    private PerksControlHandler perksControlHandler;

    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;

    [SerializeField]
    private GameObject jobNotifNumber;

    [Header("Job UI")]
    [SerializeField]
    private GameObject jobMainMenuCanvas;

    [SerializeField]
    private GameObject doctorJobCanvas;

    [Header("Sprites")]
    [SerializeField]
    private Sprite bottomButtonSprite;
    
    [SerializeField]
    private Sprite bottomButtonPressedSprite;

    /// <summary>
    /// Only stored and returned through SetTaskState and GetTaskState; nothing else in this class
    /// reads it.
    /// </summary>
    private TaskState taskState;

    /// <summary>
    /// Whether the tab is open is read from jobButton.activeSelf, so the job button, quest button
    /// and filter are shown and hidden together in every method here.
    /// </summary>
    public void OpenOrCloseTaskCanvas() {
        if (jobButton.activeSelf) {
            soundManager.PlayCloseMailSFX();
            jobButton.SetActive(false);
            questButton.SetActive(false);
            taskBlackFilter.SetActive(false);
            ResetButtonAnimation(taskButton, taskButton.transform.GetChild(0).GetComponent<RectTransform>(), taskButton.transform.GetChild(1).gameObject);
            tutorialControlHandler.CheckForTutorialTooltip();
        }
        else {
            soundManager.PlayBottomTabSFX();
            // The other bottom buttons are reset before this tab switches to its pressed sprite.
            overallMenuControlHandler.ResetBottomButtonConfiguration();
            jobButton.SetActive(true);
            questButton.SetActive(true);
            taskBlackFilter.SetActive(true);
            AnimateButton(taskButton, taskButton.transform.GetChild(0).GetComponent<RectTransform>(), taskButton.transform.GetChild(1).gameObject);

            // The badge shows the doctor task count only when it is above zero and is hidden
            // otherwise.
            if (doctorTaskControlHandler.GetDoctorTaskCount() > 0) {
                
                jobNotifNumber.SetActive(true);
                jobNotifNumber.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = doctorTaskControlHandler.GetDoctorTaskCount().ToString();
            }
            else {
                jobNotifNumber.SetActive(false);
            }
        }
    }

    public void OpenJobCanvasButton() {
        soundManager.PlayBottomTabSFX();
        doctorTaskControlHandler.UpdateDoctorTaskList();

        jobMainMenuCanvas.SetActive(true);
        doctorJobCanvas.SetActive(true);

        // Set before ResetTaskButtons collapses the tab; only CloseJobCanvasButton sets it back to
        // false.
        TouchInputController.isInMenu = true;

        ResetTaskButtons();
    }

    public void CloseJobCanvasButton() {
        soundManager.PlayCloseMailSFX();
        jobMainMenuCanvas.SetActive(false);
        doctorJobCanvas.SetActive(false);

        TouchInputController.isInMenu = false;

        tutorialControlHandler.CheckForTutorialTooltip();
    }

    public void ResetTaskButtons() {
        jobButton.SetActive(false);
        questButton.SetActive(false);
        taskBlackFilter.SetActive(false);
        ResetButtonAnimation(taskButton, taskButton.transform.GetChild(0).GetComponent<RectTransform>(), taskButton.transform.GetChild(1).gameObject);
    }

    /// <summary>
    /// Sets the button's Image to the pressed sprite, and ResetButtonAnimation sets it back to the
    /// normal one.
    /// </summary>
    private void AnimateButton(Button newButton, RectTransform newRectTransform, GameObject textGO) {
        newButton.GetComponent<Image>().sprite = bottomButtonPressedSprite;
    }

    private void ResetButtonAnimation(Button newButton, RectTransform newRectTransform, GameObject textGO) {
        newButton.GetComponent<Image>().sprite = bottomButtonSprite;
    }

    public void SetTaskState(TaskState newState) {
        taskState = newState;
    }

    public TaskState GetTaskState() {
        return taskState;
    }
    #region Rewards
    /// <summary>
    /// The seed is 100 to 249, multiplied by ConstVariable._totalFloor and rounded. For a seed of
    /// 200 and a value of 3, the reward is 600.
    /// </summary>
    public int GetMoneyReward() {
        int rewardSeed = UnityEngine.Random.Range(100, 250);
        return Mathf.RoundToInt( rewardSeed * ConstVariable._totalFloor );
    }

    /// <summary>
    /// Three-star patients get gems when a 0 to 99 draw is 50 or more, which is half the time.
    /// Two-star patients get them when it is 70 or more, 30 times in 100. The amount is 1 to 4
    /// because the upper bound is excluded, and any other star count yields 0.
    /// </summary>
    public int GetGemReward(int starCount) {
        if (starCount == (int)PatientStarCount.ThreeStar) {
            int gemRewardChance = UnityEngine.Random.Range(0, 100);
            if (gemRewardChance >= 50) {
                return UnityEngine.Random.Range(1, 5);
            }
        }
        else if (starCount == (int)PatientStarCount.TwoStar) {
            int gemRewardChance = UnityEngine.Random.Range(0, 100);
            if (gemRewardChance >= 70) {
                return UnityEngine.Random.Range(1, 5);
            }
        }

        return 0;
    }

    #endregion
}
