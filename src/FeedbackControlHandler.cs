/*
 * Sends the player's feedback as an email over SMTP. The subject is built as "[subject text]
 * title", the body is the message text, and the sent canvas is shown first, before the message is
 * even built.
 */
using System.Net;
using System.Net.Mail;
using TMPro;
using UnityEngine;

public class FeedbackControlHandler : MonoBehaviour
{
    #region SerializeFields

    [SerializeField]
    private TextMeshProUGUI subjectText;

    [SerializeField]
    private TextMeshProUGUI messageText;

    [SerializeField]
    private TextMeshProUGUI titleText;

    [SerializeField]
    private GameObject mailSentCanvas;

    #endregion

    public void SendMail()
    {
        mailSentCanvas.SetActive(true);
        MailMessage mail = new MailMessage();
        mail.From = new MailAddress("admin@studio.example");
        mail.To.Add("admin@studio.example");
        mail.Subject = "[" + subjectText.text + "] " + titleText.text;
        mail.Body = messageText.text;

        SmtpClient smtpClient = new SmtpClient("smtp.gmail.com");
        smtpClient.Port = 587;
        smtpClient.Credentials = new NetworkCredential("admin@studio.example", "YOUR_SMTP_PASSWORD");
        smtpClient.EnableSsl = true;
        // SendAsync returns without waiting for the send, so the button handler does not block the
        // frame. The null argument is the user token passed on to completion events.
        smtpClient.SendAsync(mail, null);
    }

    public void CloseMailSentCanvas()
    {
        mailSentCanvas.SetActive(false);
    }
}
