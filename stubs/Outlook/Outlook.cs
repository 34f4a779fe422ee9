// Stand-in for the mail client's interop assembly, Microsoft.Office.Interop.Outlook. It holds only the
// types and members that the add-in and the host example call, and works over messages read from
// .eml files with MimeKit, kept in memory: a folder holds the saved state of its mails, and a MailItem
// is a working copy of one until Save or Move writes it back. Members that the real assembly does not
// have are marked "Stand-in:"; the host example uses them to do the mail client's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MimeKit;
using MimeKit.Cryptography;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlBodyFormat { olFormatPlain, olFormatHTML }
    public enum OlUserPropertyType { olNumber, olInteger }
    public enum OlDefaultFolders { olFolderInbox, olFolderJunk, olFolderSentMail }
    public enum OlItemType { olMailItem }

    public delegate void ApplicationEvents_11_NewMailExEventHandler(string EntryIDCollection);
    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    public class Application
    {
        public Application()
        {
            Session = new NameSpace(this);
            Inspectors = new Inspectors();
        }

        public NameSpace Session { get; }
        public Inspectors Inspectors { get; }

        public event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

        public dynamic CreateItem(OlItemType ItemType)
        {
            // The item type is ignored here and the result is always a mail in no folder, whereas
            // Outlook creates an item of the requested type.
            return new MailItem(this, new MailData(), null);
        }

        /// <summary>
        /// Reads a saved message back as a mail that is in no folder.
        /// </summary>
        public dynamic CreateItemFromTemplate(string TemplatePath, object InFolder)
        {
            // InFolder is ignored here, so the mail stays in no folder; Outlook creates it in that
            // folder.
            return new MailItem(this, MailData.FromMessage(MimeMessage.Load(TemplatePath), false), null);
        }

        /// <summary>
        /// Stand-in: tells the add-in that the mails with these comma-separated EntryIDs arrived.
        /// </summary>
        public void DeliverNewMail(string EntryIDCollection)
        {
            NewMailEx?.Invoke(EntryIDCollection);
        }

        internal bool RaiseItemSend(MailItem item)
        {
            bool cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return !cancel;
        }
    }

    public class NameSpace
    {
        readonly Application m_application;
        readonly Dictionary<OlDefaultFolders, MAPIFolder> m_folders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        internal NameSpace(Application application)
        {
            m_application = application;
            DefaultStore = new Store();
            m_folders[OlDefaultFolders.olFolderInbox] = new MAPIFolder(application, "Inbox", DefaultStore);
            m_folders[OlDefaultFolders.olFolderJunk] = new MAPIFolder(application, "Junk E-mail", DefaultStore);
            m_folders[OlDefaultFolders.olFolderSentMail] = new MAPIFolder(application, "Sent Items", DefaultStore);
        }

        public Store DefaultStore { get; }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return m_folders[FolderType];
        }

        /// <summary>
        /// A fresh working copy of the saved mail, or null when no folder holds it.
        /// </summary>
        public dynamic GetItemFromID(string EntryIDItem, object EntryIDStore)
        {
            foreach (MAPIFolder folder in m_folders.Values)
            {
                MailData data;
                if (folder.Mails.TryGetValue(EntryIDItem, out data))
                    return new MailItem(m_application, data.Copy(), folder);
            }
            return null;
        }
    }

    public class Store
    {
        /// <summary>
        /// Stand-in: settable, so that a read-only store can be tried.
        /// </summary>
        public bool IsReadOnly { get; set; }
    }

    public class MAPIFolder
    {
        readonly Application m_application;
        internal readonly Dictionary<string, MailData> Mails = new Dictionary<string, MailData>();

        internal MAPIFolder(Application application, string name, Store store)
        {
            m_application = application;
            Name = name;
            Store = store;
        }

        public string Name { get; }
        public Store Store { get; }

        /// <summary>
        /// Working copies of the mails in the folder, in the order they came.
        /// </summary>
        public IEnumerable Items
        {
            get { return Mails.Values.Select(data => new MailItem(m_application, data.Copy(), this)).ToList(); }
        }

        /// <summary>
        /// Stand-in: puts the message of an .eml file into the folder as a received mail.
        /// </summary>
        public MailItem AddFromFile(string path)
        {
            MailData data = MailData.FromMessage(MimeMessage.Load(path), true);
            Mails[data.EntryID] = data;
            return new MailItem(m_application, data.Copy(), this);
        }
    }

    public class Inspectors
    {
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        internal void Open(MailItem item)
        {
            NewInspector?.Invoke(new Inspector(item));
        }
    }

    public class Inspector
    {
        internal Inspector(object item)
        {
            CurrentItem = item;
        }

        public object CurrentItem { get; }
    }

    /// <summary>
    /// What a folder keeps of a mail, and what a MailItem works on.
    /// </summary>
    internal class MailData
    {
        static int s_nextId;

        /// <summary>
        /// Every mail gets an EntryID when it is created, numbered 1, 2, 3 as 16 hex digits; in
        /// Outlook a new item has an empty EntryID until it is first saved.
        /// </summary>
        internal string EntryID = (++s_nextId).ToString("X16");
        internal string Subject = "";
        internal string Body = "";
        internal string HTMLBody;
        internal string SenderName = "";
        internal string SenderEmailAddress = "";
        internal string TransportHeaders;
        internal bool Signed;
        internal List<string> Recipients = new List<string>();
        internal List<AttachmentData> Attachments = new List<AttachmentData>();
        internal List<UserProperty> UserProperties = new List<UserProperty>();

        internal static MailData FromMessage(MimeMessage message, bool received)
        {
            MailData data = new MailData();
            data.Subject = message.Subject ?? "";
            data.HTMLBody = message.HtmlBody;
            data.Body = message.TextBody ?? "";
            MailboxAddress sender = message.From.Mailboxes.FirstOrDefault();
            if (sender != null)
            {
                data.SenderName = string.IsNullOrEmpty(sender.Name) ? sender.Address : sender.Name;
                data.SenderEmailAddress = sender.Address;
            }
            data.Recipients.AddRange(message.To.Mailboxes.Select(mailbox => mailbox.Address));
            if (received)
                data.TransportHeaders = message.Headers.ToString();
            data.Signed = message.Body is MultipartSigned;
            foreach (MimeEntity entity in message.Attachments)
            {
                MessagePart embedded = entity as MessagePart;
                if (embedded != null)
                {
                    string name = embedded.ContentDisposition?.FileName ?? (embedded.Message.Subject ?? "message") + ".msg";
                    data.Attachments.Add(new AttachmentData { FileName = name, Embedded = embedded.Message });
                }
                else
                {
                    MimePart part = (MimePart)entity;
                    MemoryStream content = new MemoryStream();
                    part.Content.DecodeTo(content);
                    data.Attachments.Add(new AttachmentData { FileName = part.FileName ?? "attachment", Data = content.ToArray() });
                }
            }
            return data;
        }

        internal MailData Copy()
        {
            MailData copy = (MailData)MemberwiseClone();
            copy.Recipients = new List<string>(Recipients);
            copy.Attachments = new List<AttachmentData>(Attachments);
            copy.UserProperties = UserProperties.Select(property => new UserProperty(property.Name) { Value = property.Value }).ToList();
            return copy;
        }
    }

    internal class AttachmentData
    {
        internal string FileName;
        internal byte[] Data;
        internal MimeMessage Embedded;
    }

    public class MailItem
    {
        const int STORE_READONLY = 0x2;
        const int STORE_MODIFY_OK = 0x8;
        const int SECFLAG_SIGNED = 0x2;

        readonly Application m_application;
        readonly MailData m_data;
        MAPIFolder m_folder;

        internal MailItem(Application application, MailData data, MAPIFolder folder)
        {
            m_application = application;
            m_data = data;
            m_folder = folder;
            PropertyAccessor = new PropertyAccessor(GetProperty);
        }

        public string EntryID { get { return m_data.EntryID; } }
        public string Subject { get { return m_data.Subject; } set { m_data.Subject = value; } }
        public string Body { get { return m_data.Body; } set { m_data.Body = value; } }
        public string HTMLBody { get { return m_data.HTMLBody; } set { m_data.HTMLBody = value; } }
        /// <summary>
        /// Read-only here and derived from whether HTMLBody is set; in Outlook BodyFormat can be
        /// set and also has a rich-text format.
        /// </summary>
        public OlBodyFormat BodyFormat { get { return m_data.HTMLBody != null ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain; } }
        public string SenderName { get { return m_data.SenderName; } }
        public string SenderEmailAddress { get { return m_data.SenderEmailAddress; } }
        public Recipients Recipients { get { return new Recipients(m_data.Recipients); } }
        public Attachments Attachments { get { return new Attachments(m_data.Attachments); } }
        public UserProperties UserProperties { get { return new UserProperties(m_data.UserProperties); } }
        public PropertyAccessor PropertyAccessor { get; }

        /// <summary>
        /// Stand-in: the folder the mail is in, null for a mail in no folder.
        /// </summary>
        public MAPIFolder Parent { get { return m_folder; } }

        public void Save()
        {
            // A mail in no folder is not saved here, while Outlook saves a new mail to the Drafts
            // folder.
            if (m_folder == null)
                return;
            if (m_folder.Store.IsReadOnly)
                throw new InvalidOperationException("The store is read-only.");
            m_folder.Mails[m_data.EntryID] = m_data.Copy();
        }

        public object Move(MAPIFolder DestFldr)
        {
            if (DestFldr == null)
                throw new ArgumentNullException("DestFldr");
            if (m_folder != null)
                m_folder.Mails.Remove(m_data.EntryID);
            m_folder = DestFldr;
            m_folder.Mails[m_data.EntryID] = m_data.Copy();
            return this;
        }

        /// <summary>
        /// Opens the mail in an inspector.
        /// </summary>
        public void Display()
        {
            m_application.Inspectors.Open(this);
        }

        /// <summary>
        /// Sends the mail unless an ItemSend handler cancels it; a sent mail goes to Sent Items.
        /// </summary>
        public void Send()
        {
            // A sent mail goes straight to Sent Items here, without the Outbox or any transport.
            if (m_application.RaiseItemSend(this))
                Move(m_application.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail));
        }

        object GetProperty(string SchemaName)
        {
            switch (SchemaName)
            {
                case "http://schemas.microsoft.com/mapi/proptag/0x340D0003": // PR_STORE_SUPPORT_MASK
                    // Only one of two fixed bits comes back here; Outlook's mask for a store
                    // combines many support flags.
                    return m_folder != null && m_folder.Store.IsReadOnly ? STORE_READONLY : STORE_MODIFY_OK;
                case "http://schemas.microsoft.com/mapi/proptag/0x007D001F": // PR_TRANSPORT_MESSAGE_HEADERS
                    return m_data.TransportHeaders;
                case "http://schemas.microsoft.com/mapi/proptag/0x6E010003": // PR_SECURITY_FLAGS
                    return m_data.Signed ? (object)SECFLAG_SIGNED : null;
                default:
                    return null;
            }
        }
    }

    public class PropertyAccessor
    {
        readonly Func<string, object> m_getProperty;

        internal PropertyAccessor(Func<string, object> getProperty)
        {
            m_getProperty = getProperty;
        }

        /// <summary>
        /// The property under its schema name. A property that the item does not have, or that this
        /// stand-in does not know, raises a COMException (MAPI_E_NOT_FOUND).
        /// </summary>
        public dynamic GetProperty(string SchemaName)
        {
            object value = m_getProperty(SchemaName);
            if (value == null)
                throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.", unchecked((int)0x8004010F));
            return value;
        }
    }

    public class Recipients
    {
        readonly List<string> m_addresses;

        internal Recipients(List<string> addresses)
        {
            m_addresses = addresses;
        }

        public int Count { get { return m_addresses.Count; } }

        /// <summary>
        /// The first recipient has the index 1.
        /// </summary>
        public Recipient this[int Index] { get { return new Recipient(m_addresses[Index - 1]); } }

        public Recipient Add(string Name)
        {
            m_addresses.Add(Name);
            return new Recipient(Name);
        }
    }

    public class Recipient
    {
        internal Recipient(string address)
        {
            Address = address;
        }

        public string Address { get; }
    }

    public class Attachments : IEnumerable
    {
        readonly List<AttachmentData> m_attachments;

        internal Attachments(List<AttachmentData> attachments)
        {
            m_attachments = attachments;
        }

        public int Count { get { return m_attachments.Count; } }

        /// <summary>
        /// Attaches a copy of the file, by value.
        /// </summary>
        public Attachment Add(string Source)
        {
            m_attachments.Add(new AttachmentData { FileName = Path.GetFileName(Source), Data = File.ReadAllBytes(Source) });
            return new Attachment(m_attachments[m_attachments.Count - 1], m_attachments.Count);
        }

        public IEnumerator GetEnumerator()
        {
            return m_attachments.Select((data, i) => new Attachment(data, i + 1)).ToList().GetEnumerator();
        }
    }

    public class Attachment
    {
        const int ATTACH_BY_VALUE = 1;
        const int ATTACH_EMBEDDED_MSG = 5;

        readonly AttachmentData m_data;

        internal Attachment(AttachmentData data, int index)
        {
            m_data = data;
            Index = index;
            PropertyAccessor = new PropertyAccessor(GetProperty);
        }

        public int Index { get; }
        public string FileName { get { return m_data.FileName; } }
        public string DisplayName { get { return m_data.FileName; } }
        public PropertyAccessor PropertyAccessor { get; }

        /// <summary>
        /// Writes the attachment; an embedded message is written as a whole message.
        /// </summary>
        public void SaveAsFile(string Path)
        {
            // An embedded message is written here in MIME form, whereas Outlook writes it as a
            // .msg file.
            if (m_data.Embedded != null)
                m_data.Embedded.WriteTo(Path);
            else
                File.WriteAllBytes(Path, m_data.Data);
        }

        object GetProperty(string SchemaName)
        {
            switch (SchemaName)
            {
                case "http://schemas.microsoft.com/mapi/proptag/0x37050003": // PR_ATTACH_METHOD
                    return m_data.Embedded != null ? ATTACH_EMBEDDED_MSG : ATTACH_BY_VALUE;
                case "http://schemas.microsoft.com/mapi/proptag/0x37010102": // PR_ATTACH_DATA_BIN
                    return m_data.Data;
                default:
                    return null;
            }
        }
    }

    public class UserProperties : IEnumerable
    {
        readonly List<UserProperty> m_properties;

        internal UserProperties(List<UserProperty> properties)
        {
            m_properties = properties;
        }

        /// <summary>
        /// Adds the property, or returns it when the mail has it already.
        /// </summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            UserProperty property = Find(Name, null);
            if (property == null)
            {
                property = new UserProperty(Name);
                m_properties.Add(property);
            }
            return property;
        }

        public UserProperty Find(string Name, object Custom)
        {
            return m_properties.FirstOrDefault(property => property.Name == Name);
        }

        public UserProperty this[string Name] { get { return Find(Name, null); } }

        public IEnumerator GetEnumerator()
        {
            return m_properties.GetEnumerator();
        }
    }

    public class UserProperty
    {
        internal UserProperty(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public dynamic Value { get; set; }
    }
}
