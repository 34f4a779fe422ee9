using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Threading;
using MelveTro;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Tests
{
    /// <summary>
    /// The add-in, started once for the test run as the host example starts it, on the mail client
    /// stand-in, with the scanning service stand-in running in-process. The tests' own call sets the
    /// service's licence state, so they begin behind the licence gate.
    /// </summary>
    static class AddIn
    {
        public static readonly ScanService.ScanService Service = new ScanService.ScanService();
        public static readonly Outlook.Application Application = new Outlook.Application();
        static readonly Dictionary<string, string> DefaultSettings = new Dictionary<string, string>(Service.Settings);

        static AddIn()
        {
            Service.ScanningAllowed = true;
            Service.Start();
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(Outlook.Application), Application);
            ThisAddIn addIn = new ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), services);
            addIn.Initialize();
            addIn.OnStartup();
        }

        /// <summary>
        /// Sets the service's settings file values with the given changes, as name, value pairs, and
        /// the licence; the add-in reads them on every scan. No progress window unless asked for.
        /// </summary>
        public static void Configure(params string[] changes)
        {
            foreach (KeyValuePair<string, string> setting in DefaultSettings)
                Service.Settings[setting.Key] = setting.Value;
            Service.Settings["ShowScanWindow"] = "0";
            for (int i = 0; i < changes.Length; i += 2)
                Service.Settings[changes[i]] = changes[i + 1];
            Service.ScanningAllowed = true;
        }

        public static Outlook.MAPIFolder Folder(Outlook.OlDefaultFolders folder)
        {
            return Application.Session.GetDefaultFolder(folder);
        }

        /// <summary>
        /// A new mail in the Inbox from a file under mails/; each call gives a mail of its own.
        /// </summary>
        public static Outlook.MailItem Receive(string fileName)
        {
            return Folder(Outlook.OlDefaultFolders.olFolderInbox).AddFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mails", fileName));
        }

        /// <summary>
        /// The mail as its folder keeps it.
        /// </summary>
        public static Outlook.MailItem Saved(Outlook.MailItem mail)
        {
            return Application.Session.GetItemFromID(mail.EntryID, null);
        }

        public static object Property(Outlook.MailItem mail, string name)
        {
            Outlook.UserProperty property = mail.UserProperties.Find(name, null);
            return property == null ? null : property.Value;
        }

        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            return condition();
        }

        /// <summary>
        /// The texts of the English language file with the product name and homepage of the
        /// service's settings file.
        /// </summary>
        public const string CleanDisclaimer = "(new) This e-mail was scanned by Security. No threats were found.\nhttps://security.example";
        public const string InfectedDisclaimer = "(new) WARNING: Security found a threat in an attachment of this e-mail. Do not open the attachment.";
    }
}
