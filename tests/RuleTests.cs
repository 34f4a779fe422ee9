/*
 * Tests the add-in's mail rules against the Outlook object model through the AddIn helper.
 * Configure sets an option, Receive turns a .eml file into a mail item, and Saved reads back the
 * stored copy that the assertions inspect. Most tests run the add-in through Display or
 * Scanner.ScanMail and then check the disclaimer, the subject mark or the user properties. The
 * last test calls Engine directly while the service is stopped.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using MelveTro;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Standard antivirus test string, used as a payload that a scan should report as infected.
        /// </summary>
        public const string Eicar = @"X5O!P%@AP[4\PZX54(P^)7CC)7}$EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*";

        [Fact]
        public void EmbeddedMessageWithTheTestVirusMarksTheMailInfected()
        {
            AddIn.Configure();
            Outlook.MailItem mail = AddIn.Receive("embedded.eml");
            Assert.True(Scanner.ScanMail(mail, true, false, true));
            Assert.EndsWith(AddIn.InfectedDisclaimer, AddIn.Saved(mail).Body);
        }

        [Fact]
        public void ScannedMailIsSkippedUnlessForced()
        {
            AddIn.Configure();
            Outlook.MailItem mail = AddIn.Receive("clean.eml");
            // Displaying the mail lets the add-in process it first, so the scan below finds it
            // already scanned.
            mail.Display();
            string body = AddIn.Saved(mail).Body;

            // With the third argument false, an already scanned mail is left unchanged and the
            // skip is logged.
            Scanner.ScanMail(AddIn.Saved(mail), true, false, true);
            Assert.Equal(body, AddIn.Saved(mail).Body);
            Assert.EndsWith("\t[OUTLOOK] ignore already scanned email", AddIn.Service.LoggedLines.Last());

            // The third argument set to true forces a rescan, which appends "\n--\n" and the clean
            // disclaimer.
            Scanner.ScanMail(AddIn.Saved(mail), true, true, true);
            Assert.Equal(body + "\n--\n" + AddIn.CleanDisclaimer, AddIn.Saved(mail).Body);
        }

        [Fact]
        public void SignedMailGetsNoDisclaimer()
        {
            AddIn.Configure();
            Outlook.MailItem mail = AddIn.Receive("signed.eml");
            mail.Display();
            Outlook.MailItem saved = AddIn.Saved(mail);
            // A signed body gets no "(new) " marker, yet the DisclaimerSet property is still
            // recorded.
            Assert.DoesNotContain("(new) ", saved.Body);
            Assert.NotNull(AddIn.Property(saved, "DisclaimerSet"));
        }

        [Fact]
        public void ReadOnlyStoreGetsNothingWritten()
        {
            AddIn.Configure("SpamAction", "0");
            Outlook.MailItem mail = AddIn.Receive("eicar.eml");
            // Even with the store read-only the scan still reports infection, but neither body nor
            // user properties change; the finally block restores write access for later tests.
            AddIn.Application.Session.DefaultStore.IsReadOnly = true;
            try
            {
                Assert.True(Scanner.ScanMail(mail, true, false, true));
            }
            finally
            {
                AddIn.Application.Session.DefaultStore.IsReadOnly = false;
            }
            Assert.DoesNotContain("(new) ", mail.Body);
            Assert.Empty(AddIn.Saved(mail).UserProperties.Cast<Outlook.UserProperty>());
        }

        [Fact]
        public void DisclaimerGoesAtTopOrBottomOfHtmlAndPlainBodies()
        {
            // Value 1 puts the disclaimer at the top of the HTML body and value 2 at the bottom,
            // as the two assertions show.
            AddIn.Configure("DisclaimerReceived", "1");
            Outlook.MailItem htmlTop = AddIn.Receive("html.eml");
            htmlTop.Display();
            Assert.StartsWith("<font color=#000000 size=2 face=\"arial\">" + AddIn.CleanDisclaimer + "</font><br/><br/><html>", AddIn.Saved(htmlTop).HTMLBody);

            AddIn.Configure("DisclaimerReceived", "2");
            Outlook.MailItem htmlBottom = AddIn.Receive("html.eml");
            htmlBottom.Display();
            // At the bottom a "-- <br/>" separator comes first and the disclaimer's newlines
            // become <br>.
            Assert.EndsWith("</html>\n-- <br/><font color=#000000 size=2 face=\"arial\">" + AddIn.CleanDisclaimer.Replace("\n", "<br>") + "</font>", AddIn.Saved(htmlBottom).HTMLBody);
        }

        [Fact]
        public void MarkedSubjectIsNotMarkedTwice()
        {
            AddIn.Configure("SpamAction", "1");
            Outlook.MailItem mail = AddIn.Receive("spam.eml");
            // The subject already carries the mark, so processing must not prefix it again.
            mail.Subject = "***(New Add-in)POSSIBLE SPAM**** " + mail.Subject;
            mail.Save();
            mail.Display();
            Assert.Equal("***(New Add-in)POSSIBLE SPAM**** You are our lottery winner", AddIn.Saved(mail).Subject);
        }

        [Fact]
        public void FailedServiceCallLeavesTheMailCleanAndNotSpam()
        {
            // With the service stopped, the engine calls report not infected and no spam instead
            // of throwing; the service is restarted in finally for later tests.
            AddIn.Service.Stop();
            try
            {
                Engine engine = new Engine();
                byte[] data = Encoding.ASCII.GetBytes(Eicar);
                Assert.False(engine.IsInfected("invoice.com", "dave@example.com", "Invoice", data));
                Engine.ESpamLevel spamLevel;
                engine.IsSpam("Received: x", "lottery winner, act now", "", new Engine.MailInfo(), out spamLevel);
                Assert.Equal(Engine.ESpamLevel.keNoSpam, spamLevel);
            }
            finally
            {
                AddIn.Service.Start();
            }
        }
    }
}
