/**
 * @file   Scanner.cs
 * 
 * @mainpage   sample
 *
 * Here is the scanner for Email Security Outlook Plugin
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Threading;
using System.Threading.Tasks;

using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Drawing;


namespace MelveTro
{
    /// <summary>
    /// All scan state lives in static fields, so every caller of ScanMail shares one engine, one
    /// background queue, one set of in-memory scanned IDs and one JunkFolder.
    /// </summary>
    static class Scanner
    {
        /// <summary>
        /// Queues mail EntryIDs and scans them one at a time on a single worker task started by the
        /// constructor.
        /// </summary>
        private class ScanQueue
        {
            /// <summary>
            /// Take on this collection blocks the worker while nothing is queued.
            /// </summary>
            private BlockingCollection<string> queue;
            private CancellationTokenSource cts = new CancellationTokenSource();
            /// <summary>
            /// Holds the EntryIDs that are queued or being scanned. This keeps a mail from being
            /// queued twice until its scan finishes. The caller's thread and the worker lock it.
            /// </summary>
            private HashSet<string> beingProcessed = new HashSet<string>();

            public ScanQueue()
            {
                // Installs a Windows Forms synchronization context on the thread that constructs
                // the queue, which is the thread that first touches Scanner's static fields.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                queue = new BlockingCollection<string>();
                // ProcessThread loops and blocks on Take, so this task holds its thread for as
                // long as the loop runs.
                Task.Factory.StartNew(() => ProcessThread());
            }
            /// <summary>
            /// HashSet.Add returns false for an EntryID already queued or being scanned, so a
            /// duplicate is dropped. Both collections are updated under the one lock, so they stay
            /// in step.
            /// </summary>
            public void Add(Outlook.MailItem item)
            {
                lock (beingProcessed)
                    if (beingProcessed.Add(item.EntryID))
                        queue.Add(item.EntryID);
            }

            /// <summary>
            /// True from the moment Add accepts an ID until the worker has finished with it,
            /// whether or not the scan succeeded.
            /// </summary>
            public bool Contains(string entryId)
            {
                lock (beingProcessed)
                    return beingProcessed.Contains(entryId);
            }
            /// <summary>
            /// Each mail is scanned as received mail, not forced and with no progress window, so
            /// ScanMail still skips a mail that is already marked as checked.
            /// </summary>
            private void ProcessThread()
            {
                while (!cts.Token.IsCancellationRequested)
                {
                    // Cancellation is only checked between items; while the queue is empty the
                    // loop waits here.
                    var entryid = queue.Take();
                    try
                    {
                        // The MailItem is looked up again by EntryID on the worker rather than
                        // kept from the caller.
                        var item = Globals.ThisAddIn.GetMailItem(entryid);

                        Scanner.ScanMail(item, true, false, true);
                    }
                    catch (Exception e)
                    {
                        // Any exception is logged and swallowed, so one failing mail does not stop
                        // the loop.
                        DebugLog("Background scan failed. error: " + e.ToString());
                    }

                    // The ID is removed only after the scan returns or fails, so the same mail can
                    // be queued again from then on.
                    lock (beingProcessed)
                        beingProcessed.Remove(entryid);
                }
            }     
        }

        /// <summary>
        /// Percentages handed to the progress window at the stages of a scan.
        /// </summary>
        private enum ScanProgressSteps
        {
            JUST_STARTED = 10,
            HALF_DONE = 50,
            ALMOST_DONE = 99,
            DONE = 100
        };
        /// <summary>
        /// Start point of the infection scan's share of the progress bar.
        /// </summary>
        private const ScanProgressSteps _beforeScanProgress = ScanProgressSteps.JUST_STARTED;
        /// <summary>
        /// End point of the infection scan's share; ScanMail rewrites this shared static on each
        /// call that shows a window, setting 99 when no spam check is needed and 50 otherwise.
        /// </summary>
        private static ScanProgressSteps _afterScanProgress = ScanProgressSteps.HALF_DONE;

        /// <summary>
        /// Prefixes that SetSpamSubject puts in front of the subject.
        /// </summary>
        private const string POSSIBLE_SPAM_SUBJECT = "***(New Add-in)POSSIBLE SPAM*** ";
        private const string SPAM_SUBJECT = "***(New Add-in)SPAM*** ";
        /// <summary>
        /// These two variants differ from the ones above only by an extra asterisk; they are only
        /// looked for, never written.
        /// </summary>
        private const string POSSIBLE_SPAM_SUBJECT_GATEWAY = "***(New Add-in)POSSIBLE SPAM**** ";
        private const string SPAM_SUBJECT_GATEWAY = "***(New Add-in)SPAM**** ";

        private const uint SIZE_64KB = 65536;
        /// <summary>
        /// A stored PROP_DISCLAIMER value equal to DISCLAIMERVALOLD, or one with DISCLAIMERFLAG
        /// set, marks a mail as scanned earlier. Both writers set the flag, and readers clear it
        /// before comparing versions.
        /// </summary>
        private const uint DISCLAIMERVALOLD = 2397846;
        private const uint DISCLAIMERFLAG = 0x80000000;
        /// <summary>
        /// A stored version, with the flag cleared, must be strictly above this value to count as
        /// already checked; IsAlreadySpamChecked compares against this same constant.
        /// </summary>
        private const uint VDB_MIN_VERSION = 10000;
        private const uint SPAM_MIN_VERSION = 10000;
        private const string PROP_DISCLAIMER = "DisclaimerSet";
        private const string PROP_SPAM_VERSION = "AntivirusSpamcheck";
        private const string BLACK_HEX = "#000000";
        private const string RED_HEX = "#FF0000";

        /// <summary>
        /// Cast from the settings; SetDisclaimer treats any value other than BOTTOM as the top
        /// position, and ScanMail skips DISABLED.
        /// </summary>
        private enum CMDisclaimerPosition
        {
            DISABLED = 0,
            TOP = 1,
            BOTTOM = 2
        };

        private static Engine _engine = new Engine();

        /// <summary>
        /// EntryIDs checked in this session. ConcurrentBag allows duplicates, and the Contains
        /// calls go through LINQ, so each lookup walks the whole bag.
        /// </summary>
        private  static ConcurrentBag<string> _scannedMails = new ConcurrentBag<string>();
        private  static ConcurrentBag<string> _spamCheckedMails = new ConcurrentBag<string>();

        /// <summary>
        /// Created when the class is initialised, which also starts the background worker.
        /// </summary>
        private static ScanQueue _mailScanQueue = new ScanQueue();
        /// <summary>
        /// Stays null until a caller sets JunkFolder; MoveToJunk moves mail into whatever this
        /// holds.
        /// </summary>
        private static Outlook.MAPIFolder _junkFolder = null;

        public static Outlook.MAPIFolder JunkFolder
        {
            get
            {
                return _junkFolder;
            }
            set
            {
                _junkFolder = value;
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        static extern IntPtr LoadCursor(IntPtr hInstance, int lpCursorName);

        [DllImport("user32.dll")]
        static extern IntPtr SetCursor(IntPtr hCursor);

        [DllImport("user32", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

        /// <summary>
        /// Returns true only if an attachment was found infected in this call, and false when
        /// permissions fail, when there is nothing left to check or when the mail is clean. bRead
        /// picks the receive disclaimer setting and enables the spam check, the save and the
        /// in-memory records; bForceScan only bypasses the early return and the earlier-scan test
        /// for disclaimers, so a mail already marked is still not rescanned for infections.
        /// </summary>
        public static bool ScanMail(Outlook.MailItem mailItem, bool bRead, bool bForceScan, bool bNoProgressWindow)
        {
            int time_total_before = 0;
            int time_total_before_scan = 0;
            int time_total_after_scan = 0;
            int time_total_before_spam = 0;
            int time_total_after_spam = 0;
            time_total_before = Helper.GetTickCount();

            // Fails before any property is read or written.
            if (_engine.CheckPermissions() == false )
                return false;

            // True means this check is enabled and the mail has not yet been checked for
            // infections.
            bool bInfectionScanNeeded = _engine._mapiSetting.m_bScanEmail && !IsAlreadyScanned(mailItem);
            bool bSpamCheckNeeded = _engine._mapiSetting.m_bSpamCheck && !IsAlreadySpamChecked(mailItem);

            // Without force, a mail that needs neither check is left untouched.
            if (!bForceScan && !bInfectionScanNeeded && !bSpamCheckNeeded)
            {
                _engine.Log("ignore already scanned email", mguardxlib.CMLogType.keInfo_Email | mguardxlib.CMLogType.keRuntime_Virus);
                return false;
            }

            bool bInfected            = false;
            bool bVirusSaveEmail      = false;
            Engine.ESpamLevel spamLevel      = Engine.ESpamLevel.keNoSpam;

            MAPIDefs.STORE_SUPPORT_MASK dwCap = (MAPIDefs.STORE_SUPPORT_MASK)mailItem.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x340D0003");
            // Writable only when MODIFY_OK is set and READONLY is clear; with both bits set the
            // masked value differs from MODIFY_OK and the result is false.
            bool bStoreIsWritable = (dwCap & (MAPIDefs.STORE_SUPPORT_MASK.STORE_MODIFY_OK | MAPIDefs.STORE_SUPPORT_MASK.STORE_READONLY)) == MAPIDefs.STORE_SUPPORT_MASK.STORE_MODIFY_OK;

            ulong dwVdbBuildNr = GetVdbBuildNr(mailItem);
            DebugLog("PROP_VDB_VERSION :" + dwVdbBuildNr);
            uint spamVer = GetSpamVer(mailItem);
            DebugLog("PROP_SPAM_VERSION :" + spamVer);

            bool bScannedForInfectionsEarlier = false;
            // For example, a stored value of DISCLAIMERFLAG plus 10001 has the flag set, so the
            // mail counts as scanned earlier, and the mask on the next line leaves 10001.
            if (dwVdbBuildNr == DISCLAIMERVALOLD || ((dwVdbBuildNr & DISCLAIMERFLAG) != 0))
            {
                bScannedForInfectionsEarlier = true;
            }
            dwVdbBuildNr &= ~DISCLAIMERFLAG;
            spamVer &= ~DISCLAIMERFLAG;

            ScanProgress progressWindow = null;

            CMDisclaimerPosition disclaimerPosition;
            // Received and sent mail have separate disclaimer settings.
            if (bRead)
                disclaimerPosition = (CMDisclaimerPosition)_engine._mapiSetting.m_dwDisclaimerR;
            else
                disclaimerPosition = (CMDisclaimerPosition)_engine._mapiSetting.m_dwDisclaimerS;

            // A mail with non-zero security flags gets no disclaimer, so its body is not changed.
            if (IsSigned(mailItem))
            {
                disclaimerPosition = CMDisclaimerPosition.DISABLED;
                DebugLog("S/Mime Signed Message - override Disclaimer Setting");
            }
            // SetCursor returns the cursor it replaced, which is restored near the end.
            IntPtr dwCursor = SetCursor(LoadCursor(IntPtr.Zero, 32514));
            string email = mailItem.SenderEmailAddress;
            string to = "";
            // Recipients is indexed from 1; only the first recipient is used, and an empty string
            // is kept when there are none.
            if(mailItem.Recipients.Count>0)
                to= mailItem.Recipients[1].Address;
            string friendlyName = mailItem.SenderName;
            string subject = mailItem.Subject;
            _engine.Log("from: " + friendlyName, mguardxlib.CMLogType.keInfo_Email | mguardxlib.CMLogType.keRuntime_Uninterrupt | mguardxlib.CMLogType.keAction_Info);

            bool bScanInitiatedByUser = false;
            bool bOutlookIsForeground = IsForegroundWindow();

            // The window is shown only while a window of Outlook's own process is in the
            // foreground, the setting allows it and the caller did not suppress it.
            if (bOutlookIsForeground && _engine._mapiSetting.m_bShowScanWindow && bNoProgressWindow==false)
            {
                progressWindow = new ScanProgress();
                // Show blocks until the form's handle exists, so the Invoke-based calls below can
                // reach it.
                progressWindow.Show();
                progressWindow.SetTexts(_engine.GetProductName(), subject, friendlyName);
                // When one of the two checks is skipped, the window gets a different step and
                // delay.
                if (bSpamCheckNeeded==false || bInfectionScanNeeded==false)
                    progressWindow.SetProgressSpeed(10, 8);
                // Without a spam check the infection scan fills the bar up to 99; otherwise it
                // stops at 50 and the spam stage takes the rest.
                if (bSpamCheckNeeded==false)
                    _afterScanProgress = ScanProgressSteps.ALMOST_DONE;
                else
                    _afterScanProgress = ScanProgressSteps.HALF_DONE;

                progressWindow.UpdateProgress((int)ScanProgressSteps.JUST_STARTED);
                bScanInitiatedByUser = true;
            }
            time_total_before_scan = Helper.GetTickCount();
            if(_engine._mapiSetting.m_bScanEmail)
            {
                if (bInfectionScanNeeded)
                    bInfected = ScanForInfections(mailItem, ref progressWindow);

                if (bScanInitiatedByUser)
                {
                    if (bInfected)
                    {
                        progressWindow.UpdateProgress((int)_afterScanProgress, "Checked for infections ... INFECTED",Color.Red,false);
                        progressWindow.SetInfected();
                    }
                    else
                        progressWindow.UpdateProgress((int)_afterScanProgress, "Checked for infections ... CLEAN", Color.Green, false);
                }
            }
            time_total_after_scan = Helper.GetTickCount();
            // Spam checking runs only on received mail.
            if (_engine._mapiSetting.m_bSpamCheck && bRead)
            {
                if(bScanInitiatedByUser)
                    progressWindow.UpdateProgress((int)_beforeScanProgress + 90, "Scanning for spam content ...", Color.Black , true);

                if(bSpamCheckNeeded)
                {
                    Engine.MailInfo mailinfo = new Engine.MailInfo();
                    mailinfo.dwMsgID = 0;
                    mailinfo.m_subject = subject;
                    mailinfo.m_From = String.Format("<{0}> {1}", friendlyName, email);
                    mailinfo.m_To = to;
                    // Without transport headers the mail is not spam-checked, and spamLevel stays
                    // keNoSpam. A missing property raises a COMException.
                    string headers = null;
                    try
                    {
                        headers = mailItem.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x007D001F");
                    }
                    catch (COMException)
                    {
                    }
                    if(!String.IsNullOrEmpty(headers))
                    {
                        // The body goes in as the text argument for plain-text mail and as the
                        // HTML argument otherwise; the unused one is passed empty.
                        if(mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatPlain)
                            _engine.IsSpam(headers, mailItem.Body, "", mailinfo, out spamLevel);
                        else
                            _engine.IsSpam (headers, "", mailItem.HTMLBody, mailinfo, out spamLevel);
                    }
                    else
                    {
                        DebugLog("Ignored for SpamCheck. No Transport_Message_Headers Exists, we assume that Mail is Internal or just \"on-send\"");
                    }
                }
                if(bScanInitiatedByUser)
                {
                    if(spamLevel != Engine.ESpamLevel.keNoSpam)
                        progressWindow.UpdateProgress((int)_beforeScanProgress + 90, "Checked for spam ... spam content found",Color.Red, true);
                    else
                        progressWindow.UpdateProgress((int)_beforeScanProgress + 90, "Checked for spam ... CLEAN",Color.Green, true);
                }
            }
            // Despite its name, this stamp marks the end of the spam stage; the log below uses it
            // that way.
            time_total_before_spam = Helper.GetTickCount();

            if (bScanInitiatedByUser)
                progressWindow.UpdateProgress((int)ScanProgressSteps.DONE);

            // With the Mark action both spam levels get a subject prefix, but the change is saved
            // only by the Save further down.
            if (spamLevel != Engine.ESpamLevel.keNoSpam && _engine._mapiSetting.m_dwSpamAction == Engine.ESpamAction.keActionMark)
            {
                SetSpamSubject(mailItem, spamLevel);
            }

                if (bStoreIsWritable)
                {
                    if (_engine._mapiSetting.m_bScanEmail)
                    {
                        // A disclaimer is added when forced or not marked earlier, when a position
                        // is enabled, and only for received mail or infected mail.
                        if ((bForceScan || bScannedForInfectionsEarlier==false) && disclaimerPosition != CMDisclaimerPosition.DISABLED && (bRead || bInfected))
                        {
                            SetDisclaimer(mailItem, bInfected, disclaimerPosition);
                        }
                        // Received mail is always marked as scanned; sent mail is marked only when
                        // clean.
                        if (bRead || !bInfected)
                        {
                            SetMailScanned(mailItem);
                            bVirusSaveEmail = true;
                        }
                    }
                    // The spam marker is written for any received mail while spam checking is on,
                    // even when this call skipped the spam check.
                    if (_engine._mapiSetting.m_bSpamCheck && bRead)
                    {
                        SetSpamVer(mailItem);
                        bVirusSaveEmail = true;
                    }
                }
                else
                {
                    DebugLog("message is not writeable");
                }

                // bVirusSaveEmail only becomes true inside the writable branch above, so in
                // practice a Save needs a writable store and received mail.
                if (bStoreIsWritable || bInfected)
                {
                    if (bVirusSaveEmail == true && bRead)
                    {
                        mailItem.Save();
                    }
                }
            
            // Infected mail is not added to the session list, so later calls find it through the
            // stored property instead.
            if ((_engine._mapiSetting.m_bScanEmail && bInfected == false && bVirusSaveEmail == true) && bRead)
            {
                _scannedMails.Add(mailItem.EntryID);
            }
            if ((_engine._mapiSetting.m_bSpamCheck && bVirusSaveEmail == true) && bRead)
            {
                _spamCheckedMails.Add(mailItem.EntryID);
            }

            // Runs after the Save above, so a moved mail has already had its markers saved when
            // the store is writable.
            if (spamLevel != Engine.ESpamLevel.keNoSpam && _engine._mapiSetting.m_dwSpamAction == Engine.ESpamAction.keActionMove)
            {
                // With the Move action, only definite spam is moved. Possible spam just gets a
                // subject prefix, saved here where the store is writable.
                if(spamLevel == Engine.ESpamLevel.keIsSpam)
                {
                    // A failed move is logged and the mail stays where it is.
                    if (!MoveToJunk(mailItem))
                        _engine.Log("Could not move email to junk folder", mguardxlib.CMLogType.keRuntime_Ext_If | mguardxlib.CMLogType.keRuntime_Crit);
                }
                else if(spamLevel == Engine.ESpamLevel.kePossibleSpam)
                {
                    SetSpamSubject(mailItem, spamLevel);
                    if (bStoreIsWritable)
                        mailItem.Save();
                }
            }
            // Restores the previous cursor only if SetCursor returned one.
            if (dwCursor != IntPtr.Zero)
                SetCursor(dwCursor);

            time_total_after_spam = Helper.GetTickCount();
            _engine.Log("Email scan time"
                        + "(total="   + (time_total_after_spam-time_total_before) + "ms"
                        + " scan="    + (time_total_after_scan-time_total_before_scan) + "ms"
                        + " spam="    + (time_total_before_spam-time_total_after_scan) + "ms"
                        + " preScan=" + (time_total_before_scan-time_total_before) + "ms"
                        + " postScan=" + (time_total_after_spam-time_total_before_spam) + "ms)"
                        + " AttachmentCount=" + mailItem.Attachments.Count.ToString()
                        + ""
                        , mguardxlib.CMLogType.keInfo_Email | mguardxlib.CMLogType.keRuntime_Virus);

            if (bScanInitiatedByUser)
            {
                // Results with a finding stay on screen for 2000 ms before the window may close.
                if (bInfected || spamLevel != Engine.ESpamLevel.keNoSpam)
                    Thread.Sleep(2000);

                // Keeps the window up at least 250 ms from the start of ScanMail; after 100 ms the
                // call sleeps another 150 ms.
                int nTimeToBusy = Helper.GetTickCount() - time_total_before;
                if (nTimeToBusy < 250)
                    Thread.Sleep(250 - nTimeToBusy);

                // Unless the engine's bCloseWindow is set, the window is not hidden here.
                if (_engine.bCloseWindow)
                    progressWindow.Hide();
            }
            return bInfected;
        }

        /// <summary>
        /// Checks every attachment, without stopping at the first infection, and returns true if
        /// any is infected. Attachments stored by value go to the engine; embedded messages are
        /// scanned recursively; any other attach method is passed over.
        /// </summary>
        private static bool ScanForInfections(Outlook.MailItem mailItem, ref ScanProgress progressWindow)
        {
            if (progressWindow != null)
                progressWindow.UpdateProgress((int)_beforeScanProgress, "Scanning for Threats ...",Color.Black, false);

            bool bInfected = false;
            foreach (Outlook.Attachment attachment in mailItem.Attachments)
            {
                if (progressWindow != null)
                    progressWindow.UpdateProgress((int)_beforeScanProgress + attachment.Index * ((int)_afterScanProgress - (int)_beforeScanProgress) / mailItem.Attachments.Count, "Scanning attachment: " + attachment.FileName,Color.Black, false);

                switch ((long)attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x37050003"))
                {
                    case 1: //ATTACH_BY_VALUE:
                        // The engine gets the file name, sender, subject and the attachment's
                        // binary property value; a hit is logged and scanning goes on.
                        if (_engine.IsInfected(attachment.FileName, mailItem.SenderEmailAddress, mailItem.Subject, attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x37010102")))
                        {
                            _engine.Log("Infection found in attachment (name: " + attachment.DisplayName + ")", mguardxlib.CMLogType.keRuntime_Ext_If | mguardxlib.CMLogType.keRuntime_Crit);
                            bInfected = true;
                        }
                        break;

                    case 5: //ATTACH_EMBEDDED_MSG:
                        // An embedded message is saved to a temporary .msg file and reopened as a
                        // MailItem. The file is deleted once the item has been created from it, or
                        // has failed to open.
                        string name = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".msg");
                        attachment.SaveAsFile(name);
                        Outlook.MailItem item;
                        try
                        {
                            item = Globals.ThisAddIn.OutlookApp.CreateItemFromTemplate(name, Missing.Value);
                        }
                        finally
                        {
                            // The file is deleted whether or not CreateItemFromTemplate succeeds;
                            // an exception from it still leaves this method.
                            File.Delete(name);
                        }
                        // Nested messages are scanned to any depth, and their progress updates use
                        // the nested message's own attachment count.
                        if (ScanForInfections(item,  ref progressWindow))
                            bInfected = true;
                        break;

                }
            }
            return bInfected;
        }

        /// <summary>
        /// Returns at once; the mail is scanned later on the worker, and a mail already pending is
        /// not queued again.
        /// </summary>
        public static void ScanMailInBackground(Outlook.MailItem mailItem)
        {
            _mailScanQueue.Add(mailItem);
        }

        /// <summary>
        /// Stores the larger of the engine build number and 10001 with DISCLAIMERFLAG set; a build
        /// of 500 gives 10001 with the flag, which is still above VDB_MIN_VERSION after the flag is
        /// cleared, so IsAlreadyScanned treats the mail as scanned.
        /// </summary>
        private static void SetMailScanned(Outlook.MailItem mailItem)
        {
            uint tempVer = Math.Max((uint)_engine._mapiSetting.m_dwBuildNr, 10001);
            tempVer = tempVer | DISCLAIMERFLAG;
            mailItem.UserProperties.Add(PROP_DISCLAIMER, Outlook.OlUserPropertyType.olInteger, false, Missing.Value);
            mailItem.UserProperties[PROP_DISCLAIMER].Value = tempVer;
        }

        /// <summary>
        /// Checks the session list first, then the stored property, so a mail marked in an earlier
        /// session is also skipped.
        /// </summary>
        private static bool IsAlreadyScanned(Outlook.MailItem mailItem)
        {
            if (_scannedMails.Contains(mailItem.EntryID))
            {
                DebugLog("already scanned for infections");
                return true;
            }

            uint vdbBuildNr = GetVdbBuildNr(mailItem);
            vdbBuildNr &= ~DISCLAIMERFLAG;
            // Strictly greater: a stored 10000 does not count as scanned.
            if (vdbBuildNr > VDB_MIN_VERSION)
            {
                DebugLog("disclaimer property exists for email");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same two-step test as IsAlreadyScanned, applied to the spam marker property.
        /// </summary>
        private static bool IsAlreadySpamChecked(Outlook.MailItem mailItem)
        {
            if (_spamCheckedMails.Contains(mailItem.EntryID))
            {
                DebugLog("already scanned for spam.");
                return true;
            }

            uint spamVer = GetSpamVer(mailItem);
            spamVer &= ~DISCLAIMERFLAG;
            if (spamVer > VDB_MIN_VERSION)
            {
                DebugLog("spam version property exists for email");
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns 0 when the mail has no PROP_DISCLAIMER property, which reads as never scanned.
        /// </summary>
        private static uint GetVdbBuildNr(Outlook.MailItem mailItem)
        {
            uint dwVdbBuildNr = 0;
            Outlook.UserProperty prop;

            prop = mailItem.UserProperties.Find(PROP_DISCLAIMER, Missing.Value);
            if (prop != null)
                dwVdbBuildNr = (uint)mailItem.UserProperties[PROP_DISCLAIMER].Value;

            return dwVdbBuildNr;
        }

        /// <summary>
        /// Returns 0 when the spam marker is missing, which reads as never spam-checked.
        /// </summary>
        private static uint GetSpamVer(Outlook.MailItem mailItem)
        {
            uint spamVer = 0;
            Outlook.UserProperty prop = mailItem.UserProperties.Find(PROP_SPAM_VERSION, Missing.Value);
            if (prop != null)
                spamVer = (uint)mailItem.UserProperties[PROP_SPAM_VERSION].Value;

            return spamVer;
        }

        private static void SetSpamVer(Outlook.MailItem mailItem)
        {
            // Math.Max here always yields 10001, so the stored value is 10001 with DISCLAIMERFLAG
            // set, just above the threshold used by IsAlreadySpamChecked.
            uint tempVer = Math.Max(0u, SPAM_MIN_VERSION + 1);
            tempVer = tempVer | DISCLAIMERFLAG;
            mailItem.UserProperties.Add(PROP_SPAM_VERSION, Outlook.OlUserPropertyType.olNumber, false, Missing.Value);
            mailItem.UserProperties[PROP_SPAM_VERSION].Value = tempVer;
        }

        private static bool IsSigned(Outlook.MailItem mailItem)
        {
            // Unsigned mail usually lacks the security flags, and a missing property raises a
            // COMException.
            int TempVal = 0;
            try
            {
                TempVal = (int)mailItem.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x6E010003");
            }
            catch (COMException)
            {
            }
            // Any non-zero flag value counts as signed, not only a specific bit.
            if (TempVal != 0)
                return true;
            return false;
        }

        /// <summary>
        /// True only when the foreground window belongs to this process; returns false when there
        /// is no foreground window.
        /// </summary>
        private static bool IsForegroundWindow()
        {
            IntPtr hWnd = GetForegroundWindow();
            if (hWnd == IntPtr.Zero)
            {
                return false;
            }

            int dwCurPid = Process.GetCurrentProcess().Id;

            int dwPid;
            GetWindowThreadProcessId(hWnd, out dwPid);
            return (dwPid == dwCurPid);
        }

        /// <summary>
        /// Does not save the mail, and always returns true; with keNoSpam, or when any known prefix
        /// is already present, the subject is left as it is.
        /// </summary>
        private static bool SetSpamSubject(Outlook.MailItem mailItem, Engine.ESpamLevel spamLevel)
        {
            if (IsSubjectAlreadyMarkedAsSpam(mailItem.Subject))
                return true;

            if (spamLevel == Engine.ESpamLevel.keIsSpam)
            {
                DebugLog("Mail is SPAM");
                mailItem.Subject = SPAM_SUBJECT + mailItem.Subject;
            }
            else if (spamLevel == Engine.ESpamLevel.kePossibleSpam)
            {
                DebugLog("Mail is POSSIBLE SPAM");
                mailItem.Subject = POSSIBLE_SPAM_SUBJECT + mailItem.Subject;
            }
            return true;
        }

        private static bool IsSubjectAlreadyMarkedAsSpam(String subject)
        {
            // Contains matches the markers anywhere in the subject, not only at its start, and the
            // gateway variants are matched too.
            if (subject.Length > 0 &&
                (subject.Contains(POSSIBLE_SPAM_SUBJECT_GATEWAY) ||
                subject.Contains(SPAM_SUBJECT_GATEWAY) ||
                subject.Contains(POSSIBLE_SPAM_SUBJECT) ||
                subject.Contains(SPAM_SUBJECT)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the text from the engine's clean or infected string, with %s replaced by the
        /// product name; clean mail also gets the homepage on a new line, and all text is prefixed
        /// with "(new) ". HTML bodies get a font tag in red or black; every other format is changed
        /// through Body.
        /// </summary>
        private static void SetDisclaimer(Outlook.MailItem mailItem, bool bVirusFound, CMDisclaimerPosition disclaimerPos)
        {
            string disclaimerText;
            string sColor = BLACK_HEX;
            if (bVirusFound)
            {
                disclaimerText = _engine.GetString(guardxcslib.vuText.WINTEXT_SCAN_RESULT_INFECTED).Replace("%s", _engine.GetProductName());
                sColor = RED_HEX;
            }
            else
            {
                disclaimerText = _engine.GetString(guardxcslib.vuText.WINTEXT_SCAN_RESULT_CLEAN).Replace("%s", _engine.GetProductName());
                disclaimerText += "\n" + _engine.GetHomepage();
            }
            disclaimerText = "(new) " + disclaimerText;

            Outlook.OlBodyFormat bodyFormat = mailItem.BodyFormat;

            if (disclaimerPos == CMDisclaimerPosition.BOTTOM)
            {
                if (bodyFormat == Outlook.OlBodyFormat.olFormatHTML)
                {
                    // Only the bottom HTML case turns newlines into line breaks before appending.
                    disclaimerText = disclaimerText.Replace("\n", "<br>");
                    mailItem.HTMLBody = mailItem.HTMLBody + "-- <br/>" + "<font color=" + sColor +" size=2 face=\"arial\">" + disclaimerText + "</font>";
                }
                else
                    mailItem.Body = mailItem.Body + "\n" + "--" + "\n" + disclaimerText;
            }
            else
            {
                if (bodyFormat == Outlook.OlBodyFormat.olFormatHTML)
                    mailItem.HTMLBody = "<font color=" + sColor + " size=2 face=\"arial\">" + disclaimerText + "</font>" + "<br/><br/>" + mailItem.HTMLBody;
                else
                    mailItem.Body = disclaimerText + "\n" + "\n" + mailItem.Body;
            }
        }

        /// <summary>
        /// Reports failure as false instead of throwing, so ScanMail can log it and go on.
        /// </summary>
        private static bool MoveToJunk(Outlook.MailItem mailItem)
        {
            try
            {
                // Any exception from Move is caught and reported as false, including an unset
                // JunkFolder.
                mailItem.Move(Scanner.JunkFolder);
            }
            catch (Exception e)
            {
                DebugLog("Move failed. error: " + e.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Every debug message goes through the engine log with the same fixed set of log types.
        /// </summary>
        private static void DebugLog(string message)
        {
            _engine.Log(message, mguardxlib.CMLogType.keInfo_Email | mguardxlib.CMLogType.keRuntime_Uninterrupt | mguardxlib.CMLogType.keAction_Info);
        }
    }
}
