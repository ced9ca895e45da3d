/*
 * Sends the player's feedback as an email over SMTP. The subject is built as "[subject text]
 * title", the body is the message text, and the sent canvas is shown once the mail host has taken
 * the message. The account's password is not in the game: it comes from the SMTP_PASSWORD setting.
 */
using System;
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
        MailMessage mail = new MailMessage();
        mail.From = new MailAddress("admin@studio.example");
        mail.To.Add("admin@studio.example");
        mail.Subject = "[" + subjectText.text + "] " + titleText.text;
        mail.Body = messageText.text;

        SmtpClient smtpClient = new SmtpClient("smtp.gmail.com");
        smtpClient.Port = 587;
        smtpClient.Credentials = new NetworkCredential("admin@studio.example", Environment.GetEnvironmentVariable("SMTP_PASSWORD"));
        smtpClient.EnableSsl = true;
        // The completion comes back on the game's thread; a failed send is logged and shows no sent canvas.
        smtpClient.SendCompleted += (sender, e) =>
        {
            if (e.Error == null && !e.Cancelled) mailSentCanvas.SetActive(true);
            else Debug.Log("Feedback not sent: " + (e.Error != null ? e.Error.Message : "cancelled"));
            mail.Dispose();
            smtpClient.Dispose();
        };
        // SendAsync returns without waiting for the send, so the button handler does not block the
        // frame. The null argument is the user token passed on to completion events.
        smtpClient.SendAsync(mail, null);
    }

    public void CloseMailSentCanvas()
    {
        mailSentCanvas.SetActive(false);
    }
}
