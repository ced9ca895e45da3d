/*
 * Shows short UI popups: an error line, an error box, a money deduction, a currency receipt with
 * an icon, an info box and a debugger message, each by writing TextMeshPro labels and activating
 * its canvas. The error, error box and deduct-money popups are switched off before their text
 * changes and then on again, so a popup that is already visible is re-activated with the new text.
 * The info and debugger popups have close methods that play a menu sound and deactivate them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/*
	Popups showing error to player, deducted money, received currency, info and debugger messages.
 */

public class PopupCanvasManager : MonoBehaviour
	{
		[SerializeField] private SoundManager soundManager;
		[SerializeField] private GameObject popupErrorCanvas;
		[SerializeField] private TextMeshProUGUI errorText;
		[SerializeField] private GameObject deductMoneyCanvas;
		[SerializeField] private TextMeshProUGUI deductMoneyText;
		[SerializeField] private GameObject popupErrorBoxCanvas;
		[SerializeField] private TextMeshProUGUI popupErrorBoxText;
		[SerializeField] private GameObject currencyReceivedBoxCanvas;
		[SerializeField] private TextMeshProUGUI currencyReceivedText;
		/// <summary>
		/// Its sprite and size are set per currency type by ActivateCurrencyReceivedPopup.
		/// </summary>
		[SerializeField] private Image currencyIcon;
		[SerializeField] private GameObject infoBoxCanvas;
		[SerializeField] private TextMeshProUGUI infoTitleText;
		[SerializeField] private TextMeshProUGUI infoDescriptionText;

		[Header("Debugger")]
		[SerializeField] private GameObject debuggerCanvas;
		[SerializeField] private TextMeshProUGUI debuggerItemText;

		[Header("Sprites")]
		[SerializeField] private Sprite moneySprite;
		[SerializeField] private Sprite gemSprite;
		[SerializeField] private Sprite staffTicketSprite;
		[SerializeField] private Sprite blueprintTicketSprite;
		[SerializeField] private Sprite blueprintSprite;
		[SerializeField] private Sprite vipCardSprite;

		public void ActivatePopupError(string message)
		{
			// Switching the canvas off first means showing it again re-activates it even if it was
			// already visible.
			popupErrorCanvas.SetActive(false);
			errorText.text = message;
			popupErrorCanvas.SetActive(true);
		}
		public void ActivatePopupErrorBoxCanvas(string newMessage)
		{
			popupErrorBoxCanvas.SetActive(false);
			popupErrorBoxText.text = newMessage;
			popupErrorBoxCanvas.SetActive(true);
		}

		public void ActivateDeductMoneyPopup(int amount)
		{
			deductMoneyCanvas.SetActive(false);
			// Shows the plain integer with no grouping, for example 250 gives "-$250".
			deductMoneyText.text = "-$" + amount.ToString();
			deductMoneyCanvas.SetActive(true);
		}

		private string FormatNumber(int num)
		{
			// Values of 100000 and up are integer-divided by 1000 and formatted again with a "K"
			// suffix: 1234567 becomes 1234, giving "1,234K". Smaller values, negatives included,
			// get the current culture's group separator, for example "12,345".
			if (num >= 100000)
			{
				return FormatNumber(num / 1000) + "K";
			}

			return num.ToString("#,0");
		}

		public void ActivateDebuggerCanvas(string newMessage)
		{
			debuggerItemText.text = newMessage;
			// Unlike the error popups, this is not switched off first, so an open debugger canvas
			// just gets its text replaced.
			debuggerCanvas.SetActive(true);
		}

		public void CloseDebuggerCanvas()
		{
			soundManager.PlaySelectMenuSFX();
			debuggerCanvas.SetActive(false);
		}

		public void ActivateInfoCanvas(string newTitle, string newDescription)
		{
			// The canvas is activated before its texts are written.
			infoBoxCanvas.SetActive(true);
			infoTitleText.text = newTitle;
			infoDescriptionText.text = newDescription;
		}

		public void CloseInfoCanvas()
		{
			soundManager.PlayCancelMenuSFX();
			infoBoxCanvas.SetActive(false);
		}

		public void ActivateCurrencyReceivedPopup(string newMessage, CurrencyType newCurrencyType)
		{
			currencyReceivedBoxCanvas.SetActive(true);
			currencyReceivedText.text = newMessage;
			switch (newCurrencyType)
			{
				// None and any unlisted type leave the icon's sprite and size from the previous
				// call.
				default: break;

				case CurrencyType.None:
					break;

				case CurrencyType.Money:
					currencyIcon.sprite = moneySprite;
					// Each sprite gets its own fixed size in pixels, for example 96 by 37 for
					// money.
					currencyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(96, 37);
					break;

				case CurrencyType.Gem:
					currencyIcon.sprite = gemSprite;
					currencyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(74, 40);
					break;

				case CurrencyType.BlueprintTicket:
					currencyIcon.sprite = blueprintTicketSprite;
					currencyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 36);
					break;

				case CurrencyType.StaffTicket:
					currencyIcon.sprite = staffTicketSprite;
					currencyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 36);
					break;

				case CurrencyType.Blueprint:
					currencyIcon.sprite = blueprintSprite;
					currencyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(62, 46);
					break;

				case CurrencyType.VIPCard:
					currencyIcon.sprite = vipCardSprite;
					currencyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(84, 84);
					break;
			}
		}
	}
