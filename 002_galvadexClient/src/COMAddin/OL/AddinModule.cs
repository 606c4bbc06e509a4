/*
 * Declares the state of an Add-in Express module that COM registers under the fixed GUID and
 * ProgID on its class attribute and that Outlook loads as an add-in. The fields fall into groups:
 * Outlook pane and form managers, classic command-bar toolbars and menus, ribbon tabs, groups,
 * menus and buttons, a backstage view, image lists and Windows Forms timers. Custom window message
 * IDs are defined relative to WM_USER so each stays in the private message range, and four of them
 * are public for use outside the class. The last fields hold run-time state: a welcome flag, a
 * window-subclassing object, a synchronisation object and an item-events object.
 */
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using AddinExpress.OL;

using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using System.Runtime.InteropServices;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    ///   Add-in Express Outlook Add-in Module
    /// </summary>
    [GuidAttribute("DD67443C-6E9D-439D-8EC0-3251F678ADA1"), ProgId("OutlookToolbar.AddinModule")]
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Icon edge lengths in pixels, 32 for large and 16 for small, the usual Office sizes for
        /// large and small toolbar and ribbon images.
        /// </summary>
        private const int bigIconSize = 32;
        private const int smallIconSize = 16;
        /// <summary>
        /// The same two sizes as PortalBrandingSize values, which pair with the pixel constants
        /// above by name: Icon16 goes with 16 and Icon32 goes with 32.
        /// </summary>
        private const PortalBrandingSize SmallPortalIconSize = PortalBrandingSize.Icon16;
        private const PortalBrandingSize LargePortalIconSize = PortalBrandingSize.Icon32;

        /// <summary>
        /// The Add-in Express forms manager and its items; each ADXOlFormsCollectionItem describes
        /// one custom pane that the manager embeds in Outlook explorer or inspector windows.
        /// </summary>
        private AddinExpress.OL.ADXOlFormsManager adxolfrmPanes;
        private AddinExpress.OL.ADXOlFormsCollectionItem paneInspectorDS;
        private AddinExpress.MSO.ADXOutlookAppEvents adxolEvents;
        /// <summary>
        /// Windows Forms timers raise Tick on the thread whose message loop created them, not on a
        /// thread-pool thread, which matters because Outlook object model calls are expected on the
        /// add-in's main thread.
        /// </summary>
        private System.Windows.Forms.Timer tmrInitialize;
        /// <summary>
        /// Command-bar objects build the classic toolbar and menu UI, which Add-in Express shows in
        /// Outlook versions that use command bars; the ribbon fields further down cover
        /// ribbon-based versions.
        /// </summary>
        private AddinExpress.MSO.ADXOlExplorerCommandBar ecbMainBar;
        private AddinExpress.ToolbarControls.ADXOutlookControlAdapter cadControlsAdapter;
        private AddinExpress.MSO.ADXOlExplorerCommandBar ecbStandard;
        private AddinExpress.MSO.ADXCommandBarButton scExplorerReply;
        private AddinExpress.MSO.ADXCommandBarButton scExplorerReplyAll;
        private AddinExpress.MSO.ADXCommandBarButton scExplorerForward;
        /// <summary>
        /// ADXBuiltInControl fields refer to existing Outlook controls instead of creating new
        /// ones, here the explorer's New, Reply, Reply All and Forward commands.
        /// </summary>
        private AddinExpress.MSO.ADXBuiltInControl bicExplorerNew;
        private AddinExpress.MSO.ADXBuiltInControl bicExplorerReply;
        private AddinExpress.MSO.ADXBuiltInControl bicExplorerReplyAll;
        private AddinExpress.MSO.ADXBuiltInControl bicExplorerForward;
        /// <summary>
        /// Declared internal, unlike the other pane items, so other classes in the add-in assembly
        /// can reach this explorer pane item directly.
        /// </summary>
        internal AddinExpress.OL.ADXOlFormsCollectionItem paneExplorerDS;
        private System.Windows.Forms.Timer tmrSelection;
        /// <summary>
        /// The class is COM-visible through its Guid and ProgId attributes; ComVisible(false) keeps
        /// this public PictureBox field out of what COM clients see.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible (false)]
        public PictureBox picDefaultPenIcon;
        private System.Windows.Forms.ImageList imlToolbarIcons;
        private AddinExpress.MSO.ADXCommandBarAdvancedControl adxCommandBarAdvancedControl2;
        private galvadex.Client.COMAddin.OL.Toolbars.ucExpButtonsBar expBtnBar;
        private AddinExpress.MSO.ADXOlExplorerMainMenu expMainMenu;
        private AddinExpress.MSO.ADXCommandBarPopup cbpGalvadex;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiHelpItem1;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiToggleToolbar;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiCheckForUpdates;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiReportBug;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiPreferences;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiHelpItem2;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiAbout;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiPolicies;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiInviteFriends;
        private AddinExpress.MSO.ADXBuiltInControl bicExplorerForwardItems;
        private AddinExpress.MSO.ADXBuiltInControl bicExplorerForwardAsAttach;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiAccounts;
        private AddinExpress.MSO.ADXCommandBarButton ecbmiRepOnline;
        private System.Windows.Forms.Timer tmrNewAdminMsg;
        private System.Windows.Forms.Timer tmrLockE1mActions;
        private System.Windows.Forms.ImageList imgRibbonIcons;

        /// <summary>
        /// Backstage view members add content to the File backstage of ribbon-based Outlook.
        /// </summary>
        private ADXBackstageView adxbGalvadex;
        private ADXBackstageTab adxBackstageTab1;
        private ADXBackstageGroup adxBackstageGroup1;
        private ADXBackstageLabelControl adxBackstageLabelControl1;
        private System.Windows.Forms.ImageList imlPenIcons;
        /// <summary>
        /// Ribbon tabs, groups, menus, separators and buttons; each tab either extends a built-in
        /// Outlook tab or adds a new one, depending on its own settings.
        /// </summary>
        private ADXRibbonTab rtabExtTabMail;
        private ADXRibbonGroup rgNewEmail2Group;
        private ADXRibbonTab rtabEmail2ExplorerTab;
        private ADXRibbonGroup adxRibbonGroup2;
        private ADXRibbonGroup adxRibbonGroup4;
        private ADXRibbonMenu rmnWebClient;
        private ADXRibbonButton adxrbInvite;
        private ADXRibbonButton adxrbEmail2Accounts;
        private ADXRibbonButton adxrbHelpItem1;
        private ADXRibbonSeparator adxRibbonSeparator1;
        private ADXRibbonButton adxrbCheckForUpdates;
        private ADXRibbonButton adxrbPreferences;
        private ADXRibbonMenu rmnHelp;
        private ADXRibbonButton adxrbLiveChat;
        private ADXRibbonButton adxrbHelpItem2;
        private ADXRibbonButton adxrbAbout;
        private ADXRibbonButton adxrbReportError;
        private System.Windows.Forms.ImageList imlDefaultPenIcons;
        private ADXRibbonMenuSeparator adxRibbonMenuSeparator2;
        private ADXRibbonMenuSeparator adxRibbonMenuSeparator1;
        private ADXRibbonButton adxrbPolicies;
        private ADXRibbonButton adxrbWebClientAct1;
        private ADXRibbonButton adxrbWebClientAct2;
        private ADXRibbonButton adxrbWebClientAct3;
        private ADXRibbonMenu adxrmWebClientEmail1;
        private ADXRibbonButton adxrbWebClientAct4;
        private ADXRibbonButton adxrbWebClientAct5;
        private ADXRibbonButton adxrbWebClientAct6;
        private ADXRibbonButton adxrbWebClientAct7;
        private ADXRibbonButton adxrbWebClientAct8;
        private ADXRibbonButton adxrbWebClientAct9;
        private ADXRibbonButton adxrbWebClientAct10;
        private ADXRibbonButton adxrbTest_MAPISMTPConversion;
        private ADXRibbonMenu rmnTests;
        private ADXRibbonButton adxrbHelpItem3;
        private ADXRibbonButton adxrbHelpItem4;
        private ADXRibbonButton adxrbHelpItem5;
        private ADXCommandBarButton ecbmiHelpItem3;
        private ADXCommandBarButton ecbmiHelpItem4;
        private ADXCommandBarButton ecbmiHelpItem5;
        private ADXRibbonTab rtabInspectorMessage;
        private ADXRibbonButton adxrbNewExplorerHomeTab;
        private ADXRibbonGroup adxrgSendSecure;
        private ADXRibbonButton adxrbSendSecure;
        private ADXRibbonButton adxrbProcessQueueAsync;
        private ADXRibbonMenu rmnAdvancedMenu;
        private ADXOlFormsCollectionItem paneReadingExplorerPanel;
        private ADXRibbonGroup adxRibbonGroup1;
        private ADXRibbonButton adxrbShareSecureFile;
        private ADXRibbonButton adxrbSendDocForApproval;
        private ADXRibbonTab rtabInsert;
        private ADXRibbonGroup adxRibbonGroup3;
        private ADXRibbonButton adxrbShareSecureFile2;
        private ADXRibbonButton adxrbSendDocForAproval2;
        private ADXRibbonButton adxrbShareFileExplorer;
        private ADXRibbonButton adxrbSendDocsForApprovalExplorer;
        private ADXRibbonSeparator adxRibbonSeparator3;
        private ADXRibbonSeparator adxRibbonSeparator2;
        private ADXRibbonSeparator adxRibbonSeparator4;
        private ADXRibbonButton adxrbShareFileExplorer2;
        private ADXRibbonButton adxrbSendDocsForApprovalExplorer2;
        private ADXRibbonTab tabExplorerCompose;
        private ADXRibbonGroup adxRibbonGroup5;
        private ADXRibbonButton adxrbShareFileExplorer3;
        private ADXRibbonButton adxrbSendDocsForApprovalExplorer3;
        private ADXRibbonGroup adxRibbonGroup6;
        private ADXOlFormsCollectionItem adxOlFormsCollectionItem1;
        private ADXOlFormsCollectionItem adxOlFormsCollectionItemBottomReadingPane;
        private ADXRibbonButton adxrbDebugOptions;
        private ADXRibbonButton adxrbClearData;
        private ADXRibbonButton adxrbNewPelleMexTab;

        #region Add-in Express automatic code

        private System.ComponentModel.IContainer components;

        private string _sADXVersion;
        private bool _bAutomationSessionNeedsConfiguration;

        #endregion

        bool welcomeShown = false;

        /// <summary>
        /// WM_USER (1024, 0x0400) is the Windows base for messages that a window class defines for
        /// itself; IDs below it belong to the system.
        /// </summary>
        private const int WM_USER = 1024;
        /// <summary>
        /// Custom IDs chain from here: 1024 + 1000 = 2024 for the toolbar update, then 2025 for the
        /// save-attachment dialog, 2026 for the IMAP message update, 2027 for the new message to
        /// the admin and 2028 for invoke-in-main-thread. Each ID must stay unique, so a new one
        /// takes the next offset rather than reusing an existing one.
        /// </summary>
        private const int WM_UPDATEEXPLORERTOOLBAR = WM_USER + 1000;
        /// <summary>
        /// These four IDs are public so code outside the class can post or match them; the
        /// toolbar-update ID stays private.
        /// </summary>
        public const int WM_SAVEATTACHMENTDIALOG = WM_UPDATEEXPLORERTOOLBAR + 1;
        public const int WM_UPDATEIMAPMESSAGE = WM_UPDATEEXPLORERTOOLBAR + 2;
        public const int WM_CREATENEWE1MESSAGETOADMIN = WM_UPDATEEXPLORERTOOLBAR + 3;
        public const int WM_INVOKEINMAINTHREAD = WM_UPDATEEXPLORERTOOLBAR + 4;
        private const string TOOLBAR_VISIBLE = "1pS0S_98";

        /// <summary>
        /// Keeping the SubclassHwnd instance in a field holds a reference to it for as long as the
        /// module is alive, so the garbage collector cannot reclaim it during that time.
        /// </summary>
        SubclassHwnd wndProcOverride;
        private SyncObject _syncObject;
        private adxOlItemEvents _itemEvents;
    }

}
