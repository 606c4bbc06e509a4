// Stand-in for Microsoft.Office.Interop.Outlook: the interfaces, coclass interfaces and events the add-in uses
// (names and shapes as Outlook's primary interop assembly has them). The in-memory objects are in Objects.cs.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        _Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string Name { get; }
        string Version { get; }
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        Microsoft.Office.Core.COMAddIns COMAddIns { get; }
        Microsoft.Office.Core.Assistant Assistant { get; }
        string ProductCode { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        dynamic ActiveWindow();
        dynamic CreateItem(OlItemType ItemType);
        NameSpace GetNamespace(string Type);
        void Quit();
    }

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_QuitEventHandler();
    public delegate void ApplicationEvents_11_StartupEventHandler();

    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_QuitEventHandler Quit;
        event ApplicationEvents_11_StartupEventHandler Startup;
    }

    public interface Application : _Application, ApplicationEvents_11_Event { }

    public interface _NameSpace
    {
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string Type { get; }
        string CurrentProfileName { get; }
        Recipient CurrentUser { get; }
        Folders Folders { get; }
        Accounts Accounts { get; }
        Stores Stores { get; }
        Store DefaultStore { get; }
        Categories Categories { get; }
        SyncObjects SyncObjects { get; }
        OlExchangeConnectionMode ExchangeConnectionMode { get; }
        string ExchangeMailboxServerName { get; }
        string ExchangeMailboxServerVersion { get; }
        dynamic MAPIOBJECT { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null);
        Recipient CreateRecipient(string RecipientName);
        Recipient GetRecipientFromID(string EntryID);
        void SendAndReceive(bool showProgressDialog);
        AddressEntry GetAddressEntryFromID(string ID);
        void Logon(object Profile = null, object Password = null, object ShowDialog = null, object NewSession = null);
    }
    public interface NameSpace : _NameSpace { }

    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);

    public interface MAPIFolder
    {
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string Name { get; set; }
        string EntryID { get; }
        string StoreID { get; }
        string FolderPath { get; }
        string FullFolderPath { get; }
        string Description { get; set; }
        OlItemType DefaultItemType { get; }
        string DefaultMessageClass { get; }
        Items Items { get; }
        Folders Folders { get; }
        Store Store { get; }
        int UnReadItemCount { get; }
        bool ShowItemCount { get; }
        dynamic MAPIOBJECT { get; }
        void Display();
        void Delete();
        MAPIFolder CopyTo(MAPIFolder DestinationFolder);
    }
    public interface Folder : MAPIFolder { }

    public interface _Folders : System.Collections.Generic.IEnumerable<MAPIFolder>
    {
        int Count { get; }
        dynamic Parent { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] MAPIFolder this[object Index] { get; }
        MAPIFolder Item(object Index);
        MAPIFolder Add(string Name, object Type = null);
        MAPIFolder GetFirst();
    }
    public interface Folders : _Folders { }

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();

    public interface _Items : System.Collections.Generic.IEnumerable<object>
    {
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] dynamic this[object Index] { get; }
        dynamic Item(object Index);
        dynamic Add(object Type = null);
        dynamic GetFirst();
        dynamic Find(string Filter);
        Items Restrict(string Filter);
        void Sort(string Property, object Descending = null);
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
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string EntryID { get; }
        string MessageClass { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        bool Saved { get; }
        bool Sent { get; }
        int Size { get; }
        DateTime CreationTime { get; }
        DateTime LastModificationTime { get; }
        Attachments Attachments { get; }
        UserProperties UserProperties { get; }
        ItemProperties ItemProperties { get; }
        string Categories { get; set; }
        PropertyAccessor PropertyAccessor { get; }
        Inspector GetInspector { get; }
        dynamic MAPIOBJECT { get; }
        void Save();
        void SaveAs(string Path, object Type = null);
        void Close(OlInspectorClose SaveMode);
        void Display(object Modal = null);
        void Delete();
        dynamic Copy();
        dynamic Move(MAPIFolder DestFldr);
    }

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
        string ReplyRecipientNames { get; }
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string SenderEmailType { get; }
        AddressEntry Sender { get; set; }
        Account SendUsingAccount { get; set; }
        string SentOnBehalfOfName { get; set; }
        DateTime SentOn { get; }
        DateTime ReceivedTime { get; }
        string ReceivedByName { get; }
        string ReceivedByEntryID { get; }
        string ConversationID { get; }
        string ConversationTopic { get; }
        string ConversationIndex { get; }
        OlImportance Importance { get; set; }
        OlSensitivity Sensitivity { get; set; }
        bool UnRead { get; set; }
        bool Submitted { get; }
        bool DeleteAfterSubmit { get; set; }
        bool IsConflict { get; }
        int InternetCodepage { get; set; }
        object RTFBody { get; set; }
        MAPIFolder SaveSentMessageFolder { get; set; }
        bool ReadReceiptRequested { get; set; }
        bool OriginatorDeliveryReportRequested { get; set; }
        MailItem Reply();
        MailItem ReplyAll();
        MailItem Forward();
        void Send();
    }

    public delegate void ItemEvents_10_OpenEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_ReplyEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ReplyAllEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ForwardEventHandler(object Forward, ref bool Cancel);
    public delegate void ItemEvents_10_BeforeDeleteEventHandler(object Item, ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_CustomPropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_BeforeAttachmentAddEventHandler(Attachment Attachment, ref bool Cancel);
    public delegate void ItemEvents_10_BeforeAutoSaveEventHandler(ref bool Cancel);

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_OpenEventHandler Open;
        event ItemEvents_10_CloseEventHandler Close;
        event ItemEvents_10_WriteEventHandler Write;
        event ItemEvents_10_SendEventHandler Send;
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
        Application Application { get; }
        dynamic Parent { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Recipient this[object Index] { get; }
        Recipient Item(object Index);
        Recipient Add(string Name);
        void Remove(int Index);
        bool ResolveAll();
    }
    public interface Recipient
    {
        Application Application { get; }
        dynamic Parent { get; }
        string Name { get; }
        string Address { get; }
        AddressEntry AddressEntry { get; set; }
        string EntryID { get; }
        int Index { get; }
        int Type { get; set; }
        bool Resolved { get; }
        PropertyAccessor PropertyAccessor { get; }
        bool Resolve();
        void Delete();
    }

    public interface AddressEntry
    {
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string Address { get; set; }
        string Name { get; set; }
        string Type { get; set; }
        string ID { get; }
        int DisplayType { get; }
        OlAddressEntryUserType AddressEntryUserType { get; }
        PropertyAccessor PropertyAccessor { get; }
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
        int Count { get; }
    }

    public interface AddressList
    {
        string Name { get; }
    }

    public interface AddressLists
    {
        int Count { get; }
    }

    public interface Attachments : System.Collections.Generic.IEnumerable<Attachment>
    {
        Application Application { get; }
        dynamic Parent { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Attachment this[object Index] { get; }
        Attachment Item(object Index);
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
        void Remove(int Index);
    }
    public interface Attachment
    {
        Application Application { get; }
        OlObjectClass Class { get; }
        dynamic Parent { get; }
        string DisplayName { get; set; }
        string FileName { get; }
        string PathName { get; }
        int Index { get; }
        int Position { get; set; }
        int Size { get; }
        OlAttachmentType Type { get; }
        PropertyAccessor PropertyAccessor { get; }
        dynamic MAPIOBJECT { get; }
        void SaveAsFile(string Path);
        void Delete();
    }

    public interface UserProperties : System.Collections.Generic.IEnumerable<UserProperty>
    {
        dynamic Parent { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] UserProperty this[object Index] { get; }
        UserProperty Item(object Index);
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
        UserProperty Find(string Name, object Custom = null);
        void Remove(int Index);
    }
    public interface UserProperty
    {
        dynamic Parent { get; }
        string Name { get; }
        OlUserPropertyType Type { get; }
        dynamic Value { get; set; }
        void Delete();
    }
    public interface ItemProperties : System.Collections.Generic.IEnumerable<ItemProperty>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] ItemProperty this[object Index] { get; }
        ItemProperty Item(object Index);
    }
    public interface ItemProperty
    {
        string Name { get; }
        dynamic Value { get; set; }
    }

    public interface _PropertyAccessor
    {
        dynamic Parent { get; }
        dynamic GetProperty(string SchemaName);
        void SetProperty(string SchemaName, object Value);
        object GetProperties(object SchemaNames);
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
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        MAPIFolder CurrentFolder { get; set; }
        Selection Selection { get; }
        string Caption { get; }
        OlWindowState WindowState { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        dynamic ActiveInlineResponse { get; }
        object ActiveInlineResponseWordEditor { get; }
        void Activate();
        void Close();
        void Display();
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
        Application Application { get; }
        dynamic Parent { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Explorer this[object Index] { get; }
        Explorer Item(object Index);
        Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal);
    }
    public interface ExplorersEvents_Event { event ExplorersEvents_NewExplorerEventHandler NewExplorer; }
    public interface Explorers : _Explorers, ExplorersEvents_Event { }
    public enum OlFolderDisplayMode { olFolderDisplayNormal = 0, olFolderDisplayFolderOnly = 1, olFolderDisplayNoNavigation = 2 }

    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorEvents_10_ActivateEventHandler();
    public interface _Inspector
    {
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        dynamic CurrentItem { get; }
        string Caption { get; }
        OlEditorType EditorType { get; }
        object WordEditor { get; }
        OlWindowState WindowState { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        void Activate();
        void Close(OlInspectorClose SaveMode);
        void Display(object Modal = null);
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
        Application Application { get; }
        dynamic Parent { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Inspector this[object Index] { get; }
        Inspector Item(object Index);
        Inspector Add(object Item);
    }
    public interface InspectorsEvents_Event { event InspectorsEvents_NewInspectorEventHandler NewInspector; }
    public interface Inspectors : _Inspectors, InspectorsEvents_Event { }

    public interface Selection : System.Collections.Generic.IEnumerable<object>
    {
        Application Application { get; }
        dynamic Parent { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] dynamic this[object Index] { get; }
        dynamic Item(object Index);
    }

    public interface _Account
    {
        Application Application { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string DisplayName { get; }
        string UserName { get; }
        string SmtpAddress { get; }
        OlAccountType AccountType { get; }
        Store DeliveryStore { get; }
        AddressEntry CurrentUser { get; }
        OlExchangeConnectionMode ExchangeConnectionMode { get; }
    }
    public interface Account : _Account { }
    public interface _Accounts : System.Collections.Generic.IEnumerable<Account>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Account this[object Index] { get; }
        Account Item(object Index);
    }
    public interface Accounts : _Accounts { }

    public interface _Store
    {
        Application Application { get; }
        NameSpace Session { get; }
        dynamic Parent { get; }
        string DisplayName { get; }
        string StoreID { get; }
        string FilePath { get; }
        OlExchangeConnectionMode ExchangeStoreType { get; }
        PropertyAccessor PropertyAccessor { get; }
        MAPIFolder GetRootFolder();
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }
    public interface Store : _Store { }
    public interface _Stores : System.Collections.Generic.IEnumerable<Store>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Store this[object Index] { get; }
        Store Item(object Index);
    }
    public interface Stores : _Stores { }

    public interface _Categories : System.Collections.Generic.IEnumerable<Category>
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] Category this[object Index] { get; }
        Category Item(object Index);
        Category Add(string Name, object Color = null, object ShortcutKey = null);
        void Remove(object Index);
    }
    public interface Categories : _Categories { }
    public interface _Category
    {
        string Name { get; set; }
        OlCategoryColor Color { get; set; }
        string CategoryID { get; }
    }
    public interface Category : _Category { }

    public delegate void SyncObjectEvents_SyncStartEventHandler();
    public delegate void SyncObjectEvents_SyncEndEventHandler();
    public interface _SyncObject
    {
        string Name { get; }
        void Start();
        void Stop();
    }
    public interface SyncObjectEvents_Event
    {
        event SyncObjectEvents_SyncStartEventHandler SyncStart;
        event SyncObjectEvents_SyncEndEventHandler SyncEnd;
    }
    public interface SyncObject : _SyncObject, SyncObjectEvents_Event { }
    public interface SyncObjects : System.Collections.Generic.IEnumerable<SyncObject>
    {
        SyncObject AppFolders { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] SyncObject this[object Index] { get; }
        SyncObject Item(object Index);
    }
}
