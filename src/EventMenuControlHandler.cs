/*
 * Shows the event button, its notification badge and the event currency from the saved EventData.
 */
using UnityEngine;
using TMPro;
using BitBenderGames;

public class EventMenuControlHandler : MonoBehaviour
{
    [SerializeField] private EventDataSaveLoadData eventDataSaveLoadData;

    [Header("Event Button")]
    [SerializeField] private GameObject eventButton;
    [SerializeField] private GameObject eventNotification;

    [Header("Event Currency")]
    [SerializeField] private TextMeshProUGUI eventCurrencyText;

    private void Start()
    {
        // Show the saved event state
        EnableOrDisableEventButton();
        UpdateEventCurrencyUI();
    }

    // The event button shows while an event is on and no menu is open; its badge follows enableEventNotification
    public void EnableOrDisableEventButton()
    {
        EventData eventData = eventDataSaveLoadData.eventData;

        // The badge is only set while the button shows; hiding the button leaves the badge as it
        // was.
        if (eventData.eventItems.Count > 0 && !TouchInputController.isInMenu)
        {
            eventButton.SetActive(true);
            eventNotification.SetActive(eventData.enableEventNotification);
        }
        else
        {
            eventButton.SetActive(false);
        }
    }

    public void UpdateEventCurrencyUI()
    {
        eventCurrencyText.text = FormatNumber(eventDataSaveLoadData.eventData.eventCurrency);
    }

    /// <summary>
    /// From 100,000 up, values are shown in whole thousands, cut rather than rounded: 1,234,567
    /// becomes FormatNumber(1234) plus K, so 1,234K, while 99,999 stays 99,999.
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
