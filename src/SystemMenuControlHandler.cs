/*
 * Drives the system menu, where each public method is a button handler that opens or closes one
 * canvas, often with a menu sound. Two volume sliders stay in sync with saved player data: opening
 * settings loads the saved volumes into the sliders, every slider change pushes both volumes to
 * SoundManager, and closing writes the slider values back and saves. The mail notification toggle
 * flips a saved flag and swaps the button sprite to match. The debugger panel opens after a typed
 * password matches a fixed string, and the game guide buttons forward to TutorialControlHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SystemMenuControlHandler : MonoBehaviour
{
    #region SerializeFields
    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private MailControlHandler mailControlHandler;

    [SerializeField]
    private SoundManager soundManager;

    [SerializeField]
    private GameObject settingsCanvas;

    [SerializeField]
    private GameObject mailCanvas;
    [SerializeField]
    private Image mailNotificationButton;

    [SerializeField]
    private GameObject feedbackCanvas;

    [SerializeField]
    private GameObject gameGuideCanvas;

    [SerializeField]
    private GameObject noticesCanvas;

    [SerializeField]
    private PopupCanvasManager popupCanvasManager;

    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;

    #endregion

    private bool isInSystemMenu;

    #region Debugger Serialized Fields

    [Header("Debugger")]
    [SerializeField]
    private GameObject debuggerCanvas;

    [SerializeField]
    private GameObject debuggerPasswordCanvas;

    [SerializeField]
    private GameObject passwordInputField;

    [SerializeField]
    private Slider bgmSlider;

    [SerializeField]
    private Slider sfxSlider;

    #endregion

    #region Sprites
    [Header("Sprites")]
    [SerializeField]
    private Sprite enableButtonSprite;

    [SerializeField]
    private Sprite disableButtonSprite;
    #endregion

    private void Start()
    {
        // Both listeners ignore the new value and read both sliders, so changing either one
        // resends the two volumes to SoundManager.
        bgmSlider.onValueChanged.AddListener((float value) => { ValueChangeCheck(); });
        sfxSlider.onValueChanged.AddListener((float value) => { ValueChangeCheck(); });
    }

    public void ValueChangeCheck()
    {
        soundManager.AdjustBGMVolume(bgmSlider.value);
        soundManager.AdjustSFXVolume(sfxSlider.value);
    }

    /// <summary>
    /// Setting Slider.value raises onValueChanged when the value actually changes, so loading the
    /// saved volumes here also applies them through ValueChangeCheck.
    /// </summary>
    private void UpdateSoundSettings()
    {
        bgmSlider.value = saveLoadData.playerData.bgmVolume;
        sfxSlider.value = saveLoadData.playerData.sfxVolume;
    }

    public bool GetIsInSystemMenu() => isInSystemMenu;

    //Upon clicking settings button
    public void SettingsButton()
    {
        soundManager.PlaySelectMenuSFX();
        // The sliders are loaded before the canvas is shown, so the canvas never displays volumes
        // left over from an earlier visit.
        UpdateSoundSettings();
        settingsCanvas.SetActive(true);
    }

    //Upon clicking settings close button
    public void CloseSettingsCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        settingsCanvas.SetActive(false);
        // Volumes are written to saved data only here, on close. While the canvas is open, changes
        // reach SoundManager but not the save.
        saveLoadData.playerData.sfxVolume = sfxSlider.value;
        saveLoadData.playerData.bgmVolume = bgmSlider.value;
        saveLoadData.SaveData();
    }

    //Upon clicking mail button
    public void OpenMailCanvasButton()
    {
        mailCanvas.SetActive(true);
        // The sprite is set from the saved flag each time the canvas opens, so it shows the stored
        // setting rather than whatever sprite was shown last.
        if (saveLoadData.playerData.mailNotification)
        {
            mailNotificationButton.sprite = enableButtonSprite;
        }
        else
        {
            mailNotificationButton.sprite = disableButtonSprite;

        }
    }

    //Upon clicking mail close button
    public void CloseMailCanvasButton()
    {
        mailCanvas.SetActive(false);
    }

    //Upon clicking mail notification button
    public void ToggleMailNotificationButton()
    {
        // Flips the flag, keeps the sprite in step with the new value, then saves at once, so the
        // setting persists without closing the canvas.
        if (saveLoadData.playerData.mailNotification)
        {
            saveLoadData.playerData.mailNotification = false;
            mailNotificationButton.sprite = disableButtonSprite;
        }
        else if (!saveLoadData.playerData.mailNotification)
        {
            saveLoadData.playerData.mailNotification = true;
            mailNotificationButton.sprite = enableButtonSprite;
        }
        saveLoadData.SaveData();
    }

    //Upon clicking leaderboard button
    public void OpenLeaderboardCanvasButton()
    {
        // Like the login button further down, this only shows an error popup.
        popupCanvasManager.ActivatePopupErrorBoxCanvas("Service not available");
    }

    #region Debugger Functions

    //Upon clicking open debugger button
    public void OpenDebuggerCanvas()
    {
        debuggerCanvas.SetActive(true);
    }

    //Upon clicking password confirmation
    public void ConfirmDebuggerPasswordButton()
    {
        // Reads the text from the TMP_InputField on the referenced object. A match opens the
        // debugger and hides the password canvas, and anything else shows an error popup and
        // clears the field for another try.
        string inputText = passwordInputField.GetComponent<TMP_InputField>().text;
        if (inputText == "button")
        {
            debuggerCanvas.SetActive(true);
            debuggerPasswordCanvas.SetActive(false);
        }
        else if (inputText != "button")
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Access denied");
            passwordInputField.GetComponent<TMP_InputField>().text = string.Empty;
        }

    }

    //Upon clicking debugger password close button
    public void CloseDebuggerPasswordCanvasButton()
    {
        debuggerPasswordCanvas.SetActive(false);
    }

    //Upon clicking debugger close button
    public void CloseDebuggerCanvas()
    {
        debuggerCanvas.SetActive(false);
    }
    #endregion

    //Upon clicking notices button
    public void OpenNoticesCanvasButton()
    {
        noticesCanvas.SetActive(true);
    }

    //Upon clicking notices close button
    public void CloseNoticesCanvasButton()
    {
        noticesCanvas.SetActive(false);
    }

    #region Contact Us Functions

    //Upon clicking open contact us button
    public void OpenFeedbackCanvasButton()
    {
        feedbackCanvas.SetActive(true);
    }

    //Upon clicking close contact us button
    public void CloseFeedbackCanvasButton()
    {
        feedbackCanvas.SetActive(false);
    }

    public void LikeUsFacebook()
    {
        // Application.OpenURL hands the address to the device, which opens it in the browser or in
        // a matching app.
        Application.OpenURL("https://social.example/hospital-game-page/");
    }
    public void FollowUsTwitter()
    {
        Application.OpenURL("https://social.example/hospital-game-account");
    }
    #endregion

    #region Game Guide Functions
    //Upon clicking open game guide button
    public void OpenGameGuideCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        gameGuideCanvas.SetActive(true);
    }

    //Upon clicking close game guide button
    public void CloseGameGuideCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        gameGuideCanvas.SetActive(false);
    }

    /// <summary>
    /// Each guide button from here down only forwards to the matching TutorialControlHandler
    /// opener.
    /// </summary>
    public void MailGuide()
    {
        tutorialControlHandler.OpenMailTutorialCanvas();
    }

    public void StaffManagementGuide()
    {
        tutorialControlHandler.OpenStaffMangementTutorialCanvas();
    }

    public void ShopGuide()
    {
        tutorialControlHandler.OpenShopTutorialCanvas();
    }

    public void MedicalFacilityGuide()
    {
        tutorialControlHandler.OpenMedicalFacilityTutorialCanvas();
    }

    public void UtilityRoomGuide()
    {
        tutorialControlHandler.OpenUtilityRoomTutorialCanvas();
    }

    public void ConsumerRoomGuide()
    {
        tutorialControlHandler.OpenConsumerRoomTutorialCanvas();
    }

    public void QuestGuide()
    {
        tutorialControlHandler.OpenQuestTutorial_SystemMenu();
    }

    public void HospitalUpkeepGuide()
    {
        tutorialControlHandler.OpenHospitalUpkeepTutorial_SystemMenu();
    }

    public void LiftGuide()
    {
        tutorialControlHandler.OpenLiftTutorial_SystemMenu();
    }
    #endregion

    #region Facebook
    public void FacebookLoginButton()
    {
        popupCanvasManager.ActivatePopupErrorBoxCanvas("Service not available");
    }
    #endregion
}
