using System;
using System.Reflection;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace MelveTro
{
    /// <summary>
    /// The start of the add-in: it hands opened, new and sent mails to the Scanner.
    /// </summary>
    public partial class ThisAddIn
    {
        private Outlook.Inspectors inspectors;

        internal Outlook.Application OutlookApp
        {
            get
            {
                return Application;
            }
        }

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            Scanner.JunkFolder = Application.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderJunk);

            Application.NewMailEx += new Outlook.ApplicationEvents_11_NewMailExEventHandler(Application_NewMailEx);
            Application.ItemSend += new Outlook.ApplicationEvents_11_ItemSendEventHandler(Application_ItemSend);
            // The collection is kept in a field, so its event stays connected.
            inspectors = Application.Inspectors;
            inspectors.NewInspector += new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Application.NewMailEx -= new Outlook.ApplicationEvents_11_NewMailExEventHandler(Application_NewMailEx);
            Application.ItemSend -= new Outlook.ApplicationEvents_11_ItemSendEventHandler(Application_ItemSend);
            inspectors.NewInspector -= new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
        }

        /// <summary>
        /// Returns null when the EntryID names no mail item.
        /// </summary>
        internal Outlook.MailItem GetMailItem(string entryId)
        {
            return Application.Session.GetItemFromID(entryId, Missing.Value) as Outlook.MailItem;
        }

        /// <summary>
        /// New mail is scanned in the background; EntryIDCollection holds the new items' EntryIDs,
        /// separated by commas.
        /// </summary>
        private void Application_NewMailEx(string EntryIDCollection)
        {
            foreach (string entryId in EntryIDCollection.Split(','))
            {
                Outlook.MailItem mailItem = GetMailItem(entryId);
                if (mailItem != null)
                    Scanner.ScanMailInBackground(mailItem);
            }
        }

        /// <summary>
        /// A mail being sent is scanned; the send goes on, infected or not.
        /// </summary>
        private void Application_ItemSend(object Item, ref bool Cancel)
        {
            Outlook.MailItem mailItem = Item as Outlook.MailItem;
            if (mailItem != null)
                Scanner.ScanMail(mailItem, false, false, false);
        }

        private void Inspectors_NewInspector(Outlook.Inspector Inspector)
        {
            Outlook.MailItem mailItem = Inspector.CurrentItem as Outlook.MailItem;
            if (mailItem != null)
                Scanner.ScanMail(mailItem, true, false, false);
        }
    }
}
