// Stand-in for Outlook itself: the in-memory objects behind Microsoft.Office.Interop.Outlook's interfaces. One
// application with a MAPI namespace, one store (the profile's Exchange mailbox) with the default folders (Inbox, Sent Items, Drafts, Outbox,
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

        public NameSpace Session { get; }
        public string Name => "Outlook";
        public string Version { get; }
        public Explorers Explorers { get; }
        public Inspectors Inspectors { get; }
        public COMAddIns COMAddIns { get; } = new COMAddInsClass();
        public string ProductCode => "{00000000-0000-0000-0000-000000000000}";
        internal ExplorerClass activeExplorer;
        internal InspectorClass activeInspector;

        public Explorer ActiveExplorer() => activeExplorer ?? Explorers.Cast<Explorer>().FirstOrDefault();
        public Inspector ActiveInspector() => activeInspector;
        public object ActiveWindow() => (object)activeInspector ?? ActiveExplorer();

        public object CreateItem(OlItemType ItemType)
        {
            // Only mail items can be created in this stub. Real Outlook's CreateItem also creates
            // appointments, contacts, tasks, notes and the other OlItemType kinds, but here any
            // other type throws a COMException instead of returning an item.
            if (ItemType != OlItemType.olMailItem)
                throw new COMException("Only mail items are supported by this Outlook.");
            var ns = (NameSpaceClass)Session;
            return new MailItemClass(this, (FolderClass)ns.GetDefaultFolder(OlDefaultFolders.olFolderDrafts));
        }

        public NameSpace GetNamespace(string Type) => Type == "MAPI" ? Session : throw new COMException("Unknown namespace " + Type);

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit { add => quit += value; remove => quit -= value; }
        ApplicationEvents_11_QuitEventHandler quit;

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
        internal MailItem Deliver(MailItemClass mail)
        {
            var inbox = (FolderClass)Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            mail.MoveInto(inbox);
            mail.received = true;
            mail.ReceivedTime = DateTime.Now;
            return mail;
        }
    }

    /// <summary>The MAPI namespace: one profile, one Exchange account, its mailbox store.</summary>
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
            account = new AccountClass(userName, userAddress, store);
            Accounts = new AccountsClass(account);
            Stores = new StoresClass(store);
            Folders = new FoldersClass { store.Root };
        }

        public Application Application => app;
        public string CurrentProfileName { get; }
        public Recipient CurrentUser { get; }
        public Folders Folders { get; }
        public Accounts Accounts { get; }
        public Stores Stores { get; }
        public Store DefaultStore => store;
        public Categories Categories { get; } = new CategoriesClass();
        public SyncObjects SyncObjects { get; } = new SyncObjectsClass();
        /// <summary>An Exchange mailbox is used in cached mode, connected; a store of another kind has no Exchange.</summary>
        public OlExchangeConnectionMode ExchangeConnectionMode =>
            store.ExchangeStoreType == OlExchangeStoreType.olNotExchange ? OlExchangeConnectionMode.olNoExchange : OlExchangeConnectionMode.olCachedConnectedFull;
        /// <summary>The session's MAPI object: Redemption's RDOSession.MAPIOBJECT takes it to share the session.</summary>
        public object MAPIOBJECT => this;

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) =>
            store.GetDefaultFolder(FolderType) ?? throw new COMException("The folder does not exist: " + FolderType);

        public IEnumerable<FolderClass> AllFolders() => store.Root.SelfAndDescendants();

        /// <summary>
        /// The EntryIDStore argument is ignored here. The one store's folders are searched first,
        /// then the items open in inspectors, and a miss throws a COMException. Real Outlook uses
        /// the store ID to open the item from that store.
        /// </summary>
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
            return new AddressEntryClass(address.Item1, address.Item2);
        }

        public Recipient GetRecipientFromID(string EntryID)
        {
            var e = GetAddressEntryFromID(EntryID);
            return new RecipientClass(app, this, e.Name, e.Address, OlMailRecipientType.olTo) { resolved = true };
        }

        /// <summary>Nothing waits to be sent or received in this Outlook: the sync objects run at once.</summary>
        public void SendAndReceive(bool showProgressDialog) => SyncObjects.AppFolders.Start();
    }

    /// <summary>MAPI properties of an object: by tag (id in the high word), named properties by (set, name).</summary>
    public class MapiProps
    {
        public const string PS_INTERNET_HEADERS = "{00020386-0000-0000-C000-000000000046}";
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

        /// <summary>
        /// Only the proptag and string namespaces are understood here. Real Outlook's
        /// PropertyAccessor also takes id-namespace schema names and other DASL property names,
        /// which this stub rejects with a COMException.
        /// </summary>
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
        public PropertyAccessorClass(MapiProps props) { this.props = props; }
        public object GetProperty(string SchemaName) => props.Get(MapiProps.TagFromSchema(SchemaName));
        public void SetProperty(string SchemaName, object Value) => props.Set(MapiProps.TagFromSchema(SchemaName), Value);
    }

    /// <summary>The profile's mailbox: the user's primary Exchange mailbox.</summary>
    public class StoreClass : Store
    {
        readonly Dictionary<OlDefaultFolders, FolderClass> defaults = new Dictionary<OlDefaultFolders, FolderClass>();

        public StoreClass(ApplicationClass app, NameSpaceClass ns, string displayName)
        {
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
        public string DisplayName { get; }
        public string StoreID { get; }
        /// <summary>
        /// Every store in this stub reports itself as a primary Exchange mailbox. Real Outlook
        /// reports the store's actual kind, such as a PST file, public folders or a delegate
        /// mailbox. So the olNotExchange branch of NameSpace.ExchangeConnectionMode is not reached
        /// with this store.
        /// </summary>
        public OlExchangeStoreType ExchangeStoreType => OlExchangeStoreType.olPrimaryExchangeMailbox;
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) => defaults.TryGetValue(FolderType, out var f) ? f : null;
    }

    public class StoresClass : List<Store>, Stores
    {
        public StoresClass(Store store) { Add(store); }
    }

    public class AccountClass : Account
    {
        public AccountClass(string userName, string address, StoreClass store)
        {
            UserName = userName; SmtpAddress = address; DeliveryStore = store;
            DisplayName = address;
        }
        public string DisplayName { get; }
        public string UserName { get; }
        public string SmtpAddress { get; }
        public StoreClass DeliveryStore { get; }
    }

    public class AccountsClass : List<Account>, Accounts
    {
        public AccountsClass(Account account) { Add(account); }
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Account this[object Index] => base[(int)Index - 1];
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
        readonly NameSpaceClass ns;
        readonly FolderClass parent;
        internal readonly ItemsClass items;

        public FolderClass(ApplicationClass app, NameSpaceClass ns, StoreClass store, FolderClass parent, string name)
        {
            this.app = app;
            this.ns = ns;
            this.parent = parent;
            StoreObj = store;
            Name = name;
            EntryID = "00000000" + Ids.New();
            items = new ItemsClass();
            Folders = new FoldersClass();
        }

        public StoreClass StoreObj { get; }
        public IEnumerable<MailItemClass> ItemsList => items.List;
        public Application Application => app;
        public object Parent => (object)parent ?? ns;
        public string Name { get; set; }
        public string EntryID { get; }
        public string StoreID => StoreObj.StoreID;
        public string FolderPath => parent == null ? "\\\\" + Name : parent.FolderPath + "\\" + Name;
        public string FullFolderPath => FolderPath;
        public OlItemType DefaultItemType => OlItemType.olMailItem;
        public Items Items => items;
        public Folders Folders { get; }

        internal FolderClass AddFolder(string name)
        {
            var f = new FolderClass(app, ns, StoreObj, this, name);
            ((FoldersClass)Folders).Add(f);
            return f;
        }

        public IEnumerable<FolderClass> SelfAndDescendants() =>
            new[] { this }.Concat(Folders.Cast<FolderClass>().SelectMany(f => f.SelfAndDescendants()));

        public override string ToString() => FolderPath;
    }

    public class FoldersClass : List<MAPIFolder>, Folders
    {
        [System.Runtime.CompilerServices.IndexerName("_Default")] public MAPIFolder this[object Index] => Index is int i ? base[i - 1] : Find(f => f.Name == (string)Index) ?? throw new COMException("The folder does not exist: " + Index);
    }

    /// <summary>The items of a folder; ItemAdd/ItemChange/ItemRemove as Outlook raises them.</summary>
    public class ItemsClass : Items
    {
        internal readonly List<MailItemClass> List = new List<MailItemClass>();

                public int Count => List.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public object this[object Index] => Item(Index);
        public object Item(object Index) => Index is int i ? List[i - 1] : List.FirstOrDefault(m => m.Subject == (string)Index);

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

        static readonly Regex filterRx = new Regex(@"^\s*\[(?<p>[A-Za-z]+)\]\s*=\s*(?<q>['""])(?<v>.*)\k<q>\s*$");

        /// <summary>Filters "[Property] = 'value'" (or with double quotes), as Outlook's Restrict does for that form.</summary>
        IEnumerable<MailItemClass> Filter(string filter)
        {
            // Restrict here accepts only a single equality on one MailItem property, "[Name] =
            // 'value'", with a doubled quote as the escape. The value is compared as an
            // invariant-culture string, ignoring case. Real Outlook's Restrict also takes
            // comparison operators, And/Or/Not, date values and @SQL= DASL filters, all of which
            // throw here.
            var m = filterRx.Match(filter ?? "");
            if (!m.Success)
                throw new COMException("Cannot parse condition. Error at \"" + filter + "\".");
            var quote = m.Groups["q"].Value;
            var value = m.Groups["v"].Value.Replace(quote + quote, quote);
            var prop = typeof(MailItemClass).GetProperty(m.Groups["p"].Value) ?? throw new COMException("Unknown property: " + m.Groups["p"].Value);
            return List.Where(i => string.Equals(Convert.ToString(prop.GetValue(i), CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public Items Restrict(string Filter)
        {
            var result = new ItemsClass();
            result.List.AddRange(this.Filter(Filter));
            return result;
        }

        public void Remove(int Index) => List[Index - 1].Delete();

        public IEnumerator<object> GetEnumerator() => List.Cast<object>().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;
    }
}
