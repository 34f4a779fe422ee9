// Host example: does the mail client's part for the add-in and no more. It loads a folder of .eml
// files as the Inbox, creates the add-in the way the add-in runtime does and starts it, brings its
// window to the front, opens the first mail, delivers the others as new mail, sends one mail of its
// own, waits for the add-in's background queue, shuts the add-in down and prints every mail.
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    static class Program
    {
        /// <summary>
        /// How long the add-in's background queue is given for the delivered mails.
        /// </summary>
        const int QueueWaitMilliseconds = 3000;

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: OutlookHost.exe <folder of .eml files>");
                return 2;
            }

            Outlook.Application application = new Outlook.Application();
            Outlook.MAPIFolder inbox = application.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
            Outlook.MailItem[] mails = Directory.GetFiles(args[0], "*.eml").OrderBy(file => file, StringComparer.Ordinal)
                                                .Select(file => inbox.AddFromFile(file)).ToArray();

            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(Outlook.Application), application);
            MelveTro.ThisAddIn addIn = new MelveTro.ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), services);
            addIn.Initialize();
            addIn.OnStartup();

            Form window = new Form { Text = "Mail client" };
            window.Show();
            SetForegroundWindow(window.Handle);

            if (mails.Length > 0)
            {
                Console.WriteLine("Opening \"" + mails[0].Subject + "\"");
                mails[0].Display();
            }
            if (mails.Length > 1)
            {
                Console.WriteLine("Delivering " + (mails.Length - 1) + " new mails");
                application.DeliverNewMail(string.Join(",", mails.Skip(1).Select(mail => mail.EntryID)));
            }

            Outlook.MailItem outgoing = application.CreateItem(Outlook.OlItemType.olMailItem);
            outgoing.Recipients.Add("alice@example.org");
            outgoing.Subject = "Re: Lunch on Friday";
            outgoing.Body = "Friday at noon suits me.";
            Console.WriteLine("Sending \"" + outgoing.Subject + "\"");
            outgoing.Send();

            Thread.Sleep(QueueWaitMilliseconds);
            addIn.OnShutdown();
            window.Close();

            foreach (Outlook.OlDefaultFolders folderType in new[] { Outlook.OlDefaultFolders.olFolderInbox, Outlook.OlDefaultFolders.olFolderJunk, Outlook.OlDefaultFolders.olFolderSentMail })
            {
                Outlook.MAPIFolder folder = application.Session.GetDefaultFolder(folderType);
                foreach (Outlook.MailItem mail in folder.Items)
                {
                    Console.WriteLine();
                    Console.WriteLine("Folder:  " + folder.Name);
                    Console.WriteLine("Subject: " + mail.Subject);
                    foreach (Outlook.UserProperty property in mail.UserProperties)
                        Console.WriteLine("Property " + property.Name + ": " + property.Value);
                    Console.WriteLine(mail.BodyFormat == Outlook.OlBodyFormat.olFormatHTML ? mail.HTMLBody : mail.Body);
                }
            }
            return 0;
        }
    }
}
