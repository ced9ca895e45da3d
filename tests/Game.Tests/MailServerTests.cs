using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class MailServerTests
    {
        // the feedback form's SendMail reaches the SMTP stand-in at smtp.gmail.com:587 over STARTTLS
        // and the message arrives with the subject "[subject] title" and the message text as its body; the sent
        // canvas shows once the mail host has taken it, and not for a send that fails
        [Fact]
        public void FeedbackMailArrivesWithSubjectTitleAndMessage()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", "smtp-" + Guid.NewGuid().ToString("N"));
            var server = new Servers.SmtpServer(587, dir, "smtp.gmail.com");
            server.WriteCertificatePem(Path.Combine(dir, "cert.pem"));
            server.Start();
            try
            {
                TrustMailHost(Path.Combine(dir, "cert.pem"));
                NewGame();
                Do("tap SystemMenuControlHandler.OpenFeedbackCanvasButton", "set subjectText Bug", "set titleText Lift stuck",
                   "set messageText The lift stops at floor 3.", "tap FeedbackControlHandler.SendMail");
                string file = null;
                for (int i = 0; i < 100 && file == null; i++)
                {
                    Thread.Sleep(100);
                    file = Directory.GetFiles(dir, "*.eml").FirstOrDefault();
                }
                Assert.True(file != null, "no message reached the SMTP stand-in");
                string message = File.ReadAllText(file);
                Assert.Contains("Subject: [Bug] Lift stuck", message);
                Assert.Contains("The lift stops at floor 3.", message.Substring(message.IndexOf("\r\n\r\n")));
                for (int i = 0; i < 50 && !Scene.Find("mailSentCanvas").activeSelf; i++) Do("sleep 0.1");
                Assert.True(Scene.Find("mailSentCanvas").activeSelf);
            }
            finally { server.Stop(); }
            Do("tap FeedbackControlHandler.CloseMailSentCanvas", "tap FeedbackControlHandler.SendMail", "sleep 3");
            Assert.False(Scene.Find("mailSentCanvas").activeSelf);
        }

        // the README's way: the hosts entry for smtp.gmail.com and the stand-in's certificate among the trusted ones
        static void TrustMailHost(string pem)
        {
            var script = Path.Combine(Host.SceneBuilder.FindRepoRoot(), "stubs", "Servers", "mail-host.sh");
            var p = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" \"" + pem + "\"") { RedirectStandardOutput = true, RedirectStandardError = true });
            p.StandardOutput.ReadToEnd();
            string err = p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0, "mail-host.sh failed: " + err);
        }
    }
}
