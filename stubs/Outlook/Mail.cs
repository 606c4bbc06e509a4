// Stand-in for Outlook itself: mail items, recipients, address entries, attachments and user properties
// (in memory; see Objects.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

// Redemption's stand-in writes Sent and SentOn, which Outlook's own objects only read.
[assembly: InternalsVisibleTo("Interop.Redemption")]

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>A mail item. Reply/ReplyAll/Forward/Save/Close/Delete raise the item's events first, as Outlook does.</summary>
    public class MailItemClass : MailItem
    {
        readonly ApplicationClass app;
        internal FolderClass folder;
        internal bool received;
        bool gone;
        string subject = "", body = "", html = "";
        OlBodyFormat format = OlBodyFormat.olFormatHTML;
        readonly byte[] searchKey = Guid.NewGuid().ToByteArray();
        internal InspectorClass inspector;

        public MailItemClass(ApplicationClass app, FolderClass folder)
        {
            this.app = app;
            this.folder = folder;
            Recipients = new RecipientsClass(app);
            Attachments = new AttachmentsClass(this);
            UserProperties = new UserPropertiesClass(this);
            Props = new MapiProps { Computed = ComputedProperty };
            // A new item takes the current user's name and address as its sender at once; in
            // Outlook an unsent new item's SenderName and SenderEmailAddress stay empty until it
            // is sent.
            var user = app.Session.CurrentUser;
            SenderName = user.Name;
            SenderEmailAddress = user.Address;
        }

        public MapiProps Props { get; }
        internal bool IsInFolder => folder != null && folder.items.List.Contains(this);
        /// <summary>True while the item is open in a window.</summary>
        public bool IsOpen => inspector != null;

        void Check()
        {
            if (gone)
                throw new COMException("The item has been moved or deleted.");
        }

        void Changed(string name)
        {
            Saved = false;
            PropertyChange?.Invoke(name);
        }

        object ComputedProperty(int id)
        {
            switch (id)
            {
                case 0x0037: return Subject;
                case 0x0E1D: return Subject;
                case 0x1000: return Body;
                case 0x1013: return HTMLBody;
                case 0x001A: return "IPM.Note";
                case 0x0C1A: return SenderName;
                case 0x0C1F: return SenderEmailAddress;
                case 0x0075: return received ? app.Session.CurrentUser.Address : null;
                case 0x0040: return received ? app.Session.CurrentUser.Name : null;
                case 0x0FFF: return EntryID;
                case 0x300B: return searchKey.Cast<object>().ToArray();
                case 0x007D: return Sent || received ? TransportHeaders() : null;
                default: return null;
            }
        }

        string TransportHeaders()
        {
            var sb = new StringBuilder();
            sb.Append("From: ").Append(SenderName).Append(" <").Append(SenderEmailAddress).Append(">\r\n");
            sb.Append("To: ").Append(string.Join(", ", Recipients.Cast<Recipient>().Where(r => r.Type == (int)OlMailRecipientType.olTo).Select(r => r.Address))).Append("\r\n");
            sb.Append("Subject: ").Append(Subject).Append("\r\n");
            sb.Append("Date: ").Append(SentOn.ToString("r")).Append("\r\n");
            sb.Append(Props.InternetHeaders());
            return sb.ToString();
        }

        public Application Application => app;
        public OlObjectClass Class => OlObjectClass.olMail;
        public NameSpace Session => app.Session;
        public object Parent => folder;
        public string EntryID { get; private set; }
        public string Subject { get => subject; set { Check(); subject = value ?? ""; Changed("Subject"); } }
        public string Body
        {
            get => body;
            set
            {
                Check();
                body = value ?? "";
                html = "<html><body><pre>" + WebUtility.HtmlEncode(body) + "</pre></body></html>";
                Changed("Body");
            }
        }
        public string HTMLBody
        {
            get => format == OlBodyFormat.olFormatHTML ? html : "";
            set
            {
                Check();
                html = value ?? "";
                format = OlBodyFormat.olFormatHTML;
                body = WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(html, "<[^>]*>", "")).Trim();
                Changed("HTMLBody");
            }
        }
        public OlBodyFormat BodyFormat { get => format; set { format = value; Changed("BodyFormat"); } }
        public string To { get => Names(OlMailRecipientType.olTo); set { SetNames(OlMailRecipientType.olTo, value); Changed("To"); } }
        public string CC { get => Names(OlMailRecipientType.olCC); set { SetNames(OlMailRecipientType.olCC, value); Changed("CC"); } }
        public string BCC { get => Names(OlMailRecipientType.olBCC); set { SetNames(OlMailRecipientType.olBCC, value); Changed("BCC"); } }
        public Recipients Recipients { get; }
        /// <summary>
        /// Each read gives a new, empty collection, so recipients added to it are lost; Outlook's
        /// ReplyRecipients stays with the item and keeps what is added.
        /// </summary>
        public Recipients ReplyRecipients => new RecipientsClass(app);
        public string SenderName { get; internal set; }
        public string SenderEmailAddress { get; internal set; }
        public string SenderEmailType => AddressEntryClass.IsExchange(SenderEmailAddress) ? "EX" : "SMTP";
        public AddressEntry Sender
        {
            get => new AddressEntryClass(SenderName, SenderEmailAddress);
            set { SenderName = value?.Name; SenderEmailAddress = value?.Address; }
        }
        public Account SendUsingAccount { get; set; }
        public DateTime SentOn { get; internal set; } = new DateTime(4501, 1, 1);
        public DateTime ReceivedTime { get; internal set; } = new DateTime(4501, 1, 1);
        public string ReceivedByName => received ? app.Session.CurrentUser.Name : "";
        public string ReceivedByEntryID => received ? app.Session.CurrentUser.EntryID : null;
        public string ConversationTopic { get; internal set; }
        public string ConversationIndex { get; internal set; } = (Ids.New() + Ids.New()).Substring(0, 44);
        public string Categories { get; set; }
        public bool UnRead { get; set; }
        public MAPIFolder SaveSentMessageFolder { get; set; }
        public bool ReadReceiptRequested { get; set; }
        public bool OriginatorDeliveryReportRequested { get; set; }
        public bool Saved { get; private set; }
        public bool Sent { get; internal set; }
        public Attachments Attachments { get; }
        public UserProperties UserProperties { get; }
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(Props);
        public Inspector GetInspector => inspector ?? new InspectorClass(app, this);
        public object MAPIOBJECT => this;

        string Names(OlMailRecipientType type) =>
            string.Join("; ", Recipients.Cast<Recipient>().Where(r => r.Type == (int)type).Select(r => r.Name));

        void SetNames(OlMailRecipientType type, string value)
        {
            Check();
            var recips = (RecipientsClass)Recipients;
            recips.RemoveAll(r => r.Type == (int)type);
            foreach (var part in (value ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0))
                recips.AddRecipient(RecipientClass.Parse(app, recips, part, type));
        }

        /// <summary>Files the item in a folder (removing it from its old one): ItemAdd there.</summary>
        internal void MoveInto(FolderClass target)
        {
            if (folder != null && folder != target)
                folder.items.RemoveItem(this);
            folder = target;
            if (EntryID == null)
                EntryID = "00000000" + Ids.New();
            target.items.AddItem(this);
        }

        public void Save()
        {
            Check();
            var cancel = false;
            Write?.Invoke(ref cancel);
            if (cancel)
                return;
            MoveInto(folder ?? (FolderClass)app.Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts));
            Saved = true;
        }

        public void Close(OlInspectorClose SaveMode)
        {
            Check();
            var cancel = false;
            Close_?.Invoke(ref cancel);
            if (cancel)
                return;
            // Only olSave saves here; olPromptForSave closes without saving and without a prompt,
            // where Outlook asks the user whether to save.
            if (SaveMode == OlInspectorClose.olSave)
                Save();
            var i = inspector;
            inspector = null;
            i?.Closed();
        }

        /// <summary>
        /// Modal is ignored and the call returns at once; Outlook with Modal set to true shows a
        /// modal window and returns only when it closes.
        /// </summary>
        public void Display(object Modal = null)
        {
            Check();
            if (inspector != null)
            {
                inspector.Activate();
                return;
            }
            inspector = ((InspectorsClass)app.Inspectors).Open(this);
            UnRead = false;
        }

        public void Delete()
        {
            Check();
            var cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            if (cancel)
                throw new COMException("The operation was cancelled.");
            var deleted = (FolderClass)app.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            if (folder == deleted || !IsInFolder)
            {
                folder?.items.RemoveItem(this);
                gone = true;
            }
            else
            {
                MoveInto(deleted);
            }
        }

        /// <summary>A copy of the item with the same content (new entry id), not yet in a folder.</summary>
        public MailItemClass Clone(FolderClass target)
        {
            var c = new MailItemClass(app, target)
            {
                subject = subject, body = body, html = html, format = format,
                SenderName = SenderName, SenderEmailAddress = SenderEmailAddress, Categories = Categories,
                ConversationTopic = ConversationTopic, ConversationIndex = ConversationIndex, Sent = Sent, SentOn = SentOn,
            };
            Array.Copy(searchKey, c.searchKey, searchKey.Length);
            foreach (RecipientClass r in Recipients)
                ((RecipientsClass)c.Recipients).AddRecipient(new RecipientClass(app, c.Recipients, r.Name, r.Address, (OlMailRecipientType)r.Type) { resolved = r.Resolved });
            foreach (AttachmentClass a in Attachments)
                ((AttachmentsClass)c.Attachments).AddCopy(a);
            foreach (UserPropertyClass p in UserProperties)
                c.UserProperties.Add(p.Name, p.Type).Value = p.Value;
            Props.CopyTo(c.Props);
            return c;
        }

        /// <summary>
        /// The same object comes back with its EntryID kept, even across stores; Outlook returns
        /// the moved item, whose EntryID can change when the target folder is in another store.
        /// </summary>
        public object Move(MAPIFolder DestFldr)
        {
            Check();
            MoveInto((FolderClass)DestFldr);
            return this;
        }

        MailItemClass Response(string prefix)
        {
            var r = new MailItemClass(app, (FolderClass)app.Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts));
            var topic = ConversationTopic ?? Subject;
            r.subject = prefix + topic;
            r.ConversationTopic = topic;
            r.ConversationIndex = ConversationIndex + Ids.New().Substring(0, 10);
            r.format = format;
            var header = "From: " + SenderName + " <" + SenderEmailAddress + ">\r\nSent: " + SentOn.ToString("f") + "\r\nTo: " + To + "\r\nSubject: " + Subject;
            r.body = "\r\n\r\n" + header + "\r\n\r\n" + body;
            r.html = "<html><body><p></p><hr><div>" + WebUtility.HtmlEncode(header).Replace("\r\n", "<br>") + "</div>" + html + "</body></html>";
            return r;
        }

        MailItem Respond(MailItemClass response, ItemEvents_10_ReplyEventHandler handlers)
        {
            var cancel = false;
            handlers?.Invoke(response, ref cancel);
            if (cancel)
                throw new COMException("The operation was cancelled.");
            return response;
        }

        public MailItem Reply()
        {
            Check();
            var r = Response("RE: ");
            ((RecipientsClass)r.Recipients).AddRecipient(new RecipientClass(app, r.Recipients, SenderName, SenderEmailAddress, OlMailRecipientType.olTo) { resolved = true });
            return Respond(r, Reply_);
        }

        public MailItem ReplyAll()
        {
            Check();
            var r = Response("RE: ");
            var me = app.Session.CurrentUser.Address;
            var recips = (RecipientsClass)r.Recipients;
            recips.AddRecipient(new RecipientClass(app, recips, SenderName, SenderEmailAddress, OlMailRecipientType.olTo) { resolved = true });
            foreach (RecipientClass x in Recipients)
                if (x.Type != (int)OlMailRecipientType.olBCC && !string.Equals(x.Address, me, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(x.Address, SenderEmailAddress, StringComparison.OrdinalIgnoreCase))
                    recips.AddRecipient(new RecipientClass(app, recips, x.Name, x.Address, (OlMailRecipientType)x.Type) { resolved = true });
            var cancel = false;
            ReplyAll_?.Invoke(r, ref cancel);
            if (cancel)
                throw new COMException("The operation was cancelled.");
            return r;
        }

        public MailItem Forward()
        {
            Check();
            var r = Response("FW: ");
            foreach (AttachmentClass a in Attachments)
                ((AttachmentsClass)r.Attachments).AddCopy(a);
            var cancel = false;
            Forward_?.Invoke(r, ref cancel);
            if (cancel)
                throw new COMException("The operation was cancelled.");
            return r;
        }

        /// <summary>
        /// Sends: the application's ItemSend (it may cancel); then the item leaves
        /// Drafts and its window, and a copy is filed in Sent Items (or SaveSentMessageFolder).
        /// A copy addressed to this profile's own address arrives in the Inbox.
        /// </summary>
        public void Send()
        {
            Check();
            // Only an empty recipient list is refused; Outlook also fails when a recipient cannot
            // be resolved, while here a recipient without an address goes out as it is.
            if (Recipients.Count == 0)
                throw new COMException("Outlook does not recognize one or more names.");
            if (!app.RaiseItemSend(this))
                return;
            Sent = true;
            SentOn = DateTime.Now;
            var user = app.Session.CurrentUser;
            SenderName = user.Name;
            SenderEmailAddress = user.Address;
            if (inspector != null)
            {
                var i = inspector;
                inspector = null;
                i.Closed();
            }
            folder?.items.RemoveItem(this);
            // The copy lands in Sent Items at once, with no Outbox step; Outlook moves a sent item
            // to the Outbox and files it in Sent Items only after the transport has sent it.
            var sentFolder = (FolderClass)(SaveSentMessageFolder ?? app.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail));
            var copy = Clone(sentFolder);
            copy.Saved = true;
            copy.MoveInto(sentFolder);
            if (Recipients.Cast<Recipient>().Any(r => string.Equals(r.Address, user.Address, StringComparison.OrdinalIgnoreCase)))
            {
                var incoming = Clone(null);
                incoming.UnRead = true;
                app.Deliver(incoming);
            }
            gone = true;
        }


        // The item's events (ItemEvents_10): the members named as the methods are reached through the interface.
        ItemEvents_10_CloseEventHandler Close_;
        ItemEvents_10_WriteEventHandler Write;
        ItemEvents_10_ReplyEventHandler Reply_;
        ItemEvents_10_ReplyAllEventHandler ReplyAll_;
        ItemEvents_10_ForwardEventHandler Forward_;
        ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
        ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        internal ItemEvents_10_CustomPropertyChangeEventHandler CustomPropertyChange;
        internal ItemEvents_10_BeforeAttachmentAddEventHandler BeforeAttachmentAdd;
        ItemEvents_10_BeforeAutoSaveEventHandler BeforeAutoSave;

        event ItemEvents_10_CloseEventHandler ItemEvents_10_Event.Close { add => Close_ += value; remove => Close_ -= value; }
        event ItemEvents_10_WriteEventHandler ItemEvents_10_Event.Write { add => Write += value; remove => Write -= value; }
        event ItemEvents_10_ReplyEventHandler ItemEvents_10_Event.Reply { add => Reply_ += value; remove => Reply_ -= value; }
        event ItemEvents_10_ReplyAllEventHandler ItemEvents_10_Event.ReplyAll { add => ReplyAll_ += value; remove => ReplyAll_ -= value; }
        event ItemEvents_10_ForwardEventHandler ItemEvents_10_Event.Forward { add => Forward_ += value; remove => Forward_ -= value; }
        event ItemEvents_10_BeforeDeleteEventHandler ItemEvents_10_Event.BeforeDelete { add => BeforeDelete += value; remove => BeforeDelete -= value; }
        event ItemEvents_10_PropertyChangeEventHandler ItemEvents_10_Event.PropertyChange { add => PropertyChange += value; remove => PropertyChange -= value; }
        event ItemEvents_10_CustomPropertyChangeEventHandler ItemEvents_10_Event.CustomPropertyChange { add => CustomPropertyChange += value; remove => CustomPropertyChange -= value; }
        event ItemEvents_10_BeforeAttachmentAddEventHandler ItemEvents_10_Event.BeforeAttachmentAdd { add => BeforeAttachmentAdd += value; remove => BeforeAttachmentAdd -= value; }
        event ItemEvents_10_BeforeAutoSaveEventHandler ItemEvents_10_Event.BeforeAutoSave { add => BeforeAutoSave += value; remove => BeforeAutoSave -= value; }

        public override string ToString() => Subject;
    }

    public class RecipientsClass : List<RecipientClass>, Recipients
    {
        readonly ApplicationClass app;
        public RecipientsClass(ApplicationClass app) { this.app = app; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Recipient this[object Index] => Item(Index);
        public Recipient Item(object Index) => Index is int i ? base[i - 1] : Find(r => r.Name == (string)Index || r.Address == (string)Index);
        internal void AddRecipient(RecipientClass r)
        {
            r.parent = this;
            base.Add(r);
        }
        public Recipient Add(string Name)
        {
            var r = RecipientClass.Parse(app, this, Name, OlMailRecipientType.olTo);
            AddRecipient(r);
            return r;
        }
        public void Remove(int Index) => RemoveAt(Index - 1);
        public bool ResolveAll() => ConvertAll(r => r.Resolve()).TrueForAll(ok => ok);
        internal int IndexOf(Recipient r) => base.IndexOf((RecipientClass)r) + 1;
        IEnumerator IEnumerable.GetEnumerator() => ToArray().GetEnumerator();
        IEnumerator<Recipient> IEnumerable<Recipient>.GetEnumerator() => ((IEnumerable<Recipient>)ToArray()).GetEnumerator();
    }

    /// <summary>A recipient: "Name &lt;address&gt;" or a plain address; it resolves when it has an address.</summary>
    public class RecipientClass : Recipient
    {
        readonly ApplicationClass app;
        internal object parent;
        internal bool resolved;

        public RecipientClass(ApplicationClass app, object parent, string name, string address, OlMailRecipientType type)
        {
            this.app = app;
            this.parent = parent;
            Name = string.IsNullOrEmpty(name) ? address : name;
            Address = address;
            Type = (int)type;
        }

        internal static RecipientClass Parse(ApplicationClass app, object parent, string text, OlMailRecipientType type)
        {
            var m = System.Text.RegularExpressions.Regex.Match(text ?? "", @"^\s*""?(?<n>[^""<]*?)""?\s*<(?<a>[^>]+)>\s*$");
            return m.Success
                ? new RecipientClass(app, parent, m.Groups["n"].Value.Trim(), m.Groups["a"].Value.Trim(), type)
                : new RecipientClass(app, parent, text.Trim(), text.Contains("@") ? text.Trim() : null, type);
        }

        public string Name { get; }
        public string Address { get; private set; }
        public AddressEntry AddressEntry
        {
            get => Address == null ? null : new AddressEntryClass(Name, Address);
            set => Address = value?.Address;
        }
        public string EntryID => Address == null ? null : AddressEntryClass.IdFor(Name, Address);
        public int Index => parent is RecipientsClass rc ? rc.IndexOf(this) : 0;
        public int Type { get; set; }
        public bool Resolved => resolved;
        /// <summary>
        /// Outlook resolves a name against its address books; here a recipient resolves only when
        /// it already has an address, so a bare display name never does.
        /// </summary>
        public bool Resolve()
        {
            resolved = Address != null;
            return resolved;
        }
        public void Delete() => (parent as RecipientsClass)?.Remove(this);
        public override string ToString() => Name;
    }

    /// <summary>An address entry; its ID carries the name and address, its type follows the address (Exchange or SMTP).</summary>
    public class AddressEntryClass : ExchangeUser
    {
        string type;

        public AddressEntryClass(string name, string address)
        {
            Name = name;
            Address = address;
        }

        /// <summary>An Exchange (legacyExchangeDN) address, "/o=org/ou=.../cn=name", as against an SMTP one.</summary>
        public static bool IsExchange(string address) => address?.StartsWith("/o=", StringComparison.OrdinalIgnoreCase) == true;

        internal static string IdFor(string name, string address) =>
            "00000000812B1FA4BEA310199D6E00DD010F5402" + BitConverter.ToString(Encoding.UTF8.GetBytes((name ?? "") + "\u0001" + address)).Replace("-", "");

        internal static Tuple<string, string> AddressFromId(string id)
        {
            const string prefix = "00000000812B1FA4BEA310199D6E00DD010F5402";
            if (id == null || !id.StartsWith(prefix))
                return null;
            var hex = id.Substring(prefix.Length);
            var text = Encoding.UTF8.GetString(Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray());
            var parts = text.Split('\u0001');
            return parts.Length == 2 ? Tuple.Create(parts[0], parts[1]) : null;
        }

        public string Address { get; set; }
        public string Name { get; set; }
        public string Type { get => type ?? (IsExchange(Address) ? "EX" : "SMTP"); set => type = value; }
        public string ID => IdFor(Name, Address);
        public OlAddressEntryUserType AddressEntryUserType => Type == "EX" ? OlAddressEntryUserType.olExchangeUserAddressEntry : OlAddressEntryUserType.olSmtpAddressEntry;
        public object MAPIOBJECT => this;
        /// <summary>No directory here knows an Exchange user's SMTP address: empty, as Outlook gives when the directory has none.</summary>
        public string PrimarySmtpAddress => "";
        /// <summary>The Exchange user of an Exchange entry; null for SMTP entries, as Outlook returns.</summary>
        public ExchangeUser GetExchangeUser() => Type == "EX" ? this : null;
        public override string ToString() => Name;
    }

    public class AttachmentsClass : List<AttachmentClass>, Attachments
    {
        readonly MailItemClass item;
        public AttachmentsClass(MailItemClass item) { this.item = item; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Attachment this[object Index] => Item(Index);
        public Attachment Item(object Index) => Index is int i ? base[i - 1] : Find(a => a.FileName == (string)Index);

        /// <summary>Adds a file (a path) or an item (embedded), raising BeforeAttachmentAdd/AttachmentAdd.</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            AttachmentClass a;
            // An item is embedded here as its subject plus .msg holding only its Body as UTF-8
            // bytes, and the Type argument counts only for a path; Outlook embeds the whole item.
            if (Source is string path)
                a = new AttachmentClass(item, Path.GetFileName(path), File.ReadAllBytes(path), Type is OlAttachmentType t ? t : OlAttachmentType.olByValue);
            else if (Source is MailItemClass mail)
                a = new AttachmentClass(item, (mail.Subject ?? "item") + ".msg", Encoding.UTF8.GetBytes(mail.Body ?? ""), OlAttachmentType.olEmbeddeditem);
            else
                throw new COMException("Unsupported attachment source.");
            if (DisplayName is string dn && dn.Length > 0)
                a.DisplayName = dn;
            if (Position is int p)
                a.Position = p;
            var cancel = false;
            item.BeforeAttachmentAdd?.Invoke(a, ref cancel);
            if (cancel)
                throw new COMException("The operation was cancelled.");
            // Outlook raises AttachmentAdd after the attachment is added; this stub has no such
            // event, so only BeforeAttachmentAdd is raised.
            base.Add(a);
            return a;
        }

        internal void AddCopy(AttachmentClass a) => base.Add(new AttachmentClass(item, a.FileName, a.Data, a.Type) { DisplayName = a.DisplayName });

        public void Remove(int Index)
        {
            var a = base[Index - 1];
            RemoveAt(Index - 1);
        }
        IEnumerator IEnumerable.GetEnumerator() => ToArray().GetEnumerator();
        IEnumerator<Attachment> IEnumerable<Attachment>.GetEnumerator() => ((IEnumerable<Attachment>)ToArray()).GetEnumerator();
    }

    public class AttachmentClass : Attachment
    {
        readonly MailItemClass parent;
        readonly MapiProps props;

        public AttachmentClass(MailItemClass parent, string fileName, byte[] data, OlAttachmentType type)
        {
            this.parent = parent;
            FileName = fileName;
            DisplayName = fileName;
            Data = data;
            Type = type;
            props = new MapiProps { Computed = id => id == 0x3704 || id == 0x3707 ? FileName : id == 0x3001 ? DisplayName : id == 0x0E20 ? (object)Size : null };
        }

        public byte[] Data { get; }
        public string DisplayName { get; set; }
        public string FileName { get; }
        public string PathName => "";
        public int Index => parent.Attachments is AttachmentsClass ac ? ac.IndexOf(this) + 1 : 0;
        public int Position { get; set; }
        public int Size => Data.Length;
        public OlAttachmentType Type { get; }
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(props);
        public void SaveAsFile(string Path) => File.WriteAllBytes(Path, Data);
        public void Delete()
        {
            if (parent.Attachments is AttachmentsClass ac && ac.Contains(this))
                ac.Remove(Index);
        }
        public override string ToString() => DisplayName;
    }

    public class UserPropertiesClass : List<UserPropertyClass>, UserProperties
    {
        readonly MailItemClass item;
        public UserPropertiesClass(MailItemClass item) { this.item = item; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] public UserProperty this[object Index] => Index is int i ? base[i - 1] : Find((string)Index);
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            var existing = Find(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
                return existing;
            var p = new UserPropertyClass(item, Name, Type);
            base.Add(p);
            return p;
        }
        /// <summary>
        /// Custom is ignored and only the item's user properties are searched, by name and
        /// case-insensitively; in Outlook, Custom set to false searches the built-in properties
        /// instead.
        /// </summary>
        public UserProperty Find(string Name, object Custom = null) => Find(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
        IEnumerator IEnumerable.GetEnumerator() => ToArray().GetEnumerator();
        IEnumerator<UserProperty> IEnumerable<UserProperty>.GetEnumerator() => ((IEnumerable<UserProperty>)ToArray()).GetEnumerator();
    }

    public class UserPropertyClass : UserProperty
    {
        readonly MailItemClass item;
        object value;
        public UserPropertyClass(MailItemClass item, string name, OlUserPropertyType type) { this.item = item; Name = name; Type = type; }
        public string Name { get; }
        public OlUserPropertyType Type { get; }
        public object Value
        {
            get => value;
            set
            {
                this.value = value;
                item.CustomPropertyChange?.Invoke(Name);
            }
        }
        public void Delete() => ((UserPropertiesClass)item.UserProperties).Remove(this);
    }
}
