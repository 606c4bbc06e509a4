namespace galvadex.Client.COMAddin.OL
{
    using AddinExpress.MSO;
    using AddinExpress.OL;
    using System.Drawing;
    
    
    /// <summary>
    ///    Represents the class for creating an Outlook add-in using the Add-in Express framework. 
    ///</summary>
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// 
        ///The method initializes the add-in's internal structures and controls
        ///
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxolfrmPanes = new AddinExpress.OL.ADXOlFormsManager(this.components);
            this.paneInspectorDS = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.paneExplorerDS = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.adxOlFormsCollectionItemBottomReadingPane = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.paneReadingExplorerPanel = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.adxOlFormsCollectionItem1 = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.adxolEvents = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
            this.tmrInitialize = new System.Windows.Forms.Timer(this.components);
            this.ecbMainBar = new AddinExpress.MSO.ADXOlExplorerCommandBar(this.components);
            this.adxCommandBarAdvancedControl2 = new AddinExpress.MSO.ADXCommandBarAdvancedControl(this.components);
            this.expBtnBar = new galvadex.Client.COMAddin.OL.Toolbars.ucExpButtonsBar();
            this.imlToolbarIcons = new System.Windows.Forms.ImageList(this.components);
            this.cadControlsAdapter = new AddinExpress.ToolbarControls.ADXOutlookControlAdapter(this.components);
            this.ecbStandard = new AddinExpress.MSO.ADXOlExplorerCommandBar(this.components);
            this.scExplorerReply = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.scExplorerReplyAll = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.scExplorerForward = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.bicExplorerNew = new AddinExpress.MSO.ADXBuiltInControl(this.components);
            this.bicExplorerReply = new AddinExpress.MSO.ADXBuiltInControl(this.components);
            this.bicExplorerReplyAll = new AddinExpress.MSO.ADXBuiltInControl(this.components);
            this.bicExplorerForward = new AddinExpress.MSO.ADXBuiltInControl(this.components);
            this.tmrSelection = new System.Windows.Forms.Timer(this.components);
            this.picDefaultPenIcon = new System.Windows.Forms.PictureBox();
            this.expMainMenu = new AddinExpress.MSO.ADXOlExplorerMainMenu(this.components);
            this.cbpGalvadex = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.ecbmiHelpItem1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiHelpItem2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiHelpItem3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiHelpItem4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiHelpItem5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiRepOnline = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiCheckForUpdates = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiReportBug = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiPreferences = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiAccounts = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiInviteFriends = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiToggleToolbar = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiPolicies = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ecbmiAbout = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.bicExplorerForwardItems = new AddinExpress.MSO.ADXBuiltInControl(this.components);
            this.bicExplorerForwardAsAttach = new AddinExpress.MSO.ADXBuiltInControl(this.components);
            this.tmrNewAdminMsg = new System.Windows.Forms.Timer(this.components);
            this.tmrLockE1mActions = new System.Windows.Forms.Timer(this.components);
            this.imgRibbonIcons = new System.Windows.Forms.ImageList(this.components);
            this.adxbGalvadex = new AddinExpress.MSO.ADXBackstageView(this.components);
            this.adxBackstageTab1 = new AddinExpress.MSO.ADXBackstageTab(this.components);
            this.adxBackstageGroup1 = new AddinExpress.MSO.ADXBackstageGroup(this.components);
            this.adxBackstageLabelControl1 = new AddinExpress.MSO.ADXBackstageLabelControl(this.components);
            this.imlPenIcons = new System.Windows.Forms.ImageList(this.components);
            this.rtabExtTabMail = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.rgNewEmail2Group = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxrbNewExplorerHomeTab = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.imlDefaultPenIcons = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonSeparator4 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxrbShareFileExplorer2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbSendDocsForApprovalExplorer2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.rtabEmail2ExplorerTab = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxrbNewPelleMexTab = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroup4 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.rmnWebClient = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxrbWebClientAct1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct9 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbWebClientAct10 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrmWebClientEmail1 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonSeparator3 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxrbShareFileExplorer = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbSendDocsForApprovalExplorer = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator2 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxrbEmail2Accounts = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbPreferences = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.rmnHelp = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxrbHelpItem1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbHelpItem2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbHelpItem3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbHelpItem4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbHelpItem5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbLiveChat = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonMenuSeparator2 = new AddinExpress.MSO.ADXRibbonMenuSeparator(this.components);
            this.adxrbPolicies = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.rmnTests = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxrbTest_MAPISMTPConversion = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonMenuSeparator1 = new AddinExpress.MSO.ADXRibbonMenuSeparator(this.components);
            this.rmnAdvancedMenu = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxrbProcessQueueAsync = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbClearData = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbInvite = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbCheckForUpdates = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator1 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxrbReportError = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbDebugOptions = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.rtabInspectorMessage = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxrgSendSecure = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxrbSendSecure = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxrbShareSecureFile = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbSendDocForApproval = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.rtabInsert = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup6 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxrbShareSecureFile2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbSendDocForAproval2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroup3 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.tabExplorerCompose = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup5 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxrbShareFileExplorer3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxrbSendDocsForApprovalExplorer3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picDefaultPenIcon)).BeginInit();
            // 
            // adxolfrmPanes
            // 
            this.adxolfrmPanes.Items.Add(this.paneInspectorDS);
            this.adxolfrmPanes.Items.Add(this.paneExplorerDS);
            this.adxolfrmPanes.Items.Add(this.adxOlFormsCollectionItemBottomReadingPane);
            this.adxolfrmPanes.Items.Add(this.paneReadingExplorerPanel);
            this.adxolfrmPanes.Items.Add(this.adxOlFormsCollectionItem1);
            this.adxolfrmPanes.ADXNewInspector += new AddinExpress.OL.ADXOlFormsManager.NewInspector_EventHandler(this.adxolfrmPanes_ADXNewInspector);
            this.adxolfrmPanes.ADXBeforeFormInstanceCreate += new AddinExpress.OL.ADXOlFormsManager.BeforeFormInstanceCreate_EventHandler(this.adxolfrmPanes_ADXBeforeFormInstanceCreate);
            this.adxolfrmPanes.ADXReadingPaneHide += new AddinExpress.OL.ADXOlFormsManager.ReadingPaneHide_EventHandler(this.adxolfrmPanes_ADXReadingPaneHide);
            this.adxolfrmPanes.ADXReadingPaneShow += new AddinExpress.OL.ADXOlFormsManager.ReadingPaneShow_EventHandler(this.adxolfrmPanes_ADXReadingPaneShow);
            this.adxolfrmPanes.OnError += new AddinExpress.OL.ADXOlFormsManager.Error_EventHandler(this.adxolfrmPanes_OnError);
            this.adxolfrmPanes.SetOwner(this);
            // 
            // paneInspectorDS
            // 
            this.paneInspectorDS.FormClassName = "galvadex.Client.COMAddin.OL.olfrmInspectorDS";
            this.paneInspectorDS.InspectorItemTypes = ((AddinExpress.OL.ADXOlInspectorItemTypes)(512));
            this.paneInspectorDS.InspectorLayout = ((AddinExpress.OL.ADXOlInspectorLayout)(3));
            this.paneInspectorDS.IsHiddenStateAllowed = false;
            this.paneInspectorDS.Splitter = ((AddinExpress.OL.ADXOlSplitterBehavior)(0));
            // 
            // paneExplorerDS
            // 
            this.paneExplorerDS.Cached = ((AddinExpress.OL.ADXOlCachingStrategy)(2));
            this.paneExplorerDS.ExplorerItemTypes = ((AddinExpress.OL.ADXOlExplorerItemTypes)(1));
            this.paneExplorerDS.ExplorerLayout = ((AddinExpress.OL.ADXOlExplorerLayout)(13));
            this.paneExplorerDS.FormClassName = "galvadex.Client.COMAddin.OL.olfrmExplorerDS";
            this.paneExplorerDS.IsHiddenStateAllowed = false;
            this.paneExplorerDS.Splitter = ((AddinExpress.OL.ADXOlSplitterBehavior)(0));
            // 
            // adxOlFormsCollectionItemBottomReadingPane
            // 
            this.adxOlFormsCollectionItemBottomReadingPane.Cached = ((AddinExpress.OL.ADXOlCachingStrategy)(2));
            this.adxOlFormsCollectionItemBottomReadingPane.ExplorerItemTypes = ((AddinExpress.OL.ADXOlExplorerItemTypes)(1));
            this.adxOlFormsCollectionItemBottomReadingPane.ExplorerLayout = ((AddinExpress.OL.ADXOlExplorerLayout)(11));
            this.adxOlFormsCollectionItemBottomReadingPane.FormClassName = "galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm";
            this.adxOlFormsCollectionItemBottomReadingPane.InspectorItemTypes = ((AddinExpress.OL.ADXOlInspectorItemTypes)(512));
            this.adxOlFormsCollectionItemBottomReadingPane.InspectorLayout = ((AddinExpress.OL.ADXOlInspectorLayout)(103));
            this.adxOlFormsCollectionItemBottomReadingPane.RegionBorder = ((AddinExpress.OL.ADXRegionBorderStyle)(0));
            // 
            // paneReadingExplorerPanel
            // 
            this.paneReadingExplorerPanel.Cached = ((AddinExpress.OL.ADXOlCachingStrategy)(2));
            this.paneReadingExplorerPanel.Enabled = false;
            this.paneReadingExplorerPanel.ExplorerItemTypes = ((AddinExpress.OL.ADXOlExplorerItemTypes)(1));
            this.paneReadingExplorerPanel.ExplorerLayout = ((AddinExpress.OL.ADXOlExplorerLayout)(11));
            this.paneReadingExplorerPanel.FormClassName = "galvadex.Client.COMAddin.OL.Panes.ExplorerReadingPaneForm";
            this.paneReadingExplorerPanel.InspectorMode = ((AddinExpress.OL.ADXOlInspectorMode)(1));
            this.paneReadingExplorerPanel.RegionBorder = ((AddinExpress.OL.ADXRegionBorderStyle)(0));
            // 
            // adxOlFormsCollectionItem1
            // 
            this.adxOlFormsCollectionItem1.Cached = ((AddinExpress.OL.ADXOlCachingStrategy)(2));
            this.adxOlFormsCollectionItem1.ExplorerItemTypes = ((AddinExpress.OL.ADXOlExplorerItemTypes)(1));
            this.adxOlFormsCollectionItem1.ExplorerLayout = ((AddinExpress.OL.ADXOlExplorerLayout)(101));
            this.adxOlFormsCollectionItem1.FormClassName = "galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm";
            this.adxOlFormsCollectionItem1.InspectorItemTypes = ((AddinExpress.OL.ADXOlInspectorItemTypes)(512));
            this.adxOlFormsCollectionItem1.InspectorLayout = ((AddinExpress.OL.ADXOlInspectorLayout)(103));
            this.adxOlFormsCollectionItem1.RegionBorder = ((AddinExpress.OL.ADXRegionBorderStyle)(0));
            // 
            // adxolEvents
            // 
            this.adxolEvents.Quit += new System.EventHandler(this.adxolEvents_Quit);
            this.adxolEvents.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxolEvents_InspectorClose);
            this.adxolEvents.ExplorerFolderSwitch += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxolEvents_ExplorerFolderSwitch);
            this.adxolEvents.CommandBarsUpdate += new System.EventHandler(this.adxolEvents_CommandBarsUpdate);
            this.adxolEvents.ItemContextMenuDisplay += new AddinExpress.MSO.ADXOlContextMenu_EventHandler(this.adxolEvents_ItemContextMenuDisplay);
            // 
            // tmrInitialize
            // 
            this.tmrInitialize.Interval = 1000;
            this.tmrInitialize.Tick += new System.EventHandler(this.tmrInitialize_Tick);
            // 
            // ecbMainBar
            // 
            this.ecbMainBar.CommandBarName = "Secure MS Outlook Toolbar";
            this.ecbMainBar.CommandBarTag = "6112b8c9-6e35-4e2d-83ae-6966aa0659db";
            this.ecbMainBar.Controls.Add(this.adxCommandBarAdvancedControl2);
            this.ecbMainBar.Temporary = true;
            this.ecbMainBar.UpdateCounter = 260;
            // 
            // adxCommandBarAdvancedControl2
            // 
            this.adxCommandBarAdvancedControl2.Control = this.expBtnBar;
            this.adxCommandBarAdvancedControl2.ControlTag = "2eee8440-ef87-41db-8e80-ff82237a92c2";
            this.adxCommandBarAdvancedControl2.Temporary = true;
            this.adxCommandBarAdvancedControl2.UpdateCounter = 151;
            // 
            // expBtnBar
            // 
            this.expBtnBar.BackColor = System.Drawing.Color.LightGray;
            this.expBtnBar.Location = new System.Drawing.Point(0, 0);
            this.expBtnBar.Margin = new System.Windows.Forms.Padding(1);
            this.expBtnBar.Name = "expBtnBar";
            this.expBtnBar.olMajorVersion = 0;
            this.expBtnBar.Size = new System.Drawing.Size(353, 24);
            this.expBtnBar.TabIndex = 0;
            // 
            // imlToolbarIcons
            // 
            this.imlToolbarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlToolbarIcons.ImageStream")));
            this.imlToolbarIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlToolbarIcons.Images.SetKeyName(0, "penIcon16x-bubble.bmp");
            // 
            // cadControlsAdapter
            // 
            this.cadControlsAdapter.ControlNeeded += new AddinExpress.ToolbarControls.ADXEvents_ControlNeeded(this.cadControlsAdapter_ControlNeeded);
            // 
            // ecbStandard
            // 
            this.ecbStandard.CommandBarName = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_StandardCommandBarName;
            this.ecbStandard.CommandBarTag = "bfc2196e-e299-47b9-9210-ade09d4743f2";
            this.ecbStandard.Controls.Add(this.scExplorerReply);
            this.ecbStandard.Controls.Add(this.scExplorerReplyAll);
            this.ecbStandard.Controls.Add(this.scExplorerForward);
            this.ecbStandard.Temporary = true;
            this.ecbStandard.UpdateCounter = 239;
            // 
            // scExplorerReply
            // 
            this.scExplorerReply.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelperReplyCaption;
            this.scExplorerReply.ControlTag = "707b0971-7c56-48db-9055-2d56e0e66167";
            this.scExplorerReply.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.scExplorerReply.Parameter = "explorer";
            this.scExplorerReply.ShortcutText = "Ctrl+R";
            this.scExplorerReply.Tag = "354";
            this.scExplorerReply.Temporary = true;
            this.scExplorerReply.UpdateCounter = 226;
            this.scExplorerReply.Visible = false;
            // 
            // scExplorerReplyAll
            // 
            this.scExplorerReplyAll.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelperReplyAllCaption;
            this.scExplorerReplyAll.ControlTag = "6542c574-5c12-4b8f-be90-827503d89f54";
            this.scExplorerReplyAll.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.scExplorerReplyAll.Parameter = "explorer";
            this.scExplorerReplyAll.ShortcutText = "Ctrl+Shift+R";
            this.scExplorerReplyAll.Tag = "355";
            this.scExplorerReplyAll.Temporary = true;
            this.scExplorerReplyAll.UpdateCounter = 222;
            this.scExplorerReplyAll.Visible = false;
            // 
            // scExplorerForward
            // 
            this.scExplorerForward.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelperForwardCaption;
            this.scExplorerForward.ControlTag = "5fd2c827-bae6-4611-881d-3e1b7d7fdb6d";
            this.scExplorerForward.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.scExplorerForward.Parameter = "explorer";
            this.scExplorerForward.ShortcutText = "Ctrl+F";
            this.scExplorerForward.Tag = "356";
            this.scExplorerForward.Temporary = true;
            this.scExplorerForward.UpdateCounter = 222;
            this.scExplorerForward.Visible = false;
            // 
            // bicExplorerNew
            // 
            this.bicExplorerNew.CommandBar = null;
            this.bicExplorerNew.ControlTag = "31f9f7f6-02e0-4257-9315-6711750b9c24";
            this.bicExplorerNew.Id = 1757;
            // 
            // bicExplorerReply
            // 
            this.bicExplorerReply.CommandBar = null;
            this.bicExplorerReply.ControlTag = "99839611-cac8-4bf3-b774-a5c6d7918916";
            this.bicExplorerReply.Id = 354;
            // 
            // bicExplorerReplyAll
            // 
            this.bicExplorerReplyAll.CommandBar = null;
            this.bicExplorerReplyAll.ControlTag = "3a5b1f96-b31f-4142-8de6-b79fc8da58c2";
            this.bicExplorerReplyAll.Id = 355;
            // 
            // bicExplorerForward
            // 
            this.bicExplorerForward.CommandBar = null;
            this.bicExplorerForward.ControlTag = "db82f331-cfac-4f55-9753-63a9292aa141";
            this.bicExplorerForward.Id = 356;
            // 
            // tmrSelection
            // 
            this.tmrSelection.Interval = 1000;
            // 
            // picDefaultPenIcon
            // 
            this.picDefaultPenIcon.Image = ((System.Drawing.Image)(resources.GetObject("picDefaultPenIcon.Image")));
            this.picDefaultPenIcon.Location = new System.Drawing.Point(0, 0);
            this.picDefaultPenIcon.Name = "picDefaultPenIcon";
            this.picDefaultPenIcon.Size = new System.Drawing.Size(100, 50);
            this.picDefaultPenIcon.TabIndex = 0;
            this.picDefaultPenIcon.TabStop = false;
            // 
            // expMainMenu
            // 
            this.expMainMenu.CommandBarName = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_MenuBarCommandBar;
            this.expMainMenu.CommandBarTag = "b37007c0-697d-4031-8a1a-a719f4e66625";
            this.expMainMenu.Controls.Add(this.cbpGalvadex);
            this.expMainMenu.Temporary = true;
            this.expMainMenu.UpdateCounter = 234;
            this.expMainMenu.UseForRibbon = true;
            // 
            // cbpGalvadex
            // 
            this.cbpGalvadex.BeforeID = 30010;
            this.cbpGalvadex.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_AmpZendaVoCaption;
            this.cbpGalvadex.Controls.Add(this.ecbmiHelpItem1);
            this.cbpGalvadex.Controls.Add(this.ecbmiHelpItem2);
            this.cbpGalvadex.Controls.Add(this.ecbmiHelpItem3);
            this.cbpGalvadex.Controls.Add(this.ecbmiHelpItem4);
            this.cbpGalvadex.Controls.Add(this.ecbmiHelpItem5);
            this.cbpGalvadex.Controls.Add(this.ecbmiRepOnline);
            this.cbpGalvadex.Controls.Add(this.ecbmiCheckForUpdates);
            this.cbpGalvadex.Controls.Add(this.ecbmiReportBug);
            this.cbpGalvadex.Controls.Add(this.ecbmiPreferences);
            this.cbpGalvadex.Controls.Add(this.ecbmiAccounts);
            this.cbpGalvadex.Controls.Add(this.ecbmiInviteFriends);
            this.cbpGalvadex.Controls.Add(this.ecbmiToggleToolbar);
            this.cbpGalvadex.Controls.Add(this.ecbmiPolicies);
            this.cbpGalvadex.Controls.Add(this.ecbmiAbout);
            this.cbpGalvadex.ControlTag = "40b40499-0e1d-4639-8fcc-fa8ea33f50b6";
            this.cbpGalvadex.Temporary = true;
            this.cbpGalvadex.UpdateCounter = 165;
            // 
            // ecbmiHelpItem1
            // 
            this.ecbmiHelpItem1.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnOnlineHelp;
            this.ecbmiHelpItem1.ControlTag = "f240e2c2-5812-4993-9138-f568c6c02a86";
            this.ecbmiHelpItem1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiHelpItem1.Parameter = "helpItem1";
            this.ecbmiHelpItem1.Temporary = true;
            this.ecbmiHelpItem1.UpdateCounter = 155;
            // 
            // ecbmiHelpItem2
            // 
            this.ecbmiHelpItem2.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnWhatsNew;
            this.ecbmiHelpItem2.ControlTag = "39c4e55f-fc3b-4d1c-868e-9a6b3a392275";
            this.ecbmiHelpItem2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiHelpItem2.Parameter = "helpItem2";
            this.ecbmiHelpItem2.Temporary = true;
            this.ecbmiHelpItem2.UpdateCounter = 151;
            // 
            // ecbmiHelpItem3
            // 
            this.ecbmiHelpItem3.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelpItem3Caption;
            this.ecbmiHelpItem3.ControlTag = "0d9a9291-0281-4b40-9c1d-cafdfa64d1a4";
            this.ecbmiHelpItem3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiHelpItem3.Parameter = "helpItem3";
            this.ecbmiHelpItem3.Temporary = true;
            this.ecbmiHelpItem3.UpdateCounter = 44;
            this.ecbmiHelpItem3.Visible = false;
            // 
            // ecbmiHelpItem4
            // 
            this.ecbmiHelpItem4.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelpItem4Caption;
            this.ecbmiHelpItem4.ControlTag = "746cc208-98fd-4988-b0a0-cb746fc46515";
            this.ecbmiHelpItem4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiHelpItem4.Parameter = "helpItem4";
            this.ecbmiHelpItem4.Temporary = true;
            this.ecbmiHelpItem4.UpdateCounter = 47;
            this.ecbmiHelpItem4.Visible = false;
            // 
            // ecbmiHelpItem5
            // 
            this.ecbmiHelpItem5.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelpItem5Caption;
            this.ecbmiHelpItem5.ControlTag = "69c0cbb1-c6b3-4b96-9058-02abc13baf23";
            this.ecbmiHelpItem5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiHelpItem5.Parameter = "helpItem5";
            this.ecbmiHelpItem5.Temporary = true;
            this.ecbmiHelpItem5.UpdateCounter = 44;
            this.ecbmiHelpItem5.Visible = false;
            // 
            // ecbmiRepOnline
            // 
            this.ecbmiRepOnline.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_ChatAndEmailSupportCaption;
            this.ecbmiRepOnline.ControlTag = "cbd7c2b4-faa7-4c09-bb42-d5ceb1fb095b";
            this.ecbmiRepOnline.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiRepOnline.Parameter = "reponline";
            this.ecbmiRepOnline.Temporary = true;
            this.ecbmiRepOnline.UpdateCounter = 148;
            // 
            // ecbmiCheckForUpdates
            // 
            this.ecbmiCheckForUpdates.BeginGroup = true;
            this.ecbmiCheckForUpdates.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnCheckUpdates;
            this.ecbmiCheckForUpdates.ControlTag = "7201b1b9-2691-4b44-a2db-2f3ae773e721";
            this.ecbmiCheckForUpdates.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiCheckForUpdates.Parameter = "updates";
            this.ecbmiCheckForUpdates.Temporary = true;
            this.ecbmiCheckForUpdates.UpdateCounter = 148;
            // 
            // ecbmiReportBug
            // 
            this.ecbmiReportBug.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnReportError;
            this.ecbmiReportBug.ControlTag = "e4bd8806-f4a9-4161-942f-9418757a0871";
            this.ecbmiReportBug.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiReportBug.Parameter = "support";
            this.ecbmiReportBug.Temporary = true;
            this.ecbmiReportBug.UpdateCounter = 147;
            // 
            // ecbmiPreferences
            // 
            this.ecbmiPreferences.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnPreferences;
            this.ecbmiPreferences.ControlTag = "0cf3ebb4-e832-44f9-8299-9423025a216e";
            this.ecbmiPreferences.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiPreferences.Parameter = "settings";
            this.ecbmiPreferences.Temporary = true;
            this.ecbmiPreferences.UpdateCounter = 147;
            // 
            // ecbmiAccounts
            // 
            this.ecbmiAccounts.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SecureAccountsWithPeriodsCaption;
            this.ecbmiAccounts.ControlTag = "26a19ef5-bb33-4889-b810-8581d1133795";
            this.ecbmiAccounts.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiAccounts.Parameter = "accounts";
            this.ecbmiAccounts.Temporary = true;
            this.ecbmiAccounts.UpdateCounter = 151;
            // 
            // ecbmiInviteFriends
            // 
            this.ecbmiInviteFriends.BeginGroup = true;
            this.ecbmiInviteFriends.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnInvite;
            this.ecbmiInviteFriends.ControlTag = "0991c83f-1b76-4c27-99e1-babd4bb2003d";
            this.ecbmiInviteFriends.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiInviteFriends.Parameter = "invites";
            this.ecbmiInviteFriends.Temporary = true;
            this.ecbmiInviteFriends.UpdateCounter = 150;
            // 
            // ecbmiToggleToolbar
            // 
            this.ecbmiToggleToolbar.BeginGroup = true;
            this.ecbmiToggleToolbar.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnToolbarVisible;
            this.ecbmiToggleToolbar.ControlTag = "20e378de-e1a2-4f89-94d0-653550ef172b";
            this.ecbmiToggleToolbar.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiToggleToolbar.Temporary = true;
            this.ecbmiToggleToolbar.UpdateCounter = 367;
            this.ecbmiToggleToolbar.Visible = false;
            this.ecbmiToggleToolbar.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ecbmiToggleToolbar_Click);
            // 
            // ecbmiPolicies
            // 
            this.ecbmiPolicies.BeginGroup = true;
            this.ecbmiPolicies.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.mainBtnPolicies;
            this.ecbmiPolicies.ControlTag = "34266058-6abb-4047-9518-64ded1d8b719";
            this.ecbmiPolicies.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiPolicies.Parameter = "helpItem7Policies";
            this.ecbmiPolicies.Temporary = true;
            this.ecbmiPolicies.UpdateCounter = 149;
            // 
            // ecbmiAbout
            // 
            this.ecbmiAbout.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_AboutCaption;
            this.ecbmiAbout.ControlTag = "b4afc342-8fe8-4348-ac1e-63ec2c708886";
            this.ecbmiAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ecbmiAbout.Parameter = "helpItem8About";
            this.ecbmiAbout.Temporary = true;
            this.ecbmiAbout.UpdateCounter = 152;
            // 
            // bicExplorerForwardItems
            // 
            this.bicExplorerForwardItems.CommandBar = this.ecbStandard;
            this.bicExplorerForwardItems.ControlTag = "f0d185d7-66f6-4803-a8c1-b33f102f202a";
            this.bicExplorerForwardItems.Id = 1970;
            // 
            // bicExplorerForwardAsAttach
            // 
            this.bicExplorerForwardAsAttach.CommandBar = null;
            this.bicExplorerForwardAsAttach.ControlTag = "5c09b60a-0005-454f-9a58-f2b15b2b52bc";
            this.bicExplorerForwardAsAttach.Id = 13158;
            // 
            // tmrNewAdminMsg
            // 
            this.tmrNewAdminMsg.Tick += new System.EventHandler(this.tmrNewAdminMsg_Tick);
            // 
            // tmrLockE1mActions
            // 
            this.tmrLockE1mActions.Tick += new System.EventHandler(this.tmrLockE1mActions_Tick);
            // 
            // imgRibbonIcons
            // 
            this.imgRibbonIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgRibbonIcons.ImageStream")));
            this.imgRibbonIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgRibbonIcons.Images.SetKeyName(0, "send_secure_default.png");
            this.imgRibbonIcons.Images.SetKeyName(1, "CORP_DOC_FOR_APPROVAL_64x64-01.png");
            this.imgRibbonIcons.Images.SetKeyName(2, "CORP_SECURE_FILE_64x64-01.png");
            this.imgRibbonIcons.Images.SetKeyName(3, "CORP_SETTINGS_64x64-01.png");
            this.imgRibbonIcons.Images.SetKeyName(4, "CORP_NEW_WINDOW_64x64-01.png");
            this.imgRibbonIcons.Images.SetKeyName(5, "CORP_HELP_64x64-01.png");
            this.imgRibbonIcons.Images.SetKeyName(6, "CORP_CONTACTS_64x64-01.png");
            this.imgRibbonIcons.Images.SetKeyName(7, "CORP_REPORT_64x64-01.png");
            this.imgRibbonIcons.Images.SetKeyName(8, "check_for_updates_64x64.png");
            // 
            // adxbGalvadex
            // 
            this.adxbGalvadex.Controls.Add(this.adxBackstageTab1);
            this.adxbGalvadex.Id = "adxBackstageView_364a8d0373cd4ae7b8401257216abaa1";
            this.adxbGalvadex.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxBackstageTab1
            // 
            this.adxBackstageTab1.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_Email2OptionsCaption;
            this.adxBackstageTab1.ColumnWidthPercent = 50;
            this.adxBackstageTab1.FirstColumn.Add(this.adxBackstageGroup1);
            this.adxBackstageTab1.Id = "adxBackstageTab_abcb8bd558344b29811f7e5696a5eb4d";
            this.adxBackstageTab1.InsertBeforeIdMso = "TabHelp";
            this.adxBackstageTab1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxBackstageTab1.Visible = false;
            // 
            // adxBackstageGroup1
            // 
            this.adxBackstageGroup1.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_Email2OptionsCaption;
            this.adxBackstageGroup1.Id = "adxBackstageGroup_af8ebbeff89e4d7ca23560554e6d40b8";
            this.adxBackstageGroup1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxBackstageGroup1.TopItems.Add(this.adxBackstageLabelControl1);
            // 
            // adxBackstageLabelControl1
            // 
            this.adxBackstageLabelControl1.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_FollowLinkToAddOptionsCaption;
            this.adxBackstageLabelControl1.Id = "adxBackstageLabelControl_2b3d99db82e746e19a921e8ee80f8ad1";
            this.adxBackstageLabelControl1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // imlPenIcons
            // 
            this.imlPenIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlPenIcons.ImageStream")));
            this.imlPenIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlPenIcons.Images.SetKeyName(0, "penIcon16x.gif");
            // 
            // rtabExtTabMail
            // 
            this.rtabExtTabMail.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HomeCaption;
            this.rtabExtTabMail.Controls.Add(this.rgNewEmail2Group);
            this.rtabExtTabMail.Id = "adxRibbonTab_7e9e3372354d46d5bd94bde6dbead083";
            this.rtabExtTabMail.IdMso = "TabMail";
            this.rtabExtTabMail.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // rgNewEmail2Group
            // 
            this.rgNewEmail2Group.AutoScale = true;
            this.rgNewEmail2Group.Controls.Add(this.adxrbNewExplorerHomeTab);
            this.rgNewEmail2Group.Controls.Add(this.adxRibbonSeparator4);
            this.rgNewEmail2Group.Controls.Add(this.adxrbShareFileExplorer2);
            this.rgNewEmail2Group.Controls.Add(this.adxrbSendDocsForApprovalExplorer2);
            this.rgNewEmail2Group.Id = "adxRibbonGroup_c1bbbbfe6a00483ab158c757bcb01f78";
            this.rgNewEmail2Group.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rgNewEmail2Group.InsertAfterIdMso = "GroupMailNew";
            this.rgNewEmail2Group.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbNewExplorerHomeTab
            // 
            this.adxrbNewExplorerHomeTab.Caption = "New";
            this.adxrbNewExplorerHomeTab.Id = "adxrbNew_2a391e77484341fd9d2805357eeb1ee3";
            this.adxrbNewExplorerHomeTab.Image = 0;
            this.adxrbNewExplorerHomeTab.ImageList = this.imlDefaultPenIcons;
            this.adxrbNewExplorerHomeTab.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbNewExplorerHomeTab.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbNewExplorerHomeTab.ScreenTip = "New secure...";
            this.adxrbNewExplorerHomeTab.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxrbNewExplorerHomeTab.SuperTip = "Compose a new secure message.";
            // 
            // imlDefaultPenIcons
            // 
            this.imlDefaultPenIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlDefaultPenIcons.ImageStream")));
            this.imlDefaultPenIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlDefaultPenIcons.Images.SetKeyName(0, "DS_ICON_100317_32x32.png");
            // 
            // adxRibbonSeparator4
            // 
            this.adxRibbonSeparator4.Id = "adxRibbonSeparator_3eed66ff7c734985848dccd0a873dbe4";
            this.adxRibbonSeparator4.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbShareFileExplorer2
            // 
            this.adxrbShareFileExplorer2.Caption = "SHare files";
            this.adxrbShareFileExplorer2.Id = "adxRibbonButton_5d4ce9292c754678925d146648be16dc";
            this.adxrbShareFileExplorer2.Image = 2;
            this.adxrbShareFileExplorer2.ImageList = this.imgRibbonIcons;
            this.adxrbShareFileExplorer2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbShareFileExplorer2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbShareFileExplorer2.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxrbSendDocsForApprovalExplorer2
            // 
            this.adxrbSendDocsForApprovalExplorer2.Caption = "Send Docs";
            this.adxrbSendDocsForApprovalExplorer2.Id = "adxRibbonButton_7c44e60ac4234addbe160116b8b56d0f";
            this.adxrbSendDocsForApprovalExplorer2.Image = 1;
            this.adxrbSendDocsForApprovalExplorer2.ImageList = this.imgRibbonIcons;
            this.adxrbSendDocsForApprovalExplorer2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbSendDocsForApprovalExplorer2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbSendDocsForApprovalExplorer2.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // rtabEmail2ExplorerTab
            // 
            this.rtabEmail2ExplorerTab.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_ZendaVoCaption;
            this.rtabEmail2ExplorerTab.Controls.Add(this.adxRibbonGroup2);
            this.rtabEmail2ExplorerTab.Controls.Add(this.adxRibbonGroup4);
            this.rtabEmail2ExplorerTab.Id = "adxRibbonTab_8f6ec36c80c74e799e42b3415f674b12";
            this.rtabEmail2ExplorerTab.InsertAfterIdMso = "TabView";
            this.rtabEmail2ExplorerTab.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxRibbonGroup2
            // 
            this.adxRibbonGroup2.Controls.Add(this.adxrbNewPelleMexTab);
            this.adxRibbonGroup2.Id = "adxRibbonGroup_3727567ad9124f1fa9be868a1f365725";
            this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbNewPelleMexTab
            // 
            this.adxrbNewPelleMexTab.Caption = "New Secure";
            this.adxrbNewPelleMexTab.Id = "adxRibbonButton_334c386fd79540b6983a6723a4a1b567";
            this.adxrbNewPelleMexTab.Image = 4;
            this.adxrbNewPelleMexTab.ImageList = this.imgRibbonIcons;
            this.adxrbNewPelleMexTab.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbNewPelleMexTab.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbNewPelleMexTab.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxRibbonGroup4
            // 
            this.adxRibbonGroup4.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_OptionsAndToolsCaption;
            this.adxRibbonGroup4.CenterVertically = true;
            this.adxRibbonGroup4.Controls.Add(this.rmnWebClient);
            this.adxRibbonGroup4.Controls.Add(this.adxRibbonSeparator3);
            this.adxRibbonGroup4.Controls.Add(this.adxrbShareFileExplorer);
            this.adxRibbonGroup4.Controls.Add(this.adxrbSendDocsForApprovalExplorer);
            this.adxRibbonGroup4.Controls.Add(this.adxRibbonSeparator2);
            this.adxRibbonGroup4.Controls.Add(this.adxrbEmail2Accounts);
            this.adxRibbonGroup4.Controls.Add(this.adxrbPreferences);
            this.adxRibbonGroup4.Controls.Add(this.rmnHelp);
            this.adxRibbonGroup4.Controls.Add(this.adxrbInvite);
            this.adxRibbonGroup4.Controls.Add(this.adxrbCheckForUpdates);
            this.adxRibbonGroup4.Controls.Add(this.adxRibbonSeparator1);
            this.adxRibbonGroup4.Controls.Add(this.adxrbReportError);
            this.adxRibbonGroup4.Controls.Add(this.adxrbDebugOptions);
            this.adxRibbonGroup4.Id = "adxRibbonGroup_4f2783a6aeb74d9bae768fcb3709e85f";
            this.adxRibbonGroup4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup4.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // rmnWebClient
            // 
            this.rmnWebClient.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SecureWebmailCaption;
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct1);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct2);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct3);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct4);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct5);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct6);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct7);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct8);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct9);
            this.rmnWebClient.Controls.Add(this.adxrbWebClientAct10);
            this.rmnWebClient.Controls.Add(this.adxrmWebClientEmail1);
            this.rmnWebClient.Id = "adxRibbonMenu_36768ebe68d949d08b2212154c525cbe";
            this.rmnWebClient.Image = 4;
            this.rmnWebClient.ImageList = this.imgRibbonIcons;
            this.rmnWebClient.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rmnWebClient.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.rmnWebClient.ScreenTip = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SecureWebmailScreenTip;
            this.rmnWebClient.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.rmnWebClient.SuperTip = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SecureWebmailSuperTip;
            // 
            // adxrbWebClientAct1
            // 
            this.adxrbWebClientAct1.Caption = "Activation1";
            this.adxrbWebClientAct1.Id = "adxRibbonButton_galvadex_web_Act1";
            this.adxrbWebClientAct1.Image = 0;
            this.adxrbWebClientAct1.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct1.Visible = false;
            this.adxrbWebClientAct1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct2
            // 
            this.adxrbWebClientAct2.Caption = "Activation2";
            this.adxrbWebClientAct2.Id = "adxRibbonButton_galvadex_web_Act2";
            this.adxrbWebClientAct2.Image = 0;
            this.adxrbWebClientAct2.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct2.Visible = false;
            this.adxrbWebClientAct2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct3
            // 
            this.adxrbWebClientAct3.Caption = "Activation3";
            this.adxrbWebClientAct3.Id = "adxRibbonButton_galvadex_web_Act3";
            this.adxrbWebClientAct3.Image = 0;
            this.adxrbWebClientAct3.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct3.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct3.Visible = false;
            this.adxrbWebClientAct3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct4
            // 
            this.adxrbWebClientAct4.Caption = "Activation4";
            this.adxrbWebClientAct4.Id = "adxRibbonButton_galvadex_web_Act4";
            this.adxrbWebClientAct4.Image = 0;
            this.adxrbWebClientAct4.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct4.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct4.Visible = false;
            this.adxrbWebClientAct4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct5
            // 
            this.adxrbWebClientAct5.Caption = "Activation5";
            this.adxrbWebClientAct5.Id = "adxRibbonButton_galvadex_web_Act5";
            this.adxrbWebClientAct5.Image = 0;
            this.adxrbWebClientAct5.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct5.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct5.Visible = false;
            this.adxrbWebClientAct5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct6
            // 
            this.adxrbWebClientAct6.Caption = "Activation6";
            this.adxrbWebClientAct6.Id = "adxRibbonButton_galvadex_web_Act6";
            this.adxrbWebClientAct6.Image = 0;
            this.adxrbWebClientAct6.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct6.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct6.Visible = false;
            this.adxrbWebClientAct6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct7
            // 
            this.adxrbWebClientAct7.Caption = "Activation7";
            this.adxrbWebClientAct7.Id = "adxRibbonButton_galvadex_web_Act7";
            this.adxrbWebClientAct7.Image = 0;
            this.adxrbWebClientAct7.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct7.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct7.Visible = false;
            this.adxrbWebClientAct7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct8
            // 
            this.adxrbWebClientAct8.Caption = "Activation8";
            this.adxrbWebClientAct8.Id = "adxRibbonButton_galvadex_web_Act8";
            this.adxrbWebClientAct8.Image = 0;
            this.adxrbWebClientAct8.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct8.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct8.Visible = false;
            this.adxrbWebClientAct8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct9
            // 
            this.adxrbWebClientAct9.Caption = "Activation9";
            this.adxrbWebClientAct9.Id = "adxRibbonButton_galvadex_web_Act9";
            this.adxrbWebClientAct9.Image = 0;
            this.adxrbWebClientAct9.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct9.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct9.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct9.Visible = false;
            this.adxrbWebClientAct9.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrbWebClientAct10
            // 
            this.adxrbWebClientAct10.Caption = "Activation10";
            this.adxrbWebClientAct10.Id = "adxRibbonButton_galvadex_web_Act10";
            this.adxrbWebClientAct10.Image = 0;
            this.adxrbWebClientAct10.ImageList = this.imlPenIcons;
            this.adxrbWebClientAct10.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbWebClientAct10.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbWebClientAct10.Visible = false;
            this.adxrbWebClientAct10.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.DynamicRibbonButton_OnClick);
            // 
            // adxrmWebClientEmail1
            // 
            this.adxrmWebClientEmail1.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_EmailAddressCaption;
            this.adxrmWebClientEmail1.Id = "adxRibbonMenu_galvadex_web_email1";
            this.adxrmWebClientEmail1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrmWebClientEmail1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrmWebClientEmail1.Visible = false;
            // 
            // adxRibbonSeparator3
            // 
            this.adxRibbonSeparator3.Id = "adxRibbonSeparator_0e8f49b2478b42db88ae0631ba9a9cfe";
            this.adxRibbonSeparator3.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbShareFileExplorer
            // 
            this.adxrbShareFileExplorer.Caption = "Share File";
            this.adxrbShareFileExplorer.Id = "adxRibbonButton_8ec0d001c5be4cf6a26332e068098428";
            this.adxrbShareFileExplorer.Image = 2;
            this.adxrbShareFileExplorer.ImageList = this.imgRibbonIcons;
            this.adxrbShareFileExplorer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbShareFileExplorer.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbShareFileExplorer.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxrbSendDocsForApprovalExplorer
            // 
            this.adxrbSendDocsForApprovalExplorer.Caption = "Send Documents for Approval";
            this.adxrbSendDocsForApprovalExplorer.Id = "adxRibbonButton_7ecccc129aa0499ca5a6a6f95e2d686f";
            this.adxrbSendDocsForApprovalExplorer.Image = 1;
            this.adxrbSendDocsForApprovalExplorer.ImageList = this.imgRibbonIcons;
            this.adxrbSendDocsForApprovalExplorer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbSendDocsForApprovalExplorer.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbSendDocsForApprovalExplorer.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxRibbonSeparator2
            // 
            this.adxRibbonSeparator2.Id = "adxRibbonSeparator_4a164f0c20ca4b23b3103f2110dbd873";
            this.adxRibbonSeparator2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbEmail2Accounts
            // 
            this.adxrbEmail2Accounts.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SecureAccountsCaption;
            this.adxrbEmail2Accounts.Id = "adxRibbonButton_47ac82a5e8054f4ca82daa3ae50bd0da";
            this.adxrbEmail2Accounts.Image = 6;
            this.adxrbEmail2Accounts.ImageList = this.imgRibbonIcons;
            this.adxrbEmail2Accounts.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbEmail2Accounts.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbEmail2Accounts.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxrbEmail2Accounts.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbPreferences
            // 
            this.adxrbPreferences.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_PreferencesCaption;
            this.adxrbPreferences.Id = "adxRibbonButton_1511f9f6c8c14ef7b2feeb88e963daf2";
            this.adxrbPreferences.Image = 3;
            this.adxrbPreferences.ImageList = this.imgRibbonIcons;
            this.adxrbPreferences.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbPreferences.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbPreferences.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxrbPreferences.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // rmnHelp
            // 
            this.rmnHelp.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelpCaption;
            this.rmnHelp.Controls.Add(this.adxrbHelpItem1);
            this.rmnHelp.Controls.Add(this.adxrbHelpItem2);
            this.rmnHelp.Controls.Add(this.adxrbHelpItem3);
            this.rmnHelp.Controls.Add(this.adxrbHelpItem4);
            this.rmnHelp.Controls.Add(this.adxrbHelpItem5);
            this.rmnHelp.Controls.Add(this.adxrbLiveChat);
            this.rmnHelp.Controls.Add(this.adxRibbonMenuSeparator2);
            this.rmnHelp.Controls.Add(this.adxrbPolicies);
            this.rmnHelp.Controls.Add(this.rmnTests);
            this.rmnHelp.Controls.Add(this.adxRibbonMenuSeparator1);
            this.rmnHelp.Controls.Add(this.rmnAdvancedMenu);
            this.rmnHelp.Controls.Add(this.adxrbAbout);
            this.rmnHelp.Id = "adxRibbonMenu_1aef46003167430b874eb039de1032c7";
            this.rmnHelp.Image = 5;
            this.rmnHelp.ImageList = this.imgRibbonIcons;
            this.rmnHelp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rmnHelp.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.rmnHelp.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxrbHelpItem1
            // 
            this.adxrbHelpItem1.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_OnlineHelpCaption;
            this.adxrbHelpItem1.Id = "adxRibbonButton_2448bbbc95d04c5e8693974e7a72aad9";
            this.adxrbHelpItem1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbHelpItem1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbHelpItem1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbHelpItem2
            // 
            this.adxrbHelpItem2.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_WhatsNewCaption;
            this.adxrbHelpItem2.Id = "adxRibbonButton_c46856701f0c493fbffc4e5286015186";
            this.adxrbHelpItem2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbHelpItem2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbHelpItem2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbHelpItem3
            // 
            this.adxrbHelpItem3.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelpItem3Caption;
            this.adxrbHelpItem3.Id = "adxRibbonButton_a7b242ae9e4c4d96b0cd8cdc0084f4ea";
            this.adxrbHelpItem3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbHelpItem3.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbHelpItem3.Visible = false;
            this.adxrbHelpItem3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbHelpItem4
            // 
            this.adxrbHelpItem4.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelpItem4Caption;
            this.adxrbHelpItem4.Id = "adxRibbonButton_d779035900704c2fa7934fd7ddeddda7";
            this.adxrbHelpItem4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbHelpItem4.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbHelpItem4.Visible = false;
            this.adxrbHelpItem4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbHelpItem5
            // 
            this.adxrbHelpItem5.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_HelpItem5Caption;
            this.adxrbHelpItem5.Id = "adxRibbonButton_1726597f161c40b38f35760b17ee60e6";
            this.adxrbHelpItem5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbHelpItem5.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbHelpItem5.Visible = false;
            this.adxrbHelpItem5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbLiveChat
            // 
            this.adxrbLiveChat.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_ChatAndEmailSupportCaption;
            this.adxrbLiveChat.Id = "adxRibbonButton_7e78c84b09ac4adcade9d53cec2da6c5";
            this.adxrbLiveChat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbLiveChat.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbLiveChat.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxRibbonMenuSeparator2
            // 
            this.adxRibbonMenuSeparator2.Id = "adxRibbonMenuSeparator_37ace39ed25347ff9265da167af295ce";
            this.adxRibbonMenuSeparator2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbPolicies
            // 
            this.adxrbPolicies.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_PoliciesCaption;
            this.adxrbPolicies.Id = "adxRibbonButton_b0d595e33b85421eafd5313ed6175ed6";
            this.adxrbPolicies.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbPolicies.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbPolicies.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // rmnTests
            // 
            this.rmnTests.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_TestsCaption;
            this.rmnTests.Controls.Add(this.adxrbTest_MAPISMTPConversion);
            this.rmnTests.Id = "adxRibbonMenu_1948534340d44b078ef471cc20777617";
            this.rmnTests.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rmnTests.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.rmnTests.Visible = false;
            // 
            // adxrbTest_MAPISMTPConversion
            // 
            this.adxrbTest_MAPISMTPConversion.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_MAPISMTPConversionCaption;
            this.adxrbTest_MAPISMTPConversion.Id = "adxRibbonButton_2abe4b0b4fc64663b3e64d47f03f63f2";
            this.adxrbTest_MAPISMTPConversion.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbTest_MAPISMTPConversion.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbTest_MAPISMTPConversion.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxRibbonMenuSeparator1
            // 
            this.adxRibbonMenuSeparator1.Id = "adxRibbonMenuSeparator_1607d2ec8cdc483591366750744e64b5";
            this.adxRibbonMenuSeparator1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // rmnAdvancedMenu
            // 
            this.rmnAdvancedMenu.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_AdvancedCaption;
            this.rmnAdvancedMenu.Controls.Add(this.adxrbProcessQueueAsync);
            this.rmnAdvancedMenu.Controls.Add(this.adxrbClearData);
            this.rmnAdvancedMenu.Id = "adxRibbonMenu_cbf64f1dd8214384a60e365285debafb";
            this.rmnAdvancedMenu.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rmnAdvancedMenu.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbProcessQueueAsync
            // 
            this.adxrbProcessQueueAsync.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_ProcessPendingQueuedActionsCaption;
            this.adxrbProcessQueueAsync.Id = "adxRibbonButton_1aca5409f46e4586b26d1a165b1e82ea";
            this.adxrbProcessQueueAsync.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbProcessQueueAsync.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbProcessQueueAsync.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbClearData
            // 
            this.adxrbClearData.Caption = "Clear Accounts And Cache";
            this.adxrbClearData.Id = "adxrbClearData";
            this.adxrbClearData.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbClearData.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbAbout
            // 
            this.adxrbAbout.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_AboutCaption;
            this.adxrbAbout.Id = "adxRibbonButton_c9932d8ba46442e4930f097e88eaeeaa";
            this.adxrbAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbAbout.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbAbout.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbInvite
            // 
            this.adxrbInvite.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_InviteCaption;
            this.adxrbInvite.Id = "adxRibbonButton_d5569c0b47314b8a8503321927d56bb1";
            this.adxrbInvite.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbInvite.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbInvite.Visible = false;
            this.adxrbInvite.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbCheckForUpdates
            // 
            this.adxrbCheckForUpdates.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_CheckForUpdatesCaption;
            this.adxrbCheckForUpdates.Id = "adxRibbonButton_2008cea8680f4339aa254dfe620c5500";
            this.adxrbCheckForUpdates.Image = 8;
            this.adxrbCheckForUpdates.ImageList = this.imgRibbonIcons;
            this.adxrbCheckForUpdates.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbCheckForUpdates.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbCheckForUpdates.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxrbCheckForUpdates.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxRibbonSeparator1
            // 
            this.adxRibbonSeparator1.Id = "adxRibbonSeparator_d569f0f8753446648765c270025140c2";
            this.adxRibbonSeparator1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbReportError
            // 
            this.adxrbReportError.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.reportAnError;
            this.adxrbReportError.Id = "adxRibbonButton_dc272321632241dc93dc2c7d0d37d602";
            this.adxrbReportError.Image = 7;
            this.adxrbReportError.ImageList = this.imgRibbonIcons;
            this.adxrbReportError.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbReportError.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbReportError.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxrbReportError.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbRibbonButton_OnClick);
            // 
            // adxrbDebugOptions
            // 
            this.adxrbDebugOptions.Caption = "Debug";
            this.adxrbDebugOptions.Id = "adxRibbonButton_2eb85f3fdddc4bfeb87408112f2f9d4f";
            this.adxrbDebugOptions.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbDebugOptions.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbDebugOptions.Visible = false;
            // 
            // rtabInspectorMessage
            // 
            this.rtabInspectorMessage.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_MessageCaption;
            this.rtabInspectorMessage.Controls.Add(this.adxrgSendSecure);
            this.rtabInspectorMessage.Controls.Add(this.adxRibbonGroup1);
            this.rtabInspectorMessage.Id = "adxRibbonTab_8ac0515b69aa41d0ad5bfead326a6b56";
            this.rtabInspectorMessage.IdMso = "TabNewMailMessage";
            this.rtabInspectorMessage.Ribbons = ((AddinExpress.MSO.ADXRibbons)(2L));
            // 
            // adxrgSendSecure
            // 
            this.adxrgSendSecure.Controls.Add(this.adxrbSendSecure);
            this.adxrgSendSecure.Id = "adxRibbonGroup_53b0a793cb524d49bb8f7f09bbcbce25";
            this.adxrgSendSecure.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrgSendSecure.InsertBeforeIdMso = "GroupClipboard";
            this.adxrgSendSecure.Ribbons = ((AddinExpress.MSO.ADXRibbons)(2L));
            this.adxrgSendSecure.ScreenTip = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SendSecureScreenTip;
            this.adxrgSendSecure.SuperTip = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SendSecureMessageSuperTip;
            this.adxrgSendSecure.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxrgSendSecure_PropertyChanging);
            // 
            // adxrbSendSecure
            // 
            this.adxrbSendSecure.Caption = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SendSecureCaption;
            this.adxrbSendSecure.Id = "adxRibbonButton_82ef8cb1b2c349dcbe67c161fb308916";
            this.adxrbSendSecure.Image = 0;
            this.adxrbSendSecure.ImageList = this.imgRibbonIcons;
            this.adxrbSendSecure.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbSendSecure.Ribbons = ((AddinExpress.MSO.ADXRibbons)(2L));
            this.adxrbSendSecure.ScreenTip = galvadex.Client.COMAddin.OL.Properties.Toolbar.AddinModule_InitializeComponent_SendSecureScreenTip;
            this.adxrbSendSecure.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxrbSendSecure.Tag = 10;
            this.adxrbSendSecure.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxrbSendSecure_OnClick);
            this.adxrbSendSecure.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxrbSendSecure_PropertyChanging);
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Controls.Add(this.adxrbShareSecureFile);
            this.adxRibbonGroup1.Controls.Add(this.adxrbSendDocForApproval);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_9e1ffea67b4440b1987aa550c8f63d21";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.InsertBeforeIdMso = "GroupIncludeMainTab";
            this.adxRibbonGroup1.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            // 
            // adxrbShareSecureFile
            // 
            this.adxrbShareSecureFile.Id = "adxRibbonButton_2316435efbaf48be980941e95b660948";
            this.adxrbShareSecureFile.Image = 2;
            this.adxrbShareSecureFile.ImageList = this.imgRibbonIcons;
            this.adxrbShareSecureFile.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbShareSecureFile.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            this.adxrbShareSecureFile.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxrbSendDocForApproval
            // 
            this.adxrbSendDocForApproval.Id = "adxRibbonButton_ea40f0fb0e1c480ebfc0d5971e11fec7";
            this.adxrbSendDocForApproval.Image = 1;
            this.adxrbSendDocForApproval.ImageList = this.imgRibbonIcons;
            this.adxrbSendDocForApproval.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbSendDocForApproval.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            this.adxrbSendDocForApproval.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // rtabInsert
            // 
            this.rtabInsert.Controls.Add(this.adxRibbonGroup6);
            this.rtabInsert.Id = "adxRibbonTab_085762a5939a4c53baec9a4763ab3f11";
            this.rtabInsert.IdMso = "TabInsert";
            this.rtabInsert.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            // 
            // adxRibbonGroup6
            // 
            this.adxRibbonGroup6.Controls.Add(this.adxrbShareSecureFile2);
            this.adxRibbonGroup6.Controls.Add(this.adxrbSendDocForAproval2);
            this.adxRibbonGroup6.Id = "adxRibbonGroup_38deccbe87014104a38e1f0b2edb7b8a";
            this.adxRibbonGroup6.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup6.InsertBeforeIdMso = "GroupInclude";
            this.adxRibbonGroup6.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            // 
            // adxrbShareSecureFile2
            // 
            this.adxrbShareSecureFile2.Id = "adxRibbonButton_c4ec832804dc4ca2b8f06238c9dec26b";
            this.adxrbShareSecureFile2.Image = 2;
            this.adxrbShareSecureFile2.ImageList = this.imgRibbonIcons;
            this.adxrbShareSecureFile2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbShareSecureFile2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            this.adxrbShareSecureFile2.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxrbSendDocForAproval2
            // 
            this.adxrbSendDocForAproval2.Id = "adxRibbonButton_f59db936622d4bd5aff6c8dbfd92911e";
            this.adxrbSendDocForAproval2.Image = 1;
            this.adxrbSendDocForAproval2.ImageList = this.imgRibbonIcons;
            this.adxrbSendDocForAproval2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbSendDocForAproval2.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            this.adxrbSendDocForAproval2.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxRibbonGroup3
            // 
            this.adxRibbonGroup3.Id = "adxRibbonGroup_b58a6734d3234896b397c13fc54f2a59";
            this.adxRibbonGroup3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup3.Ribbons = ((AddinExpress.MSO.ADXRibbons)(63895502851L));
            // 
            // tabExplorerCompose
            // 
            this.tabExplorerCompose.Context = "Outlook.TabComposeTools";
            this.tabExplorerCompose.Controls.Add(this.adxRibbonGroup5);
            this.tabExplorerCompose.Id = "adxRibbonTab_a8b797cd1ef240cda60527cfc4c1ada7";
            this.tabExplorerCompose.IdMso = "TabMessage";
            this.tabExplorerCompose.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxRibbonGroup5
            // 
            this.adxRibbonGroup5.Controls.Add(this.adxrbShareFileExplorer3);
            this.adxRibbonGroup5.Controls.Add(this.adxrbSendDocsForApprovalExplorer3);
            this.adxRibbonGroup5.Id = "adxRibbonGroup_02bb8714476b420690d4ca4237e1bc04";
            this.adxRibbonGroup5.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup5.InsertBeforeIdMso = "GroupIncludeMainTab";
            this.adxRibbonGroup5.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            // 
            // adxrbShareFileExplorer3
            // 
            this.adxrbShareFileExplorer3.Caption = "Share stuff";
            this.adxrbShareFileExplorer3.Id = "adxRibbonButton_0b8465c612034d0c9bcf834a08dad273";
            this.adxrbShareFileExplorer3.Image = 2;
            this.adxrbShareFileExplorer3.ImageList = this.imgRibbonIcons;
            this.adxrbShareFileExplorer3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbShareFileExplorer3.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbShareFileExplorer3.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            // 
            // adxrbSendDocsForApprovalExplorer3
            // 
            this.adxrbSendDocsForApprovalExplorer3.Caption = "Send stuff for approvals";
            this.adxrbSendDocsForApprovalExplorer3.Id = "adxRibbonButton_b3fa6b67af11428bb4750d7189c51b77";
            this.adxrbSendDocsForApprovalExplorer3.Image = 1;
            this.adxrbSendDocsForApprovalExplorer3.ImageList = this.imgRibbonIcons;
            this.adxrbSendDocsForApprovalExplorer3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxrbSendDocsForApprovalExplorer3.Ribbons = ((AddinExpress.MSO.ADXRibbons)(16777216L));
            this.adxrbSendDocsForApprovalExplorer3.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.AddinName = "PelleMex Add-in";
            this.Description = "PelleMex Add-in for Office";
            this.SupportedApps = ((AddinExpress.MSO.ADXOfficeHostApp)((AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook)));
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
            this.OnRibbonBeforeLoad += new AddinExpress.MSO.ADXRibbonBeforeLoad_EventHandler(this.AddinModule_OnRibbonBeforeLoad);
            this.OnRibbonLoaded += new AddinExpress.MSO.ADXRibbonLoaded_EventHandler(this.AddinModule_OnRibbonLoaded);
            ((System.ComponentModel.ISupportInitialize)(this.picDefaultPenIcon)).EndInit();
        }
    }
}
