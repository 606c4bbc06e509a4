// Stand-in for Outlook itself: the in-memory objects behind Microsoft.Office.Interop.Outlook's interfaces. One
// application with a MAPI namespace, one store with the default folders (Inbox, Sent Items, Drafts, Outbox,
// Deleted Items, Junk E-mail), mail items with recipients, attachments, user properties and MAPI properties
// (PropertyAccessor, X-headers), explorers with a selection, and inspectors. Send raises the application's
// ItemSend first (cancellable), then files the item in Sent Items (Items.ItemAdd), as Outlook does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The Outlook application.</summary>
    public class ApplicationClass : Application
    {
        public ApplicationClass(string profileName, string userName, string userAddress, string version = "16.0.0.17126")
        {
            Version = version;
            Explorers = new ExplorersClass(this);
            Inspectors = new InspectorsClass(this);
            Session = new NameSpaceClass(this, profileName, userName, userAddress);
        }

        public _Application Application => this;
        public OlObjectClass Class => OlObjectClass.olApplication;
        public NameSpace Session { get; }
        public object Parent => null;
        public string Name => "Outlook";
        public string Version { get; }
        public Explorers Explorers { get; }
        public Inspectors Inspectors { get; }
        public COMAddIns COMAddIns { get; } = new COMAddInsClass();
        public Assistant Assistant => null;
        public string ProductCode => "{00000000-0000-0000-0000-000000000000}";
        internal ExplorerClass activeExplorer;
        internal InspectorClass activeInspector;

        public Explorer ActiveExplorer() => activeExplorer ?? Explorers.Cast<Explorer>().FirstOrDefault();
        public Inspector ActiveInspector() => activeInspector;
        public object ActiveWindow() => (object)activeInspector ?? ActiveExplorer();

        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType != OlItemType.olMailItem)
                throw new COMException("Only mail items are supported by this Outlook.");
            var ns = (NameSpaceClass)Session;
            return new MailItemClass(this, (FolderClass)ns.GetDefaultFolder(OlDefaultFolders.olFolderDrafts));
        }

        public NameSpace GetNamespace(string Type) => Type == "MAPI" ? Session : throw new COMException("Unknown namespace " + Type);

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit { add => quit += value; remove => quit -= value; }
        ApplicationEvents_11_QuitEventHandler quit;
        public event ApplicationEvents_11_StartupEventHandler Startup;

        /// <summary>Raises ItemSend; true when no handler cancelled the send.</summary>
        internal bool RaiseItemSend(object item)
        {
            var cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return !cancel;
        }

        public void Quit()
        {
            quit?.Invoke();
            foreach (var i in Inspectors.Cast<InspectorClass>().ToList())
                i.Close(OlInspectorClose.olDiscard);
            foreach (var e in Explorers.Cast<ExplorerClass>().ToList())
                e.Close();
        }

        /// <summary>Delivers a mail to the Inbox (a message arriving): ItemAdd.</summary>
        public MailItem Deliver(MailItemClass mail)
        {
            var inbox = (FolderClass)Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            mail.MoveInto(inbox);
            mail.received = true;
            mail.ReceivedTime = DateTime.Now;
            return mail;
        }
    }

    /// <summary>The MAPI namespace: one profile, one account, one store.</summary>
    public class NameSpaceClass : NameSpace
    {
        readonly ApplicationClass app;
        readonly StoreClass store;
        readonly AccountClass account;

        public NameSpaceClass(ApplicationClass app, string profileName, string userName, string userAddress)
        {
            this.app = app;
            CurrentProfileName = profileName;
            CurrentUser = new RecipientClass(app, this, userName, userAddress, OlMailRecipientType.olOriginator) { resolved = true };
            store = new StoreClass(app, this, userAddress);
            account = new AccountClass(app, this, userName, userAddress, store);
            Accounts = new AccountsClass(account);
            Stores = new StoresClass(store);
            Folders = new FoldersClass(app, this) { store.Root };
        }

        public Application Application => app;
        public OlObjectClass Class => OlObjectClass.olNamespace;
        public NameSpace Session => this;
        public object Parent => app;
        public string Type => "MAPI";
        public string CurrentProfileName { get; }
        public Recipient CurrentUser { get; }
        public Folders Folders { get; }
        public Accounts Accounts { get; }
        public Stores Stores { get; }
        public Store DefaultStore => store;
        public Categories Categories { get; } = new CategoriesClass();
        public SyncObjects SyncObjects { get; } = new SyncObjectsClass();
        public OlExchangeConnectionMode ExchangeConnectionMode => OlExchangeConnectionMode.olNoExchange;
        public string ExchangeMailboxServerName => "";
        public string ExchangeMailboxServerVersion => "";
        /// <summary>The session's MAPI object: Redemption's RDOSession.MAPIOBJECT takes it to share the session.</summary>
        public object MAPIOBJECT => this;

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) =>
            store.GetDefaultFolder(FolderType) ?? throw new COMException("The folder does not exist: " + FolderType);

        public IEnumerable<FolderClass> AllFolders() => store.Root.SelfAndDescendants();

        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null) =>
            AllFolders().SelectMany(f => f.ItemsList).FirstOrDefault(i => i.EntryID == EntryIDItem)
            ?? app.Inspectors.Cast<InspectorClass>().Select(i => i.CurrentItem).OfType<MailItemClass>().FirstOrDefault(i => i.EntryID == EntryIDItem)
            ?? throw new COMException("The item could not be found: " + EntryIDItem);

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null) =>
            AllFolders().FirstOrDefault(f => f.EntryID == EntryIDFolder) ?? throw new COMException("The folder could not be found.");

        public Recipient CreateRecipient(string RecipientName) => RecipientClass.Parse(app, this, RecipientName, OlMailRecipientType.olTo);

        public AddressEntry GetAddressEntryFromID(string ID)
        {
            var address = AddressEntryClass.AddressFromId(ID) ?? throw new COMException("The address entry could not be found.");
            return new AddressEntryClass(app, this, address.Item1, address.Item2);
        }

        public Recipient GetRecipientFromID(string EntryID)
        {
            var e = GetAddressEntryFromID(EntryID);
            return new RecipientClass(app, this, e.Name, e.Address, OlMailRecipientType.olTo) { resolved = true };
        }

        /// <summary>Nothing waits to be sent or received in this Outlook: the sync objects run at once.</summary>
        public void SendAndReceive(bool showProgressDialog) => SyncObjects.AppFolders.Start();

        public void Logon(object Profile = null, object Password = null, object ShowDialog = null, object NewSession = null) { }
    }

    /// <summary>MAPI properties of an object: by tag (id in the high word), named properties by (set, name).</summary>
    public class MapiProps
    {
        public const string PS_INTERNET_HEADERS = "{00020386-0000-0000-C000-000000000046}";
        public const string PS_PUBLIC_STRINGS = "{00020329-0000-0000-C000-000000000046}";
        const string ProptagPrefix = "http://schemas.microsoft.com/mapi/proptag/";
        const string StringPrefix = "http://schemas.microsoft.com/mapi/string/";
        static readonly Dictionary<string, int> namedIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<int, Tuple<string, string>> namesById = new Dictionary<int, Tuple<string, string>>();
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        /// <summary>Computed properties of the owner (subject, headers...) by property id; null when the owner has none.</summary>
        public Func<int, object> Computed { get; set; }

        /// <summary>The tag (id in the high word, PT_UNSPECIFIED type) of a named property, created on first use.</summary>
        public static int GetIDFromName(string propertySet, string name)
        {
            var key = propertySet.Trim().ToUpperInvariant() + "/" + name;
            lock (namedIds)
            {
                if (!namedIds.TryGetValue(key, out var id))
                {
                    id = 0x8000 + namedIds.Count + 1;
                    namedIds[key] = id;
                    namesById[id] = Tuple.Create(propertySet.Trim().ToUpperInvariant(), name);
                }
                return id << 16;
            }
        }

        public static Tuple<string, string> NameOf(int propId)
        {
            lock (namedIds)
                return namesById.TryGetValue(propId, out var n) ? n : null;
        }

        public static int TagFromSchema(string schema)
        {
            if (schema.StartsWith(ProptagPrefix, StringComparison.OrdinalIgnoreCase))
                return (int)uint.Parse(schema.Substring(ProptagPrefix.Length).Replace("0x", "").Replace("0X", ""), NumberStyles.HexNumber);
            if (schema.StartsWith(StringPrefix, StringComparison.OrdinalIgnoreCase))
            {
                var rest = schema.Substring(StringPrefix.Length);
                var slash = rest.IndexOf('/');
                if (slash > 0)
                    return GetIDFromName(rest.Substring(0, slash), rest.Substring(slash + 1)) | 0x001F;
            }
            throw new COMException("The property \"" + schema + "\" is unknown or cannot be found.");
        }

        public bool TryGet(int tag, out object value)
        {
            var id = (tag >> 16) & 0xFFFF;
            lock (values)
                if (values.TryGetValue(id, out value))
                    return true;
            value = Computed?.Invoke(id);
            return value != null;
        }

        public object Get(int tag) => TryGet(tag, out var v) ? v : throw new COMException($"The property 0x{tag:X8} is unknown or cannot be found.");

        public void Set(int tag, object value)
        {
            lock (values)
            {
                if (value == null) values.Remove((tag >> 16) & 0xFFFF);
                else values[(tag >> 16) & 0xFFFF] = value;
            }
        }

        public void CopyTo(MapiProps other, Func<int, bool> filter = null)
        {
            lock (values)
                foreach (var kv in values)
                    if (filter == null || filter(kv.Key))
                        other.values[kv.Key] = kv.Value;
        }

        /// <summary>The internet headers set as named properties (X-headers), "Name: value" lines.</summary>
        public string InternetHeaders()
        {
            var sb = new StringBuilder();
            lock (values)
                foreach (var kv in values)
                {
                    var name = NameOf(kv.Key);
                    if (name != null && name.Item1 == PS_INTERNET_HEADERS && kv.Value is string s)
                        sb.Append(name.Item2).Append(": ").Append(s).Append("\r\n");
                }
            return sb.ToString();
        }
    }

    public class PropertyAccessorClass : PropertyAccessor
    {
        readonly MapiProps props;
        public PropertyAccessorClass(object parent, MapiProps props) { Parent = parent; this.props = props; }
        public object Parent { get; }
        public object GetProperty(string SchemaName) => props.Get(MapiProps.TagFromSchema(SchemaName));
        public void SetProperty(string SchemaName, object Value) => props.Set(MapiProps.TagFromSchema(SchemaName), Value);
        public object GetProperties(object SchemaNames) => ((IEnumerable)SchemaNames).Cast<string>().Select(s => props.TryGet(MapiProps.TagFromSchema(s), out var v) ? v : null).ToArray();
    }

    public class StoreClass : Store
    {
        readonly ApplicationClass app;
        readonly Dictionary<OlDefaultFolders, FolderClass> defaults = new Dictionary<OlDefaultFolders, FolderClass>();

        public StoreClass(ApplicationClass app, NameSpaceClass ns, string displayName)
        {
            this.app = app;
            Session = ns;
            DisplayName = displayName;
            StoreID = "0000000038A1BB1005E5101AA1BB08002B2A56C2" + Ids.New();
            Root = new FolderClass(app, ns, this, null, displayName);
            void add(OlDefaultFolders kind, string name) => defaults[kind] = Root.AddFolder(name);
            add(OlDefaultFolders.olFolderInbox, "Inbox");
            add(OlDefaultFolders.olFolderDrafts, "Drafts");
            add(OlDefaultFolders.olFolderSentMail, "Sent Items");
            add(OlDefaultFolders.olFolderDeletedItems, "Deleted Items");
            add(OlDefaultFolders.olFolderOutbox, "Outbox");
            add(OlDefaultFolders.olFolderJunk, "Junk E-mail");
        }

        public FolderClass Root { get; }
        public Application Application => app;
        public NameSpace Session { get; }
        public object Parent => Session;
        public string DisplayName { get; }
        public string StoreID { get; }
        public string FilePath => "";
        public OlExchangeConnectionMode ExchangeStoreType => OlExchangeConnectionMode.olNoExchange;
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(this, new MapiProps());
        public MAPIFolder GetRootFolder() => Root;
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) => defaults.TryGetValue(FolderType, out var f) ? f : null;
        public OlDefaultFolders? KindOf(FolderClass folder) => defaults.Where(kv => kv.Value == folder).Select(kv => (OlDefaultFolders?)kv.Key).FirstOrDefault();
    }

    public class StoresClass : List<Store>, Stores
    {
        public StoresClass(Store store) { Add(store); }
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Store this[object Index] => Index is int i ? base[i - 1] : Find(s => s.DisplayName == (string)Index);
        public Store Item(object Index) => this[Index];
    }

    public class AccountClass : Account
    {
        public AccountClass(ApplicationClass app, NameSpaceClass ns, string userName, string address, StoreClass store)
        {
            Application = app; Session = ns; UserName = userName; SmtpAddress = address; DeliveryStore = store;
            DisplayName = address;
            CurrentUser = new AddressEntryClass(app, ns, userName, address);
        }
        public Application Application { get; }
        public NameSpace Session { get; }
        public object Parent => Session;
        public string DisplayName { get; }
        public string UserName { get; }
        public string SmtpAddress { get; }
        public OlAccountType AccountType => OlAccountType.olImap;
        public Store DeliveryStore { get; }
        public AddressEntry CurrentUser { get; }
        public OlExchangeConnectionMode ExchangeConnectionMode => OlExchangeConnectionMode.olNoExchange;
    }

    public class AccountsClass : List<Account>, Accounts
    {
        public AccountsClass(Account account) { Add(account); }
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Account this[object Index] => Index is int i ? base[i - 1] : Find(a => a.DisplayName == (string)Index || a.SmtpAddress == (string)Index);
        public Account Item(object Index) => this[Index];
    }

    static class Ids
    {
        static readonly Random random = new Random();
        public static string New()
        {
            lock (random)
            {
                var b = new byte[16];
                random.NextBytes(b);
                return BitConverter.ToString(b).Replace("-", "");
            }
        }
    }

    /// <summary>A folder with its items and subfolders.</summary>
    public class FolderClass : Folder
    {
        readonly ApplicationClass app;
        readonly FolderClass parent;
        internal readonly ItemsClass items;

        public FolderClass(ApplicationClass app, NameSpaceClass ns, StoreClass store, FolderClass parent, string name)
        {
            this.app = app;
            this.parent = parent;
            Session = ns;
            StoreObj = store;
            Name = name;
            EntryID = "00000000" + Ids.New();
            items = new ItemsClass(app, this);
            Folders = new FoldersClass(app, this);
        }

        public StoreClass StoreObj { get; }
        public IEnumerable<MailItemClass> ItemsList => items.List;
        public Application Application => app;
        public OlObjectClass Class => OlObjectClass.olFolder;
        public NameSpace Session { get; }
        public object Parent => (object)parent ?? Session;
        public string Name { get; set; }
        public string EntryID { get; }
        public string StoreID => StoreObj.StoreID;
        public string FolderPath => parent == null ? "\\\\" + Name : parent.FolderPath + "\\" + Name;
        public string FullFolderPath => FolderPath;
        public string Description { get; set; }
        public OlItemType DefaultItemType => OlItemType.olMailItem;
        public string DefaultMessageClass => "IPM.Note";
        public Items Items => items;
        public Folders Folders { get; }
        public Store Store => StoreObj;
        public int UnReadItemCount => items.List.Count(i => i.UnRead);
        public bool ShowItemCount => false;
        public object MAPIOBJECT => this;

        public FolderClass AddFolder(string name)
        {
            var f = new FolderClass(app, (NameSpaceClass)Session, StoreObj, this, name);
            ((FoldersClass)Folders).Add(f);
            return f;
        }

        public IEnumerable<FolderClass> SelfAndDescendants() =>
            new[] { this }.Concat(Folders.Cast<FolderClass>().SelectMany(f => f.SelfAndDescendants()));

        public void Display()
        {
            var e = (ExplorerClass)app.Explorers.Add(this);
            e.Display();
        }
        public void Delete() => ((FoldersClass)parent?.Folders)?.Remove(this);
        public MAPIFolder CopyTo(MAPIFolder DestinationFolder) => throw new NotSupportedException("Copying folders is not supported by this Outlook.");
        public override string ToString() => FolderPath;
    }

    public class FoldersClass : List<MAPIFolder>, Folders
    {
        readonly object owner;
        int enumerator;
        public FoldersClass(ApplicationClass app, object owner) { this.owner = owner; }
        public object Parent => owner;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public MAPIFolder this[object Index] => Index is int i ? base[i - 1] : Find(f => f.Name == (string)Index) ?? throw new COMException("The folder does not exist: " + Index);
        public MAPIFolder Item(object Index) => this[Index];
        public MAPIFolder Add(string Name, object Type = null) => owner is FolderClass f ? f.AddFolder(Name) : throw new COMException("Cannot add a folder here.");
        public MAPIFolder GetFirst() { enumerator = 0; return GetNext(); }
        public MAPIFolder GetNext() => enumerator < Count ? base[enumerator++] : null;
    }

    /// <summary>The items of a folder; ItemAdd/ItemChange/ItemRemove as Outlook raises them.</summary>
    public class ItemsClass : Items
    {
        readonly ApplicationClass app;
        readonly FolderClass folder;
        internal readonly List<MailItemClass> List = new List<MailItemClass>();
        int cursor;

        public ItemsClass(ApplicationClass app, FolderClass folder) { this.app = app; this.folder = folder; }

        public Application Application => app;
        public OlObjectClass Class => OlObjectClass.olItems;
        public NameSpace Session => folder?.Session;
        public object Parent => folder;
        public int Count => List.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public object this[object Index] => Item(Index);
        public object Item(object Index) => Index is int i ? List[i - 1] : List.FirstOrDefault(m => m.Subject == (string)Index);

        public object Add(object Type = null)
        {
            var mail = new MailItemClass(app, folder);
            return mail;
        }

        internal void AddItem(MailItemClass mail)
        {
            if (List.Contains(mail))
            {
                ItemChange?.Invoke(mail);
                return;
            }
            List.Add(mail);
            ItemAdd?.Invoke(mail);
        }

        internal void RemoveItem(MailItemClass mail)
        {
            if (List.Remove(mail))
                ItemRemove?.Invoke();
        }

        public object GetFirst() { cursor = 0; return GetNext(); }
        public object GetNext() => cursor < List.Count ? List[cursor++] : null;

        static readonly Regex filterRx = new Regex(@"^\s*\[(?<p>[A-Za-z]+)\]\s*=\s*(?<q>['""])(?<v>.*)\k<q>\s*$");

        /// <summary>Filters "[Property] = 'value'" (or with double quotes), as Outlook's Restrict/Find do for that form.</summary>
        IEnumerable<MailItemClass> Filter(string filter)
        {
            var m = filterRx.Match(filter ?? "");
            if (!m.Success)
                throw new COMException("Cannot parse condition. Error at \"" + filter + "\".");
            var quote = m.Groups["q"].Value;
            var value = m.Groups["v"].Value.Replace(quote + quote, quote);
            var prop = typeof(MailItemClass).GetProperty(m.Groups["p"].Value) ?? throw new COMException("Unknown property: " + m.Groups["p"].Value);
            return List.Where(i => string.Equals(Convert.ToString(prop.GetValue(i), CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        List<MailItemClass> found;
        public object Find(string Filter)
        {
            found = this.Filter(Filter).ToList();
            cursor = 0;
            return FindNext();
        }
        public object FindNext() => found != null && cursor < found.Count ? found[cursor++] : null;

        public Items Restrict(string Filter)
        {
            var result = new ItemsClass(app, null);
            result.List.AddRange(this.Filter(Filter));
            return result;
        }

        public void Sort(string Property, object Descending = null)
        {
            var prop = typeof(MailItemClass).GetProperty(Property.Trim('[', ']'));
            if (prop == null)
                return;
            var sorted = List.OrderBy(i => prop.GetValue(i)).ToList();
            if (Descending is bool d && d)
                sorted.Reverse();
            List.Clear();
            List.AddRange(sorted);
        }

        public void Remove(int Index) => List[Index - 1].Delete();

        public IEnumerator<object> GetEnumerator() => List.Cast<object>().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;
    }
}
