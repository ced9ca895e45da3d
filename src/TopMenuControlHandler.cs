/*
 * Shows the player's saved currencies, fame and booster counters in the top menu, and shows or
 * hides the reception warning and the booster canvases, reading saveLoadData.playerData each time
 * a method is called. Start draws the saved state once. After that the display changes only when
 * one of these public methods is called again. The booster counter methods can only hide a canvas;
 * the EnableOrDisable methods are the ones that can show it.
 */
using UnityEngine;
using TMPro;
using BitBenderGames;

public class TopMenuControlHandler : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;

    [Header("Currency")]
    [SerializeField] private TextMeshProUGUI moneyText;
    [SerializeField] private TextMeshProUGUI gemText;
    [SerializeField] private TextMeshProUGUI staffTicketText;
    [SerializeField] private TextMeshProUGUI blueprintTicketText;
    [SerializeField] private TextMeshProUGUI vipCardText;

    [Header("Fame")]
    [SerializeField] private TextMeshProUGUI fameText;

    [Header("Reception Warning")]
    [SerializeField] private GameObject receptionWarningButton;

    [Header("Boosters")]
    [SerializeField] private GameObject patientBoosterCanvas;
    [SerializeField] private TextMeshProUGUI patientBoosterCounterText;
    [SerializeField] private GameObject marketingBoosterCanvas;
    [SerializeField] private TextMeshProUGUI marketingBoosterCounterText;

    private void Start()
    {
        // Show the saved values
        UpdateTopUIValueText();
        UpdateFameTopUI();
        // The counter updates run before the canvas toggles, so the final state of each canvas
        // follows the counter test alone. With patientBoosterCounter 0 both calls hide the canvas.
        // With 2 the text reads "2" and the canvas is shown.
        UpdatePatientBoosterCanvasCounter();
        UpdateMarketingBoosterCanvasCounter();
        EnableOrDisableReceptionWarningButton();
        EnableOrDisablePatientBoosterCanvas();
        EnableOrDisableMarketingBoosterCanvas();
    }

    #region Currency
    public void UpdateTopUIValueText()
    {
        PlayerData playerData = saveLoadData.playerData;
        moneyText.text = FormatNumber(playerData.money);
        gemText.text = FormatNumber(playerData.gem);
        staffTicketText.text = FormatNumber(playerData.staffTicket);
        blueprintTicketText.text = FormatNumber(playerData.blueprintTicket);
        vipCardText.text = FormatNumber(playerData.vipCard);
    }

    public void UpdateStaffTicketTopUI()
    {
        staffTicketText.text = FormatNumber(saveLoadData.playerData.staffTicket);
    }

    // The marketing booster shows 3000 more fame while it lasts, as FloorDataHandler.AdjustFameStats does
    public void UpdateFameTopUI()
    {
        fameText.text = saveLoadData.playerData.miniHospitalFame.ToString();

        if (saveLoadData.playerData.marketingBoosterCounter > 0)
        {
            fameText.text = (saveLoadData.playerData.miniHospitalFame + 3000).ToString();
        }
    }
    #endregion

    #region Reception Warning
    public void DisableReceptionWarningButton()
    {
        receptionWarningButton.SetActive(false);
    }

    // Patients only come while the reception has staff; warn when it has none and no menu is open
    public void EnableOrDisableReceptionWarningButton()
    {
        // The first floor's room is read as the reception. Staff slots 0 and 1 both being 0 counts
        // as no staff, so staffID needs at least two entries. An open menu hides the button even
        // when there is no staff.
        int[] staffID = saveLoadData.playerData.floors[0].room.staffID;

        if (staffID[0] == 0 && staffID[1] == 0 && !TouchInputController.isInMenu)
        {
            receptionWarningButton.SetActive(true);
        }
        else
        {
            receptionWarningButton.SetActive(false);
        }
    }
    #endregion

    #region Boosters
    public void EnableOrDisablePatientBoosterCanvas()
    {
        patientBoosterCanvas.SetActive(saveLoadData.playerData.patientBoosterCounter > 0);
    }

    public void EnableOrDisableMarketingBoosterCanvas()
    {
        marketingBoosterCanvas.SetActive(saveLoadData.playerData.marketingBoosterCounter > 0);
    }

    public void DisablePatientBoosterCanvas()
    {
        patientBoosterCanvas.SetActive(false);
    }

    public void DisableMarketingBoosterCanvas()
    {
        marketingBoosterCanvas.SetActive(false);
    }

    // A booster used up hides its canvas
    public void UpdatePatientBoosterCanvasCounter()
    {
        int counter = saveLoadData.playerData.patientBoosterCounter;
        patientBoosterCounterText.text = FormatNumber(counter);

        // This only hides the canvas. A counter that climbs back above 0 needs
        // EnableOrDisablePatientBoosterCanvas to show it again. A negative counter leaves the
        // canvas as it is.
        if (counter == 0)
        {
            patientBoosterCanvas.SetActive(false);
        }
    }

    public void UpdateMarketingBoosterCanvasCounter()
    {
        int counter = saveLoadData.playerData.marketingBoosterCounter;
        marketingBoosterCounterText.text = FormatNumber(counter);

        // Same rule as the patient booster: the canvas is hidden at exactly 0 and never shown from
        // here.
        if (counter == 0)
        {
            marketingBoosterCanvas.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Values of 100000 or more are divided by 1000 with integer division and get a "K": 1234567
    /// becomes FormatNumber(1234) + "K" = "1,234K", and 100999 becomes "100K". Smaller values,
    /// negatives included, are grouped by the current culture, so 99999 gives "99,999".
    /// </summary>
    string FormatNumber(int num)
    {
        if (num >= 100000)
        {
            return FormatNumber(num / 1000) + "K";
        }
        return num.ToString("#,0");
    }
}
