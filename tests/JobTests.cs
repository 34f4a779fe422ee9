/*
 * Tests the add-in end to end through the shared AddIn helper, so every test works on one add-in
 * and one scanning service for the whole run. Each test first calls AddIn.Configure, which resets
 * the settings and the licence flag. Without that call, a test would inherit whatever the previous
 * test left behind. The test then brings in a mail and triggers the add-in by opening, delivering
 * or sending it. It re-reads the stored mail with AddIn.Saved and checks the body, subject,
 * folder, user properties and the service's logged lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MelveTro;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Tests
{
    public class JobTests
    {
        /// <summary>
        /// Value expected in the DisclaimerSet property: 10250 is 0x280A, and with the top bit set
        /// this gives 0x8000280A. Property returns object, so Assert.Equal compares as object and
        /// passes only if the add-in stored a boxed uint with this value.
        /// </summary>
        const uint ScannedMarker = 10250u | 0x80000000u;
        const uint SpamMarker = 10001u | 0x80000000u;

        /// <summary>
        /// Used only by J5, to bring the test's own form to the foreground before the scan.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [Fact]
        public void J1_OpenedMailIsScannedAndGetsTheDisclaimer()
        {
            // DisclaimerReceived 2 places the disclaimer at the end of the body, after a "\n--\n"
            // separator. J7 shows that 1 places it at the start instead.
            AddIn.Configure("DisclaimerReceived", "2");
            Outlook.MailItem infected = AddIn.Receive("eicar.eml");
            Outlook.MailItem clean = AddIn.Receive("clean.eml");

            // The assertions follow without WaitFor, so the scan started by Display must have
            // saved its changes by the time Display returns.
            infected.Display();
            clean.Display();

            // Saved fetches the mail again by EntryID, so the checks see what the Inbox stored,
            // not the in-memory item.
            Outlook.MailItem savedInfected = AddIn.Saved(infected);
            Assert.EndsWith("\n--\n" + AddIn.InfectedDisclaimer, savedInfected.Body);
            Assert.Equal(ScannedMarker, AddIn.Property(savedInfected, "DisclaimerSet"));
            Assert.Contains(AddIn.Service.LoggedLines, line => line.EndsWith("[OUTLOOK] Infection found in attachment (name: invoice.com)"));
            Outlook.MailItem savedClean = AddIn.Saved(clean);
            // The \r\n to \n replacement makes the comparison independent of line endings. The
            // original text is kept, then a blank line, "--" and the clean disclaimer.
            Assert.Equal("Hi Bob,\n\nshall we have lunch on Friday at noon?\n\nAlice\n\n--\n" + AddIn.CleanDisclaimer, savedClean.Body.Replace("\r\n", "\n"));
            Assert.Equal(ScannedMarker, AddIn.Property(savedClean, "DisclaimerSet"));
        }

        [Fact]
        public void J2_NewMailIsScannedInTheBackgroundOnce()
        {
            AddIn.Configure();
            Outlook.MailItem mail = AddIn.Receive("clean.eml");
            Outlook.MailItem last = AddIn.Receive("html.eml");

            // DeliverNewMail takes comma-separated EntryIDs. The first mail is listed twice in one
            // call and again in the next call, so the later checks show that repeated delivery
            // still yields a single scan.
            AddIn.Application.DeliverNewMail(mail.EntryID + "," + mail.EntryID);
            AddIn.Application.DeliverNewMail(mail.EntryID + "," + last.EntryID);

            // WaitFor polls up to 200 times at 50 ms, about ten seconds, because these scans run
            // in the background. The test takes the earlier-delivered mail to be finished once the
            // last one carries its marker.
            Assert.True(AddIn.WaitFor(() => AddIn.Property(AddIn.Saved(last), "DisclaimerSet") != null));
            Outlook.MailItem saved = AddIn.Saved(mail);
            Assert.Equal(ScannedMarker, AddIn.Property(saved, "DisclaimerSet"));
            Assert.Equal(SpamMarker, AddIn.Property(saved, "AntivirusSpamcheck"));
            // Both disclaimers begin with "(new) ". Splitting on that prefix and skipping the
            // first piece leaves one piece per disclaimer, so exactly one disclaimer was added.
            Assert.Single(saved.Body.Split(new[] { "(new) " }, StringSplitOptions.None).Skip(1));
        }

        [Fact]
        public void J3_SpamIsMarkedOrMovedToJunk()
        {
            // SpamAction 1 only tags the subject: the spam tag for spam, the possible-spam tag for
            // possible spam, and a clean mail is left unchanged.
            AddIn.Configure("SpamAction", "1");
            Outlook.MailItem spam = AddIn.Receive("spam.eml");
            Outlook.MailItem possibleSpam = AddIn.Receive("possiblespam.eml");
            Outlook.MailItem clean = AddIn.Receive("clean.eml");
            spam.Display();
            possibleSpam.Display();
            clean.Display();
            Assert.Equal("***(New Add-in)SPAM*** You are our lottery winner", AddIn.Saved(spam).Subject);
            Assert.Equal("***(New Add-in)POSSIBLE SPAM*** Your weekly offers", AddIn.Saved(possibleSpam).Subject);
            Assert.Equal("Lunch on Friday", AddIn.Saved(clean).Subject);
            Assert.Equal(SpamMarker, AddIn.Property(AddIn.Saved(spam), "AntivirusSpamcheck"));

            // A mail created in the client and moved into the Inbox, with the same spam words,
            // keeps its subject untagged but still gets the spam-check marker.
            Outlook.MailItem internalMail = AddIn.Application.CreateItem(Outlook.OlItemType.olMailItem);
            internalMail.Subject = "lottery winner";
            internalMail.Body = "Act now: wire transfer.";
            internalMail.Move(AddIn.Folder(Outlook.OlDefaultFolders.olFolderInbox));
            internalMail.Display();
            Assert.Equal("lottery winner", AddIn.Saved(internalMail).Subject);
            Assert.Equal(SpamMarker, AddIn.Property(AddIn.Saved(internalMail), "AntivirusSpamcheck"));

            // SpamAction 2 moves spam to the Junk folder without tagging it, while possible spam
            // stays in place and is only tagged. Assert.Same expects the same folder object back
            // on each lookup.
            AddIn.Configure("SpamAction", "2");
            Outlook.MailItem moved = AddIn.Receive("spam.eml");
            moved.Display();
            Outlook.MailItem inJunk = AddIn.Saved(moved);
            Assert.Same(AddIn.Folder(Outlook.OlDefaultFolders.olFolderJunk), inJunk.Parent);
            Assert.Equal("You are our lottery winner", inJunk.Subject);
            Outlook.MailItem possibleNotMoved = AddIn.Receive("possiblespam.eml");
            possibleNotMoved.Display();
            Assert.Equal("***(New Add-in)POSSIBLE SPAM*** Your weekly offers", AddIn.Saved(possibleNotMoved).Subject);
        }

        [Fact]
        public void J4_SentMailGetsOnlyTheWarningWhenInfected()
        {
            // Sent mail is checked here with both the sent disclaimer and spam tagging enabled.
            AddIn.Configure("DisclaimerSent", "1", "SpamAction", "1");
            Outlook.MailItem clean = AddIn.Application.CreateItem(Outlook.OlItemType.olMailItem);
            clean.Recipients.Add("alice@example.org");
            clean.Subject = "lottery winner";
            clean.Body = "Act now: wire transfer.";
            clean.Send();

            string attachment = Path.Combine(Path.GetTempPath(), "report.com");
            File.WriteAllText(attachment, RuleTests.Eicar);
            Outlook.MailItem infected = AddIn.Application.CreateItem(Outlook.OlItemType.olMailItem);
            infected.Recipients.Add("alice@example.org");
            infected.Subject = "Report";
            infected.Body = "The report.";
            infected.Attachments.Add(attachment);
            infected.Send();
            File.Delete(attachment);

            // The clean sent mail keeps its spam-like subject and body untouched and has no
            // spam-check property.
            Outlook.MailItem sentClean = AddIn.Saved(clean);
            Assert.Same(AddIn.Folder(Outlook.OlDefaultFolders.olFolderSentMail), sentClean.Parent);
            Assert.Equal("lottery winner", sentClean.Subject);
            Assert.Equal("Act now: wire transfer.", sentClean.Body);
            Assert.Null(AddIn.Property(sentClean, "AntivirusSpamcheck"));
            // The infected sent mail gets the warning at the start of the body, followed by a
            // blank line, but no DisclaimerSet property.
            Outlook.MailItem sentInfected = AddIn.Saved(infected);
            Assert.Equal(AddIn.InfectedDisclaimer + "\n\nThe report.", sentInfected.Body);
            Assert.Null(AddIn.Property(sentInfected, "DisclaimerSet"));
        }

        [Fact]
        public void J5_ProgressWindowShowsTheMailAndCloses()
        {
            // Configure turns the progress window off unless asked, so this test enables it and
            // has it close after the scan.
            AddIn.Configure("ShowScanWindow", "1", "CloseWindow", "1");
            Form window = new Form();
            SetForegroundWindow(window.Handle);
            Outlook.MailItem mail = AddIn.Receive("html.eml");
            HashSet<string> seen = new HashSet<string>();
            bool scanning = true;
            // The scan runs inside Display on this thread, so a second thread samples the open
            // progress forms every 10 ms and records their control texts.
            Thread watcher = new Thread(() =>
            {
                while (Volatile.Read(ref scanning))
                {
                    try
                    {
                        foreach (ScanProgressForm form in Application.OpenForms.OfType<ScanProgressForm>().ToList())
                            foreach (Control control in form.Controls)
                                seen.Add(control.Text);
                    }
                    catch (InvalidOperationException) { }
                    Thread.Sleep(10);
                }
            });
            watcher.Start();

            mail.Display();
            // Volatile write and read make sure the watcher sees the flag change. Join ensures the
            // watcher has stopped adding to seen before the assertions read it.
            Volatile.Write(ref scanning, false);
            watcher.Join();
            window.Dispose();

            Assert.Contains("Security", seen);
            Assert.Contains("Agenda for the team meeting", seen);
            Assert.Contains("Carol Example", seen);
            Assert.Contains("Checked for infections ... CLEAN", seen);
            // With CloseWindow 1, no progress form is left open once Display returns.
            Assert.Empty(Application.OpenForms.OfType<ScanProgressForm>());

            // Two progress windows are driven directly. Lowering the value from 40 to 20 must also
            // show, so progress may move backwards. WaitFor is needed because the bars are only
            // observed by polling.
            ScanProgress first = new ScanProgress();
            ScanProgress second = new ScanProgress();
            first.Show();
            second.Show();
            second.UpdateProgress(40);
            Assert.True(AddIn.WaitFor(() => ProgressBars().Any(bar => bar.Value == 40)));
            second.UpdateProgress(20);
            Assert.True(AddIn.WaitFor(() => ProgressBars().Any(bar => bar.Value == 20)));
            // The bars are captured before Hide, since hidden windows may leave OpenForms. Once
            // both windows are hidden, every captured bar must be disposed.
            List<CustomProgressBar> bars = ProgressBars();
            first.Hide();
            second.Hide();
            Assert.All(bars, bar => Assert.True(bar.IsDisposed));
        }

        static List<CustomProgressBar> ProgressBars()
        {
            // Looks only at controls placed directly on each progress form, not at controls nested
            // inside other controls.
            return Application.OpenForms.OfType<ScanProgressForm>().SelectMany(form => form.Controls.OfType<CustomProgressBar>()).ToList();
        }

        [Fact]
        public void J6_NoScanWithoutLicenceServiceOrChecks()
        {
            AddIn.Configure();
            // Configure sets ScanningAllowed back to true, so the licence is taken away after it.
            // The log lines are compared whole, including their leading code and tab.
            AddIn.Service.ScanningAllowed = false;
            Outlook.MailItem unlicensed = AddIn.Receive("eicar.eml");
            unlicensed.Display();
            Assert.Contains(AddIn.Service.LoggedLines, line => line == "0x00F00\t[OUTLOOK] No license available, scanning not allowed");

            AddIn.Configure("ScanEmail", "0", "SpamCheck", "0");
            Outlook.MailItem disabled = AddIn.Receive("eicar.eml");
            disabled.Display();
            Assert.Contains(AddIn.Service.LoggedLines, line => line == "0x0000F\t[OUTLOOK] ignore email (scanemail and scanspam is disabled)");

            AddIn.Configure();
            Outlook.MailItem unreached = AddIn.Receive("eicar.eml");
            // With the service stopped, Display must still return. The finally block restarts the
            // service because every later test shares it.
            AddIn.Service.Stop();
            try
            {
                unreached.Display();
            }
            finally
            {
                AddIn.Service.Start();
            }

            // In all three cases the mail must stay exactly as received, with no body change and
            // no user property.
            foreach (Outlook.MailItem mail in new[] { unlicensed, disabled, unreached })
            {
                Outlook.MailItem saved = AddIn.Saved(mail);
                Assert.Equal("Please find the invoice attached.\n", saved.Body.Replace("\r\n", "\n"));
                Assert.Empty(saved.UserProperties.Cast<Outlook.UserProperty>());
            }
        }

        [Fact]
        public void J7_J8_SpecificationReachesTheDisclaimerAndLinesReachTheServiceLog()
        {
            // DisclaimerReceived 1 puts the clean disclaimer first, followed by a blank line.
            AddIn.Configure("DisclaimerReceived", "1");
            Outlook.MailItem mail = AddIn.Receive("clean.eml");
            mail.Display();

            Assert.StartsWith(AddIn.CleanDisclaimer + "\n\n", AddIn.Saved(mail).Body);
            Assert.Contains(AddIn.Service.LoggedLines, line => line == "0x01500\t[OUTLOOK] from: Alice Example");
            // The scan-time line is read from the service's log file, which shows that the
            // add-in's lines reach the file as well as LoggedLines.
            Assert.Contains("\t[OUTLOOK] Email scan time(total=", File.ReadAllText(AddIn.Service.LogFile));
        }
    }
}
