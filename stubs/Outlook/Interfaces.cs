// Stand-in for Microsoft.Office.Interop.Outlook: the interfaces, coclass interfaces and events the add-in uses
// (names and shapes as Outlook's primary interop assembly has them). The in-memory objects are in Objects.cs.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        NameSpace Session { get; }
        string Name { get; }
        string Version { get; }
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        Microsoft.Office.Core.COMAddIns COMAddIns { get; }
        string ProductCode { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        dynamic ActiveWindow();
        dynamic CreateItem(OlItemType ItemType);
        NameSpace GetNamespace(string Type);
    }

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_QuitEventHandler();

    /// <summary>
    /// Outlook's ApplicationEvents_11_Event also has events such as Startup, NewMail, NewMailEx and
    /// Reminder; only ItemSend and Quit are declared here.
    /// </summary>
    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_QuitEventHandler Quit;
    }

    public interface Application : _Application, ApplicationEvents_11_Event { }

    public interface _NameSpace
    {
        string CurrentProfileName { get; }
        Recipient CurrentUser { get; }
        Folders Folders { get; }
        Accounts Accounts { get; }
        SyncObjects SyncObjects { get; }
        OlExchangeConnectionMode ExchangeConnectionMode { get; }
        dynamic MAPIOBJECT { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null);
        Recipient GetRecipientFromID(string EntryID);
        void SendAndReceive(bool showProgressDialog);
    }
    public interface NameSpace : _NameSpace { }

    public interface MAPIFolder
    {
        dynamic Parent { get; }
        string Name { get; set; }
        string EntryID { get; }
        string StoreID { get; }
        string FolderPath { get; }
        string FullFolderPath { get; }
        OlItemType DefaultItemType { get; }
        Items Items { get; }
        Folders Folders { get; }
    }
    public interface Folder : MAPIFolder { }

    /// <summary>
    /// Outlook's collection interfaces implement only the non-generic IEnumerable, so foreach
    /// yields object and LINQ needs Cast&lt;T&gt;() there; this and the other collections here are
    /// typed IEnumerable&lt;T&gt;, so code that skips the cast compiles against the stub but not
    /// against Outlook.
    /// </summary>
    public interface _Folders : System.Collections.Generic.IEnumerable<MAPIFolder>
    {
        [System.Runtime.CompilerServices.IndexerName("_Default")] MAPIFolder this[object Index] { get; }
    }
    public interface Folders : _Folders { }

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();

    public interface _Items : System.Collections.Generic.IEnumerable<object>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] dynamic this[object Index] { get; }
        dynamic Item(object Index);
        Items Restrict(string Filter);
        void Remove(int Index);
    }
    public interface ItemsEvents_Event
    {
        event ItemsEvents_ItemAddEventHandler ItemAdd;
        event ItemsEvents_ItemChangeEventHandler ItemChange;
        event ItemsEvents_ItemRemoveEventHandler ItemRemove;
    }
    public interface Items : _Items, ItemsEvents_Event { }

    /// <summary>What every Outlook item has (Outlook's own base of items).</summary>
    public interface _DocumentItem
    {
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string EntryID { get; }
        bool Saved { get; }
        bool Sent { get; }
        string Categories { get; set; }
        Attachments Attachments { get; }
        UserProperties UserProperties { get; }
        PropertyAccessor PropertyAccessor { get; }
        Inspector GetInspector { get; }
        dynamic MAPIOBJECT { get; }
        void Save();
        void Close(OlInspectorClose SaveMode);
        void Display(object Modal = null);
        void Delete();
    }

    /// <summary>
    /// In Outlook, _MailItem does not derive from _DocumentItem (the interface of document items)
    /// and declares its own members, among them UnRead, Move, ReceivedByName and Application, which
    /// are missing here; code that treats a mail item as _DocumentItem compiles only against this
    /// stub.
    /// </summary>
    public interface _MailItem : _DocumentItem
    {
        new string Subject { get; set; }
        new string Body { get; set; }
        string HTMLBody { get; set; }
        OlBodyFormat BodyFormat { get; set; }
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        Recipients Recipients { get; }
        Recipients ReplyRecipients { get; }
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string SenderEmailType { get; }
        AddressEntry Sender { get; set; }
        Account SendUsingAccount { get; set; }
        DateTime SentOn { get; }
        DateTime ReceivedTime { get; }
        string ReceivedByEntryID { get; }
        string ConversationTopic { get; }
        string ConversationIndex { get; }
        MAPIFolder SaveSentMessageFolder { get; set; }
        bool ReadReceiptRequested { get; set; }
        bool OriginatorDeliveryReportRequested { get; set; }
        MailItem Reply();
        MailItem ReplyAll();
        MailItem Forward();
        void Send();
    }

    public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_ReplyEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ReplyAllEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ForwardEventHandler(object Forward, ref bool Cancel);
    public delegate void ItemEvents_10_BeforeDeleteEventHandler(object Item, ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_CustomPropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_BeforeAttachmentAddEventHandler(Attachment Attachment, ref bool Cancel);
    public delegate void ItemEvents_10_BeforeAutoSaveEventHandler(ref bool Cancel);

    /// <summary>
    /// Outlook's ItemEvents_10_Event also has events such as Open, Read, Send, Unload and
    /// AttachmentAdd; only these ten are declared here.
    /// </summary>
    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_CloseEventHandler Close;
        event ItemEvents_10_WriteEventHandler Write;
        event ItemEvents_10_ReplyEventHandler Reply;
        event ItemEvents_10_ReplyAllEventHandler ReplyAll;
        event ItemEvents_10_ForwardEventHandler Forward;
        event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        event ItemEvents_10_CustomPropertyChangeEventHandler CustomPropertyChange;
        event ItemEvents_10_BeforeAttachmentAddEventHandler BeforeAttachmentAdd;
        event ItemEvents_10_BeforeAutoSaveEventHandler BeforeAutoSave;
    }
    public interface MailItem : _MailItem, ItemEvents_10_Event { }

    public interface Recipients : System.Collections.Generic.IEnumerable<Recipient>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Recipient this[object Index] { get; }
        Recipient Item(object Index);
        Recipient Add(string Name);
        void Remove(int Index);
        bool ResolveAll();
    }
    public interface Recipient
    {
        string Name { get; }
        string Address { get; }
        AddressEntry AddressEntry { get; set; }
        string EntryID { get; }
        int Index { get; }
        int Type { get; set; }
        bool Resolved { get; }
        bool Resolve();
        void Delete();
    }

    public interface AddressEntry
    {
        string Address { get; set; }
        string Name { get; set; }
        string Type { get; set; }
        string ID { get; }
        OlAddressEntryUserType AddressEntryUserType { get; }
        dynamic MAPIOBJECT { get; }
        ExchangeUser GetExchangeUser();
    }
    public interface ExchangeUser : AddressEntry
    {
        string PrimarySmtpAddress { get; }
    }

    // Declared by COlState.Init and never filled: only the types are used.
    public interface AddressEntries
    {
    }

    /// <summary>
    /// AddressList and AddressLists declare no members here, unlike Outlook's, which have members
    /// such as Name, AddressEntries, Count and Item.
    /// </summary>
    public interface AddressList
    {
    }

    public interface AddressLists
    {
    }

    public interface Attachments : System.Collections.Generic.IEnumerable<Attachment>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Attachment this[object Index] { get; }
        Attachment Item(object Index);
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
        void Remove(int Index);
    }
    public interface Attachment
    {
        string DisplayName { get; set; }
        string FileName { get; }
        string PathName { get; }
        int Index { get; }
        int Position { get; set; }
        int Size { get; }
        OlAttachmentType Type { get; }
        PropertyAccessor PropertyAccessor { get; }
        void SaveAsFile(string Path);
        void Delete();
    }

    public interface UserProperties : System.Collections.Generic.IEnumerable<UserProperty>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] UserProperty this[object Index] { get; }
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
        UserProperty Find(string Name, object Custom = null);
    }
    public interface UserProperty
    {
        string Name { get; }
        OlUserPropertyType Type { get; }
        dynamic Value { get; set; }
        void Delete();
    }

    /// <summary>
    /// Outlook's _PropertyAccessor also has GetProperties, SetProperties, DeleteProperty,
    /// BinaryToString and StringToBinary; only GetProperty and SetProperty are declared here.
    /// </summary>
    public interface _PropertyAccessor
    {
        dynamic GetProperty(string SchemaName);
        void SetProperty(string SchemaName, object Value);
    }
    public interface PropertyAccessor : _PropertyAccessor { }

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    public delegate void ExplorerEvents_10_CloseEventHandler();
    public delegate void ExplorerEvents_10_ActivateEventHandler();
    public delegate void ExplorerEvents_10_InlineResponseEventHandler(object Item);
    public delegate void ExplorerEvents_10_InlineResponseCloseEventHandler();

    public interface _Explorer
    {
        NameSpace Session { get; }
        MAPIFolder CurrentFolder { get; set; }
        Selection Selection { get; }
        OlWindowState WindowState { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        dynamic ActiveInlineResponse { get; }
        void Activate();
        bool IsPaneVisible(OlPane Pane);
    }
    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        event ExplorerEvents_10_CloseEventHandler Close;
        event ExplorerEvents_10_ActivateEventHandler Activate;
        event ExplorerEvents_10_InlineResponseEventHandler InlineResponse;
        event ExplorerEvents_10_InlineResponseCloseEventHandler InlineResponseClose;
    }
    public interface Explorer : _Explorer, ExplorerEvents_10_Event { }

    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
    public interface _Explorers : System.Collections.Generic.IEnumerable<Explorer>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Explorer this[object Index] { get; }
        Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal);
    }
    public interface ExplorersEvents_Event { event ExplorersEvents_NewExplorerEventHandler NewExplorer; }
    public interface Explorers : _Explorers, ExplorersEvents_Event { }
    public enum OlFolderDisplayMode { olFolderDisplayNormal = 0, olFolderDisplayFolderOnly = 1, olFolderDisplayNoNavigation = 2 }

    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorEvents_10_ActivateEventHandler();
    public interface _Inspector
    {
        dynamic CurrentItem { get; }
        OlWindowState WindowState { get; set; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        void Close(OlInspectorClose SaveMode);
    }
    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
        event InspectorEvents_10_ActivateEventHandler Activate;
    }
    public interface Inspector : _Inspector, InspectorEvents_10_Event { }

    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public interface _Inspectors : System.Collections.Generic.IEnumerable<Inspector>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Inspector this[object Index] { get; }
    }
    public interface InspectorsEvents_Event { event InspectorsEvents_NewInspectorEventHandler NewInspector; }
    public interface Inspectors : _Inspectors, InspectorsEvents_Event { }

    public interface Selection : System.Collections.Generic.IEnumerable<object>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] dynamic this[object Index] { get; }
    }

    public interface _Account
    {
        string SmtpAddress { get; }
    }
    public interface Account : _Account { }
    public interface _Accounts : System.Collections.Generic.IEnumerable<Account>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Account this[object Index] { get; }
    }
    public interface Accounts : _Accounts { }

    /// <summary>
    /// _Store, _Stores, _Categories and _Category are empty here, while Outlook's have members such
    /// as DisplayName and StoreID for stores and Name and Color for categories.
    /// </summary>
    public interface _Store
    {
    }
    public interface Store : _Store { }
    public interface _Stores : System.Collections.Generic.IEnumerable<Store>
    {
    }
    public interface Stores : _Stores { }

    public interface _Categories : System.Collections.Generic.IEnumerable<Category>
    {
    }
    public interface Categories : _Categories { }
    public interface _Category
    {
    }
    public interface Category : _Category { }
    public delegate void SyncObjectEvents_SyncEndEventHandler();
    public interface _SyncObject
    {
        void Start();
    }
    public interface SyncObjectEvents_Event
    {
        event SyncObjectEvents_SyncEndEventHandler SyncEnd;
    }
    public interface SyncObject : _SyncObject, SyncObjectEvents_Event { }
    public interface SyncObjects : System.Collections.Generic.IEnumerable<SyncObject>
    {
        SyncObject AppFolders { get; }
    }
}
