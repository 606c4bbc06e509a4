// Stand-in for Redemption (Interop.Redemption): RDO objects and SafeMailItem over the Outlook stand-in's
// in-memory objects (stubs/Outlook). An RDOSession shares the Outlook session given as MAPIOBJECT; RDO mails,
// folders and stores are views of the same Outlook items, folders and store, so a property set through one is
// seen through the other.
//
// Redemption's enumerations rdoDefaultFolders, rdoAccountType, TxStoreKind and rdoExchangeConnectionMode are
// declared by the add-in itself (002 src/Redemption/enums.cs, namespace Redemption), so this assembly does not
// declare them: members that take one take `object` (any enum value converts), members that return one are
// `dynamic` and give the add-in's own enum value (found by name at run time), so comparisons with its constants work.
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    /// <summary>
    /// Wraps the in-memory Outlook objects in Redemption-shaped classes. An RDOSession holds the
    /// Outlook NameSpace set through MAPIOBJECT, and each store, folder, mail, recipient or address
    /// entry it hands out is a new wrapper over the same Outlook object, so changes show through
    /// both. Property reads and writes by tag or schema name go through MapiObject to each
    /// wrapper's MapiProps: mails and SafeMailItem use the item's own property bag, while store,
    /// folder and recipient wrappers build a fresh one on each call. Enum-typed results become the
    /// add-in's own Redemption enums through ProjectEnums.As, or stay plain ints when no such enum
    /// is loaded. Store events follow the folders' item lists once a handler is attached.
    /// </summary>
    static class ProjectEnums
    {
        /// <summary>The value as the add-in's own Redemption enum of that name, or the number when no such enum is loaded.</summary>
        public static object As(string enumName, int value)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try { t = asm.GetType("Redemption." + enumName, false); }
                catch { continue; }
                if (t != null && t.IsEnum)
                    return Enum.ToObject(t, value);
            }
            return value;
        }
    }

    public enum rdoRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }

    public static class MAPITags
    {
        public const int PR_SUBJECT = 0x0037001F;
        public const int PR_BODY = 0x1000001F;
        public const int PR_SENDER_NAME = 0x0C1A001F;
        public const int PR_SENDER_EMAIL_ADDRESS = 0x0C1F001F;
        public const int PR_RECEIVED_BY_NAME = 0x0040001F;
        public const int PR_RECEIVED_BY_EMAIL_ADDRESS = 0x0075001F;
        public const int PR_SMTP_ADDRESS = 0x39FE001F;
        public const int PR_DISPLAY_NAME = 0x3001001F;
        public const int PR_EMAIL_ADDRESS = 0x3003001F;
        public const int PR_ENTRYID = 0x0FFF0102;
        public const int PR_SEARCH_KEY = 0x300B0102;
        public const int PR_TRANSPORT_MESSAGE_HEADERS = 0x007D001F;
        public const int PR_EMS_AB_PROXY_ADDRESSES = unchecked((int)0x800F101F);
    }

    /// <summary>Creates Redemption objects without COM registration (the loader that ships with Redemption).</summary>
    public static class RedemptionLoader
    {
        public static RDOSession NewRdoSession() => new RDOSession();
        public static SafeMailItem NewSafeMailItem() => new SafeMailItem();

        internal static RDOSession SessionOf(MailItemClass mail)
        {
            var s = new RDOSession();
            s.MAPIOBJECT = mail.Session;
            return s;
        }
    }

    /// <summary>Reads and writes MAPI properties by tag or by schema name.</summary>
    public abstract class MapiObject
    {
        internal abstract MapiProps PropsOf();

        public dynamic this[object PropTag]
        {
            get
            {
                var tag = PropTag is string s ? MapiProps.TagFromSchema(s) : Convert.ToInt32(PropTag);
                return PropsOf().TryGet(tag, out var v) ? v : null;
            }
            set
            {
                var tag = PropTag is string s ? MapiProps.TagFromSchema(s) : Convert.ToInt32(PropTag);
                PropsOf().Set(tag, value);
            }
        }

        public dynamic get_Fields(object PropTag) => this[PropTag];
        public void set_Fields(object PropTag, object value) => this[PropTag] = value;

        /// <summary>The tag of a named property (type bits clear), as MAPI's GetIDsFromNames gives it.</summary>
        public int GetIDsFromNames(string GUID, object ID) => MapiProps.GetIDFromName(GUID, Convert.ToString(ID));
    }

    public interface IRDOSession
    {
        object MAPIOBJECT { get; set; }
        dynamic GetRDOObjectFromOutlookObject(object OutlookObject, object OnlyFolderOrItem = null);
    }

    public class RDOSession : IRDOSession, IDisposable
    {
        NameSpaceClass ns;

        internal NameSpaceClass NameSpace => ns ?? throw new COMException("The session is not logged on (set MAPIOBJECT).");
        internal ApplicationClass App => (ApplicationClass)NameSpace.Application;

        public object MAPIOBJECT
        {
            get => ns;
            set => ns = value as NameSpaceClass ?? throw new COMException("Not an Outlook session object.");
        }

        public bool LoggedOn => ns != null;
        public string ProfileName => NameSpace.CurrentProfileName;
        public dynamic ExchangeConnectionMode => ProjectEnums.As("rdoExchangeConnectionMode", (int)NameSpace.ExchangeConnectionMode);
        public RDOAddressEntry CurrentUser => new RDOAddressEntry(this, NameSpace.CurrentUser.Name, NameSpace.CurrentUser.Address);
        public RDOStores Stores => new RDOStores(this);
        public RDOAccounts Accounts => new RDOAccounts(this);
        public RDOAddressBook AddressBook => new RDOAddressBook(this);

        public void Logon(object ProfileName = null, object Password = null, object ShowDialog = null, object NewSession = null, object ParentWindowHandle = null, object NoMailIntegration = null) =>
            throw new COMException("Logon to a profile is not supported here: set MAPIOBJECT to Outlook's session.");
        public void Logoff() { ns = null; }

        public RDOFolder GetDefaultFolder(object FolderType) => new RDOStore(this, (StoreClass)NameSpace.DefaultStore).GetDefaultFolder(FolderType);

        public RDOMail GetMessageFromID(string EntryIDMessage, object EntryIDStore = null, object Flags = null) =>
            new RDOMail(this, (MailItemClass)NameSpace.GetItemFromID(EntryIDMessage));

        public RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null, object Flags = null) =>
            new RDOFolder2(this, (FolderClass)NameSpace.GetFolderFromID(EntryIDFolder));

        public RDOAddressEntry GetAddressEntryFromID(string EntryID, object Flags = null)
        {
            var e = NameSpace.GetAddressEntryFromID(EntryID);
            return new RDOAddressEntry(this, e.Name, e.Address);
        }

        public dynamic GetRDOObjectFromOutlookObject(object OutlookObject, object OnlyFolderOrItem = null)
        {
            switch (OutlookObject)
            {
                case MailItemClass m: return new RDOMail(this, m);
                case FolderClass f: return new RDOFolder2(this, f);
                case StoreClass s: return new RDOStore(this, s);
                case AddressEntry a: return new RDOAddressEntry(this, a.Name, a.Address);
                case Recipient r: return new RDORecipient(this, r);
                // Any other Outlook object throws here, whereas Redemption also converts other
                // item kinds, such as contacts and appointments.
                default: throw new COMException("Not an Outlook object that has a Redemption counterpart.");
            }
        }

        /// <summary>True when two entry ids name the same object (the same address for address entries).</summary>
        public bool CompareEntryIDs(string EntryID1, string EntryID2)
        {
            if (string.Equals(EntryID1, EntryID2, StringComparison.OrdinalIgnoreCase))
                return true;
            try
            {
                return string.Equals(NameSpace.GetAddressEntryFromID(EntryID1).Address, NameSpace.GetAddressEntryFromID(EntryID2).Address, StringComparison.OrdinalIgnoreCase);
            }
            catch (COMException)
            {
                return false;
            }
        }

        public void Dispose() { }
    }

    public class RDOAddressBook
    {
        readonly RDOSession session;
        internal RDOAddressBook(RDOSession session) { this.session = session; }

        /// <summary>Resolves a name or SMTP address; this profile's address book holds the SMTP addresses it is given.</summary>
        public RDOAddressEntry ResolveName(string Name)
        {
            var r = RecipientClassFor(Name);
            return r?.Address == null ? throw new COMException("Could not resolve the name: " + Name) : new RDOAddressEntry(session, r.Name, r.Address);
        }

        public RDOAddressEntries ResolveNameEx(string Name)
        {
            var list = new RDOAddressEntries();
            var r = RecipientClassFor(Name);
            if (r?.Address != null)
                list.Add(new RDOAddressEntry(session, r.Name, r.Address));
            return list;
        }

        public RDOAddressEntry GetAddressEntryFromID(string EntryID, object Flags = null) => session.GetAddressEntryFromID(EntryID);

        Recipient RecipientClassFor(string name)
        {
            var r = session.NameSpace.CreateRecipient(name);
            r.Resolve();
            return r.Resolved ? r : null;
        }
    }

    public class RDOAddressEntries : List<RDOAddressEntry>
    {
        int cursor;
        public RDOAddressEntry GetFirst() { cursor = 0; return GetNext(); }
        public RDOAddressEntry GetNext() => cursor < Count ? this[cursor++] : null;
        public RDOAddressEntry Item(object Index) => this[(int)Index - 1];
    }

    public class RDOAddressEntry : MapiObject
    {
        readonly RDOSession session;
        readonly MapiProps props;
        internal RDOAddressEntry(RDOSession session, string name, string address)
        {
            this.session = session;
            Name = string.IsNullOrEmpty(name) ? address : name;
            Address = address;
            props = new MapiProps { Computed = id => id == 0x39FE || id == 0x3003 ? Address : id == 0x3001 ? Name : id == 0x3002 ? Type : id == 0x800F ? (object)new object[] { "SMTP:" + Address } : null };
        }
        internal override MapiProps PropsOf() => props;
        public RDOSession Session => session;
        public string Name { get; set; }
        public string Address { get; set; }
        public string SMTPAddress => Address;
        public string Alias => Address?.Split('@')[0];
        public string Type => AddressEntryClass.IsExchange(Address) ? "EX" : "SMTP";
        public string EntryID => session.NameSpace.CreateRecipient(Name + " <" + Address + ">").EntryID;
        public override string ToString() => Name;
    }

    public class RDOStores : IEnumerable<RDOStore>
    {
        readonly RDOSession session;
        internal RDOStores(RDOSession session) { this.session = session; }
        List<RDOStore> List => session.NameSpace.Stores.Cast<StoreClass>().Select(s => new RDOStore(session, s)).ToList();
        public int Count => List.Count;
        public RDOStore Item(object Index) => Index is int i ? List[i - 1] : List.FirstOrDefault(s => s.Name == (string)Index);
        public IEnumerator<RDOStore> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// None of these three events is ever raised in this stub, unlike Redemption, which raises
        /// them as stores are added to or removed from the profile.
        /// </summary>
        public event RDOStoresEvents_StoreAddEventHandler StoreAdd;
        public event RDOStoresEvents_StoreRemoveEventHandler StoreRemove;
        public event RDOStoresEvents_CollectionModifiedEventHandler CollectionModified;
    }

    public delegate void RDOStoresEvents_StoreAddEventHandler(RDOStore Store);
    public delegate void RDOStoresEvents_StoreRemoveEventHandler(string InstanceKey);
    public delegate void RDOStoresEvents_CollectionModifiedEventHandler();
    public delegate void RDOStoreEvents_OnMessageCreatedExEventHandler(string EntryID, string ParentEntryID);
    public delegate void RDOStoreEvents_OnMessageDeletedEventHandler(string EntryID);
    public delegate void RDOStoreEvents_OnMessageCopiedEventHandler(string EntryID);
    public delegate void RDOStoreEvents_OnMessageMoved3EventHandler(string EntryID, string OldParentEntryId, string NewParentEntryID, string OldEntryID);

    public interface IRDOStore
    {
        string EntryID { get; }
        string Name { get; }
        RDOFolder GetFolderFromID(string EntryID, object Flags = null);
        RDOFolder GetDefaultFolder(object FolderType);
    }

    /// <summary>A message store; its events follow the store's folders (items added, removed, moved).</summary>
    public class RDOStore : MapiObject, IRDOStore
    {
        readonly RDOSession session;
        readonly StoreClass store;
        readonly Dictionary<FolderClass, List<string>> known = new Dictionary<FolderClass, List<string>>();
        bool hooked;

        internal RDOStore(RDOSession session, StoreClass store) { this.session = session; this.store = store; }
        /// <summary>
        /// Redemption exposes the store's MAPI properties. Here each call gives a new empty bag, so
        /// reads through the indexer give null and writes are lost.
        /// </summary>
        internal override MapiProps PropsOf() => new MapiProps();

        public string EntryID => store.StoreID;
        public string Name => store.DisplayName;
        /// <summary>
        /// Only two kinds are reported: a non-Exchange store gives 2 and any other store gives 3,
        /// whereas Redemption tells more store kinds apart.
        /// </summary>
        public dynamic StoreKind => ProjectEnums.As("TxStoreKind", store.ExchangeStoreType == OlExchangeStoreType.olNotExchange ? 2 : 3); // skPstUnicode or skPrimaryExchangeMailbox
        /// <summary>
        /// This is always the session's first account, whichever store this is, whereas Redemption
        /// gives the account that owns this store.
        /// </summary>
        public RDOAccount StoreAccount => new RDOAccount(session, (AccountClass)session.NameSpace.Accounts[1]);
        public RDOFolder RootFolder => new RDOFolder2(session, store.Root);
        public RDOSession Session => session;

        public RDOFolder GetDefaultFolder(object FolderType)
        {
            var f = (FolderClass)store.GetDefaultFolder((OlDefaultFolders)Convert.ToInt32(FolderType));
            return f == null ? throw new COMException("The default folder does not exist: " + FolderType) : new RDOFolder2(session, f);
        }

        public RDOMail GetMessageFromID(string EntryID, object Flags = null) =>
            new RDOMail(session, store.Root.SelfAndDescendants().SelectMany(f => f.ItemsList).FirstOrDefault(i => i.EntryID == EntryID) ?? throw new COMException("Message not found."));

        public RDOFolder GetFolderFromID(string EntryID, object Flags = null) =>
            new RDOFolder2(session, store.Root.SelfAndDescendants().FirstOrDefault(f => f.EntryID == EntryID) ?? throw new COMException("Folder not found."));

        RDOStoreEvents_OnMessageCreatedExEventHandler created;
        RDOStoreEvents_OnMessageDeletedEventHandler deleted;
        RDOStoreEvents_OnMessageMoved3EventHandler moved;

        public event RDOStoreEvents_OnMessageCreatedExEventHandler OnMessageCreatedEx { add { created += value; Hook(); } remove => created -= value; }
        public event RDOStoreEvents_OnMessageDeletedEventHandler OnMessageDeleted { add { deleted += value; Hook(); } remove => deleted -= value; }
        /// <summary>
        /// This event is never raised in this stub, unlike Redemption, which raises it when a
        /// message is copied.
        /// </summary>
        public event RDOStoreEvents_OnMessageCopiedEventHandler OnMessageCopied;
        public event RDOStoreEvents_OnMessageMoved3EventHandler OnMessageMoved3 { add { moved += value; Hook(); } remove => moved -= value; }

        /// <summary>Follows every folder's items: a new item is "created" (or "moved" when it left another folder), a lost one "deleted".</summary>
        void Hook()
        {
            if (hooked)
                return;
            hooked = true;
            foreach (var f in store.Root.SelfAndDescendants())
            {
                var folder = f;
                known[folder] = folder.ItemsList.Select(i => i.EntryID).ToList();
                var items = folder.Items;
                items.ItemAdd += item =>
                {
                    var id = ((MailItemClass)item).EntryID;
                    var from = known.FirstOrDefault(k => k.Key != folder && k.Value.Contains(id)).Key;
                    known[folder].Add(id);
                    if (from != null)
                    {
                        known[from].Remove(id);
                        moved?.Invoke(id, from.EntryID, folder.EntryID, id);
                    }
                    else
                    {
                        created?.Invoke(id, folder.EntryID);
                    }
                };
                items.ItemRemove += () =>
                {
                    var now = folder.ItemsList.Select(i => i.EntryID).ToList();
                    foreach (var gone in known[folder].Except(now).ToList())
                    {
                        known[folder].Remove(gone);
                        if (!known.Any(k => k.Value.Contains(gone)))
                            deleted?.Invoke(gone);
                    }
                };
            }
        }
    }

    public class RDOAccounts : IEnumerable<RDOAccount>
    {
        readonly RDOSession session;
        internal RDOAccounts(RDOSession session) { this.session = session; }
        List<RDOAccount> List => session.NameSpace.Accounts.Cast<AccountClass>().Select(a => new RDOAccount(session, a)).ToList();
        public int Count => List.Count;
        public RDOAccount Item(object Index) => Index is int i ? List[i - 1] : List.FirstOrDefault(a => a.Name == (string)Index);
        public IEnumerator<RDOAccount> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RDOAccount
    {
        readonly RDOSession session;
        readonly AccountClass account;
        internal RDOAccount(RDOSession session, AccountClass account) { this.session = session; this.account = account; }
        public string Name => account.DisplayName;
        /// <summary>The kind of the account's delivery store: atExchange for an Exchange mailbox, else atPST.</summary>
        public dynamic AccountType => ProjectEnums.As("rdoAccountType", account.DeliveryStore.ExchangeStoreType == OlExchangeStoreType.olNotExchange ? 7 : 3);
        public RDOAddressEntry CurrentUser => new RDOAddressEntry(session, account.UserName, account.SmtpAddress);
        public string SMTPAddress => account.SmtpAddress;
        public RDOStore Store => new RDOStore(session, account.DeliveryStore);
    }

    public class RDOFolder : MapiObject
    {
        internal readonly RDOSession session;
        internal readonly FolderClass folder;
        internal RDOFolder(RDOSession session, FolderClass folder) { this.session = session; this.folder = folder; }
        /// <summary>
        /// Only PR_DISPLAY_NAME (id 0x3001) is answered, and any other tag gives null. Because the
        /// bag is rebuilt on each access, writes through the indexer are lost, unlike Redemption's
        /// folder properties.
        /// </summary>
        internal override MapiProps PropsOf() => new MapiProps { Computed = id => id == 0x3001 ? folder.Name : null };
        public string Name => folder.Name;
        public string EntryID => folder.EntryID;
        public string StoreID => folder.StoreID;
        public string FolderPath => folder.FolderPath;
        public RDOItems Items => new RDOItems(session, folder);
        public RDOFolder Parent => folder.Parent is FolderClass p ? new RDOFolder2(session, p) : null;
        public RDOStore Store => new RDOStore(session, folder.StoreObj);
        public RDOSession Session => session;
        public object MAPIOBJECT => folder;
        public override bool Equals(object obj) => obj is RDOFolder f && f.folder == folder;
        public override int GetHashCode() => folder.GetHashCode();
    }

    public class RDOFolder2 : RDOFolder
    {
        internal RDOFolder2(RDOSession session, FolderClass folder) : base(session, folder) { }
    }

    public class RDOItems : IEnumerable<RDOMail>
    {
        readonly RDOSession session;
        readonly FolderClass folder;
        internal RDOItems(RDOSession session, FolderClass folder) { this.session = session; this.folder = folder; }
        public int Count => folder.Items.Count;
        public RDOMail Item(object Index) => new RDOMail(session, (MailItemClass)folder.Items.Item(Index));
        /// <summary>A new message in the folder (saved there by Save).</summary>
        public RDOMail Add(object Type = null) => new RDOMail(session, new MailItemClass((ApplicationClass)folder.Application, folder));
        public IEnumerator<RDOMail> GetEnumerator() => folder.ItemsList.Select(m => new RDOMail(session, m)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A message: a view of an Outlook stand-in mail item.</summary>
    public class RDOMail : MapiObject
    {
        readonly RDOSession session;
        internal RDOMail(RDOSession session, MailItemClass item) { this.session = session; Mail = item; }
        internal MailItemClass Mail { get; }
        internal override MapiProps PropsOf() => Mail.Props;

        public RDOSession Session => session;
        public string EntryID => Mail.EntryID;
        public string Subject { get => Mail.Subject; set => Mail.Subject = value; }
        public string Body { get => Mail.Body; set => Mail.Body = value; }
        public string HTMLBody { get => Mail.HTMLBody; set => Mail.HTMLBody = value; }
        public int BodyFormat { get => (int)Mail.BodyFormat; set => Mail.BodyFormat = (OlBodyFormat)value; }
        public string To { get => Mail.To; set => Mail.To = value; }
        public string CC { get => Mail.CC; set => Mail.CC = value; }
        public string BCC { get => Mail.BCC; set => Mail.BCC = value; }
        public bool Sent { get => Mail.Sent; set => Mail.Sent = value; }
        public DateTime SentOn { get => Mail.SentOn; set => Mail.SentOn = value; }
        public DateTime ReceivedTime => Mail.ReceivedTime;
        public bool UnRead { get => Mail.UnRead; set => Mail.UnRead = value; }
        public RDOAddressEntry Sender
        {
            get => new RDOAddressEntry(session, Mail.SenderName, Mail.SenderEmailAddress);
            set => Mail.Sender = new AddressEntryClass(value?.Name, value?.Address);
        }
        public string SenderName => Mail.SenderName;
        public string SenderEmailAddress => Mail.SenderEmailAddress;
        public string SenderEntryID => session.NameSpace.CreateRecipient(Mail.SenderName + " <" + Mail.SenderEmailAddress + ">").EntryID;
        public string ReceivedByName => Mail.ReceivedByName;
        public string ReceivedByEntryID => Mail.ReceivedByName == "" ? null : session.NameSpace.CurrentUser.EntryID;
        public bool IsSentItem => (Mail.Parent as FolderClass) != null && (Mail.Parent as FolderClass) == session.NameSpace.GetDefaultFolder(OlDefaultFolders.olFolderSentMail);
        public RDORecipients Recipients => new RDORecipients(session, Mail);
        public RDOAttachments Attachments => new RDOAttachments(Mail);
        public RDOFolder Parent => (Mail.Parent as FolderClass) == null ? null : new RDOFolder2(session, (Mail.Parent as FolderClass));
        public object MAPIOBJECT => Mail;
        public void Save() => Mail.Save();
        public void Send() => Mail.Send();
        /// <summary>
        /// DeleteFlags is ignored here. Redemption uses it to choose between a hard delete and
        /// moving the item to Deleted Items.
        /// </summary>
        public void Delete(object DeleteFlags = null) => Mail.Delete();
        public RDOMail Move(RDOFolder DestFolder) { Mail.Move(DestFolder.folder); return this; }
        public RDOMail CopyTo(RDOFolder DestFolder)
        {
            var c = Mail.Clone(DestFolder.folder);
            c.Save();
            return new RDOMail(session, c);
        }
    }

    public class RDORecipients : IEnumerable<RDORecipient>
    {
        readonly RDOSession session;
        readonly MailItemClass mail;
        internal RDORecipients(RDOSession session, MailItemClass mail) { this.session = session; this.mail = mail; }
        public int Count => mail.Recipients.Count;
        public RDORecipient Item(object Index) => new RDORecipient(session, mail.Recipients.Item(Index));
        public RDORecipient AddEx(string Name, string Address, string AddressType = "SMTP", object Type = null)
        {
            var r = mail.Recipients.Add(Name + " <" + Address + ">");
            r.Type = Type == null ? (int)rdoRecipientType.olTo : Convert.ToInt32(Type);
            r.Resolve();
            return new RDORecipient(session, r);
        }
        public RDORecipient Add(object Name) => new RDORecipient(session, mail.Recipients.Add(Convert.ToString(Name)));
        public void Remove(int Index) => mail.Recipients.Remove(Index);
        public bool ResolveAll(object ShowDialog = null, object ParentWndHandle = null) => mail.Recipients.ResolveAll();
        public IEnumerator<RDORecipient> GetEnumerator() => mail.Recipients.Cast<Recipient>().Select(r => new RDORecipient(session, r)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IRDORecipient
    {
        string Name { get; }
        string Address { get; }
        string EntryID { get; }
        int Type { get; set; }
        RDOAddressEntry AddressEntry { get; }
        bool Resolve(object ShowDialog = null, object ParentWndHandle = null);
    }

    public class RDORecipient : MapiObject, IRDORecipient
    {
        readonly RDOSession session;
        readonly Recipient recipient;
        internal RDORecipient(RDOSession session, Recipient recipient) { this.session = session; this.recipient = recipient; }
        /// <summary>
        /// Only the address (ids 0x39FE and 0x3003) and the display name (0x3001) are answered, and
        /// other tags give null. Because the bag is rebuilt on each access, writes through the
        /// indexer are lost, unlike Redemption's recipient properties.
        /// </summary>
        internal override MapiProps PropsOf() => new MapiProps { Computed = id => id == 0x39FE || id == 0x3003 ? recipient.Address : id == 0x3001 ? recipient.Name : null };
        public string Name => recipient.Name;
        public string Address => recipient.Address;
        public string SMTPAddress => recipient.Address;
        public string EntryID => recipient.EntryID;
        public int Type { get => recipient.Type; set => recipient.Type = value; }
        public bool Resolved => recipient.Resolved;
        public bool Resolve(object ShowDialog = null, object ParentWndHandle = null) => recipient.Resolve();
        public RDOAddressEntry AddressEntry => recipient.Address == null ? null : new RDOAddressEntry(session, recipient.Name, recipient.Address);
        public void Delete() => recipient.Delete();
    }

    public class RDOAttachments : IEnumerable<RDOAttachment>
    {
        readonly MailItemClass mail;
        internal RDOAttachments(MailItemClass mail) { this.mail = mail; }
        public int Count => mail.Attachments.Count;
        public RDOAttachment Item(object Index) => new RDOAttachment(mail.Attachments.Item(Index));
        public RDOAttachment Add(object Source, object Type = null, object Position = null, object DisplayName = null) =>
            new RDOAttachment(mail.Attachments.Add(Source, Type, Position, DisplayName));
        public void Remove(int Index) => mail.Attachments.Remove(Index);
        public IEnumerator<RDOAttachment> GetEnumerator() => mail.Attachments.Cast<Attachment>().Select(a => new RDOAttachment(a)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RDOAttachment
    {
        readonly Attachment attachment;
        internal RDOAttachment(Attachment attachment) { this.attachment = attachment; }
        public string FileName => attachment.FileName;
        public string DisplayName { get => attachment.DisplayName; set => attachment.DisplayName = value; }
        PropertyAccessor Accessor => attachment.PropertyAccessor;
        const string ContentIdSchema = "http://schemas.microsoft.com/mapi/proptag/0x3712001F";
        const string MimeTagSchema = "http://schemas.microsoft.com/mapi/proptag/0x370E001F";
        const string HiddenSchema = "http://schemas.microsoft.com/mapi/proptag/0x7FFE000B";
        object Get(string schema) { try { return Accessor.GetProperty(schema); } catch (COMException) { return null; } }
        public string ContentID { get => Get(ContentIdSchema) as string; set => Accessor.SetProperty(ContentIdSchema, value); }
        public string MimeTag { get => Get(MimeTagSchema) as string; set => Accessor.SetProperty(MimeTagSchema, value); }
        public bool Hidden { get => Get(HiddenSchema) is bool b && b; set => Accessor.SetProperty(HiddenSchema, value); }
        /// <summary>Attachment properties are kept on the attachment at once; Save commits nothing more.</summary>
        public void Save() { }
        public int Size => attachment.Size;
        public void SaveAsFile(string Path) => attachment.SaveAsFile(Path);
        public void Delete() => attachment.Delete();
    }

    /// <summary>An Outlook item whose MAPI properties can be read and written without the security prompt.</summary>
    public class SafeMailItem : MapiObject
    {
        MailItemClass mail;
        public object Item
        {
            get => mail;
            set => mail = value as MailItemClass ?? throw new COMException("Not an Outlook mail item.");
        }
        internal override MapiProps PropsOf() => (mail ?? throw new COMException("Item is not set.")).Props;
        public string Body => mail.Body;
        public string HTMLBody => mail.HTMLBody;
        public string SenderName => mail.SenderName;
        public string SenderEmailAddress => mail.SenderEmailAddress;
        public RDOAddressEntry Sender => mail.SenderEmailAddress == null ? null : new RDOAddressEntry(RedemptionLoader.SessionOf(mail), mail.SenderName, mail.SenderEmailAddress);
        public Recipients Recipients => mail.Recipients;
        public void Send() => mail.Send();
    }
}
