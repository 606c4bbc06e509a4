/*
 * Builds the toolbar strip of drop-down buttons hosted in the mail client: new secure message,
 * secure webmail, an invite notice, and tools and help menus. The constructor hides every main
 * button behind a loading label. InitConfig runs once: it subscribes to static COlState and
 * CConfig events, applies colours, shows the buttons and sets the default portal icon. The two
 * drop-down menus fill lazily: btnNewSelretecWCI_PopupOpen calls LoadActivations when a COlState
 * flag asks for it or the designer's placeholder label is still visible, and btnNewGalvadex_Paint
 * re-applies icon and menus while COlState.needReloadDefPENMenuIcon is set. Icons load
 * asynchronously and are applied through AddinModule.CurrentInstance.Runner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Threading.Tasks;

using DevComponents.DotNetBar;

using galvadex.Client.COMAddin.OL.Legacy;
using static galvadex.Client.COMAddin.OL.Legacy.svcData;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Notifications;
using galvadex.Client.COMAddin.OL.Implementation.Workflow;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;

namespace galvadex.Client.COMAddin.OL.Toolbars
{
    public partial class ucExpButtonsBar : UserControl
    {
        /// <summary>
        /// Shown by btnNewGalvadex_Click and btnWCI_Click when there is no default activation or
        /// secure account to act on.
        /// </summary>
        readonly WelcomeWagon welcome = new WelcomeWagon();
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Until InitConfig runs, only the "initializing..." label shows; the five main buttons and
        /// the Check for Updates item are hidden, and _bInitConfigured is cleared after
        /// InitializeComponent.
        /// </summary>
        public ucExpButtonsBar()
        {
            Application.EnableVisualStyles();
            InitializeComponent();
            _bInitConfigured = false;

            btnNewGalvadex.Visible = btnWCI.Visible = btnTools.Visible = btnInvite.Visible = btnHelp.Visible = false;
            btnCheckForUpdates.Visible = false;
            lblLoading.Visible = true;
        }

        /// <summary>
        /// A null feature returns without touching the item, so it keeps the designer's Text and
        /// Visible: items 3 to 5 stay hidden, while items 1 and 2, Policies and About stay visible.
        /// Otherwise the item shows only when feature.value is true and uiAttributes has a
        /// non-empty customText and extLink, and its text becomes customText. Example: value true,
        /// customText "Guide", extLink empty gives a hidden item with its text unchanged.
        /// </summary>
        private void CustomizeHelpLink(ButtonItem helpButton, Feature feature)
        {
            if (feature == null)
            {
                return;
            }

            bool visible = feature.value && feature.uiAttributes != null
                           && !string.IsNullOrEmpty(feature.uiAttributes.customText) && !string.IsNullOrEmpty(feature.uiAttributes.extLink);
            if (visible)
            {
                helpButton.Text = feature.uiAttributes.customText;
            }
            helpButton.Visible = visible;
        }

        /// <summary>
        /// Set by InitConfig and exposed through isConfigured; it guards against running the
        /// configuration twice.
        /// </summary>
        bool _bInitConfigured;
        /// <summary>
        /// Created on the first timer tick and reused by later ticks.
        /// </summary>
        AlertCustom _alerts;

        /// <summary>
        /// Copied from COlState.majorOlVersion in InitConfig, so it is 0 when the Load event calls
        /// ReloadColors before that; ReloadColors applies its gradient only when this is 12.
        /// </summary>
        public int olMajorVersion
        {
            get;
            set;
        }

        public bool isConfigured
        {
            get
            {
                return _bInitConfigured;
            }
        }

        /// <summary>
        /// The flag is set before the colour, menu and icon steps, so a second call skips even if
        /// one of those steps threw. The event handlers are therefore subscribed once per instance.
        /// </summary>
        public void InitConfig()
        {
            if (_bInitConfigured)
            {
                logger.Info("ucExpButtonsBar.InitConfig :: Already executed. Skipping configuration");
                return;
            }
            logger.Info("ucExpButtonsBar.InitConfig :: executed");

            COlState.OnDefaultPENIconChange += new EventHandler(COlState_OnDefaultPENIconChange);
            COlState.OnInternetConnectionChange += new EventHandler(COlState_OnInternetConnectionChange);
            CConfig.onActivationsChangedEvent += new CConfig.ActivationNotifier(CConfig_onActivationsChangedEvent);

            bool bCanConnectToInternet = COlState.isInternetAvailable;
            _bInitConfigured = true;

            olMajorVersion = COlState.majorOlVersion;
            // Colours first, then the main buttons are shown and help items set, then the icon and
            // tooltips. Only after that is the loading label hidden and the control repainted.
            ReloadColors();
            CustomizeMenus();
            ReloadDefaultPENIcon("InitConfig");

            lblLoading.Visible = false;
            Invalidate();

            // Arms a one-shot alert 30 seconds later; the tick handler disables the timer before
            // showing it.
            if (COlState.isUsingOutlookConnector)
            {
                tmrNotifications.Interval = 30000;
                tmrNotifications.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the main buttons and always hides the chat item. Tests follows the enableTestMenu
        /// setting, and Check for Updates shows only for ClickOnce or ClickTwice deployments. Help
        /// items follow the default activation's package features.
        /// </summary>
        public void CustomizeMenus()
        {
            btnNewGalvadex.Visible = true;
            btnWCI.Visible = true;
            btnInvite.Visible = true;
            btnTools.Visible = true;
            btnHelp.Visible = true;
            btnRepOnline.Visible = false;
            btnTests.Visible = CConfig.settings.rtOps.enableTestMenu;
            btnCheckForUpdates.Visible = COlState.isClickOnceDeployed || COlState.isClickTwiceDeployed;

            CActivation oCurActivation = CConfig.GetDefaultActivation();
            if (oCurActivation != null && oCurActivation.packageFeatures != null)
            {
                CustomizeHelpLink(btnHelpItem1, oCurActivation.packageFeatures.helpItem1);
                CustomizeHelpLink(btnHelpItem2, oCurActivation.packageFeatures.helpItem2);
                CustomizeHelpLink(btnHelpItem3, oCurActivation.packageFeatures.helpItem3);
                CustomizeHelpLink(btnHelpItem4, oCurActivation.packageFeatures.helpItem4);
                CustomizeHelpLink(btnHelpItem5, oCurActivation.packageFeatures.helpItem5);
                CustomizeHelpLink(btnPolicies, oCurActivation.packageFeatures.helpItem7Policies);
                CustomizeHelpLink(btnAbout, oCurActivation.packageFeatures.helpItem8About);
            }
            else
            {
                // Without an activation or feature list, an empty PackageFeatureList is built, so
                // every help item still goes through CustomizeHelpLink with whatever that list
                // yields for absent keys.
                var features = new CActivation.PackageFeatureList(new Dictionary<string, Feature>());
                
                CustomizeHelpLink(btnHelpItem1, features.helpItem1);
                CustomizeHelpLink(btnHelpItem2, features.helpItem2);
                CustomizeHelpLink(btnHelpItem3, features.helpItem3);
                CustomizeHelpLink(btnHelpItem4, features.helpItem4);
                CustomizeHelpLink(btnHelpItem5, features.helpItem5);
                CustomizeHelpLink(btnPolicies, features.helpItem7Policies);
                CustomizeHelpLink(btnAbout, features.helpItem8About);
            }
        }



        /// <summary>
        /// Runs on each connectivity change. It sets the tray tooltip to connected or offline,
        /// shows a four-second balloon with matching icon and text, and leaves the tray icon
        /// visible.
        /// </summary>
        private void COlState_OnInternetConnectionChange(object sender, EventArgs e)
        {
            bool bCanConnectToInternet = COlState.isInternetAvailable;
            nfyTrayIcon.Text = string.Format("Secure MS Outlook Toolbar for Outlook -- [{0}]", bCanConnectToInternet ? "connected" : "offline");
            if (bCanConnectToInternet)
            {
                nfyTrayIcon.BalloonTipIcon = ToolTipIcon.Info;
                nfyTrayIcon.BalloonTipTitle = "Secure MS Outlook Toolbar -- Internet connection restored";
                nfyTrayIcon.BalloonTipText = "Internet connection has been restored. All zendavo services are now available again";
            }
            else
            {
                nfyTrayIcon.BalloonTipIcon = ToolTipIcon.Error;
                nfyTrayIcon.BalloonTipTitle = "Secure MS Outlook Toolbar -- Disconnected from Internet";
                nfyTrayIcon.BalloonTipText = "Secure MS Outlook Toolbar does not have access to Internet. Please check that your Internet connection is available. During this time, all zendavo services have been disabled.";
            }
            nfyTrayIcon.Visible = true;
            nfyTrayIcon.ShowBalloonTip(4000);

            // Armed here whether or not the connector is in use, so each connectivity change is
            // followed by one alert tick 20 seconds later.
            tmrNotifications.Interval = 20000;
            tmrNotifications.Enabled = true;
        }

        private void tmrNotifications_Tick(object sender, EventArgs e)
        {
            logger.Info("tmrNotifications_Tick called");
            // Disabling first makes each arming of the timer give exactly one alert.
            tmrNotifications.Enabled = false;
            if (_alerts == null)
            {
                _alerts = new AlertCustom();
            }
            // Places the alert within the working area of the screen that holds this control.
            _alerts.Configure(Properties.Toolbar.tbrOutlookConnectorTitle, Properties.Toolbar.tbrOutlookConnectorDescription, Screen.GetWorkingArea(this));
            _alerts.Show(false);
        }

        /// <summary>
        /// ReloadDefaultPENIcon runs on whatever thread raised the event; only the button
        /// invalidation is marshalled with Invoke when needed.
        /// </summary>
        void CConfig_onActivationsChangedEvent(ActivationsChangedEventArgs e)
        {
            ReloadDefaultPENIcon("CConfig_onActivationsChangedEvent");
            if (InvokeRequired)
            {
                this.Invoke((MethodInvoker) (() => btnNewGalvadex.Invalidate()));
                return;
            }
            btnNewGalvadex.Invalidate();
        }

        /// <summary>
        /// Same pattern as the activations handler: reload on the raising thread, then repaint the
        /// New button on the control's thread.
        /// </summary>
        void COlState_OnDefaultPENIconChange(object sender, EventArgs e)
        {
            ReloadDefaultPENIcon("COlState_OnDefaultPENIconChange");
            if (InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => btnNewGalvadex.Invalidate()));
                return;
            }
            btnNewGalvadex.Invalidate();
        }

        /// <summary>
        /// Builds one drop-down entry for an activation. bIsNewSelretec chooses whether a click
        /// composes a new secure message or opens the webmail mailbox.
        /// </summary>
        private void AddMenuItem(SubItemsCollection parentList, CActivation oAct, bool bIsNewSelretec)
        {
            var tsbItem = new ButtonItem();

            tsbItem.ButtonStyle = eButtonStyle.ImageAndText;
            // Ampersands are doubled so they display literally instead of marking a mnemonic;
            // "A&B" becomes "A&&B".
            var captionName = oAct.GetCaption(false).Replace("&", "&&");

            #pragma warning disable 4014
            // Not awaited: the item is added without an image, and the icon is set later through
            // Runner only if RetrieveImage returns one.
            Task.Run(async () =>
            {
                var penIcon = await AddinModule.CurrentInstance.PenIcons.RetrieveImage(oAct.pen.penGuid, 24);
                if (penIcon != null)
                {
                    await AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        tsbItem.Image = penIcon.ToImage();
                    });
                }
            });
            #pragma warning restore 4014
            // With more than one enabled activation, the default one is marked with larger, bold,
            // dark blue markup text; with a single enabled activation no marking is added.
            if (CConfig.activations.countEnabled > 1 && oAct.isDefault)
            {
                captionName = string.Format("<font color=\"#17365D\" size=\"+2\"><b>{0}</b></font>",
                                            captionName);
            }
            tsbItem.Text = captionName;
            // The click handlers pass Tag on as an account binding key (user|portal guid, see
            // SecureAccountBinding.GetKey), the pair the binding was upgraded from.
            tsbItem.Tag = $"{oAct.email}|{oAct.penGuid}";
            if (bIsNewSelretec)
            {
                tsbItem.Click += new EventHandler(tsbItemNewSelretec_Click);
            }
            else
            {
                tsbItem.Click += new EventHandler(tsbItemOpenWCI_Click);
            }
            parentList.Add(tsbItem);
        }

        /// <summary>
        /// Adds a parent entry titled with the email even when no activation matches, which leaves
        /// it with an empty submenu. The scan compares emails with ==, so the match is ordinal and
        /// case-sensitive.
        /// </summary>
        private void AddEmailMenuItem(List<CActivation> actList, SubItemsCollection parentList, string sEmail, bool bIsNewSelretec)
        {
            var tsbItemParent = new ButtonItem();

            tsbItemParent.ButtonStyle = eButtonStyle.ImageAndText;
            tsbItemParent.Text = sEmail;
            parentList.Add(tsbItemParent);

            for (int i = 0; i < actList.Count; i++)
            {
                if (actList[i].email == sEmail)
                {
                    AddMenuItem(tsbItemParent.SubItems, actList[i], bIsNewSelretec);
                }                
            }
        }

        public void ReloadDefaultPENIcon(string sSource)
        {
            logger.Info("Reloading default PEN icon from " + sSource);
            // Records the last step reached so the catch block can log where the failure happened.
            string lastAccess = "starting";
            try
            {
                lastAccess = "get def act";
                CActivation oCurActivation = CConfig.GetDefaultActivation();
                if (oCurActivation == null)
                {
                    logger.Info("System error. ReloadDefaultPENIcon called CConfig.GetDefaultActivation and received a null reference");
                    return;
                }
                lastAccess = "set image";

                // The image is set later in a continuation through Runner. The try covers only the
                // synchronous steps, so the tooltips below can be set before the icon arrives.
                AddinModule.CurrentInstance.PenIcons.RetrieveImage(oCurActivation.pen.penGuid, 24).ContinueWith(bt =>
                {
                    AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        btnNewGalvadex.Image = bt.Result.ToImage();
                    });
                });
                
                // Both tooltips are format strings filled with the default activation's
                // GetCaption(true) text.
                btnNewGalvadex.Tooltip = string.Format(Properties.Toolbar.tbrBtnNewSelretecCustom, oCurActivation.GetCaption(true));
                btnWCI.Tooltip = string.Format(Properties.Toolbar.tbrBtnWCICustom, oCurActivation.GetCaption(true));

                lastAccess = "set back color";                
            }
            catch (Exception err)
            {
                logger.Info(err, "ReloadDefaultPENIcon", lastAccess);
            }
            finally
            {
                // This runs in finally, so the flag is cleared even after a null activation or an
                // exception. btnNewGalvadex_Paint will not retry until something sets the flag
                // again.
                COlState.needReloadDefPENMenuIcon = false;
            }
        }

        /// <summary>
        /// Rebuilds both drop-downs from scratch. Clear also removes the designer's placeholder
        /// labels, which are then hidden so btnNewSelretecWCI_PopupOpen stops treating the menu as
        /// unloaded.
        /// </summary>
        public void LoadActivations()
        {
            // Cleared before the rebuild, so a failure partway through is not retried because of
            // this flag.
            COlState.needReloadMenus = false;

            btnNewGalvadex.SubItems.Clear();
            btnWCI.SubItems.Clear();

            var prefList = CConfig.preferredActivations;
            if (prefList == null)
            {
                // On a null list both menus stay empty, and lblWCIComment is never hidden, so the
                // next popup open rebuilds again.
                return;
            }
            int iAllowedCounter = CConfig.activationsAllowedEmailsCount;
            // With one allowed email, every preferred activation is added directly to both menus.
            // Otherwise each preferred email index gets a parent entry; a count of 2 gives two
            // email parents per menu, each holding the activations whose email matches. A count of
            // 0 also takes the else branch and adds nothing.
            if (iAllowedCounter == 1)
            {
                COlState.multipleEmailMenu = false;
                for (int i = 0; i < prefList.Count; i++)
                {
                    AddMenuItem(btnNewGalvadex.SubItems, prefList[i], true);
                    AddMenuItem(btnWCI.SubItems, prefList[i], false);
                }
            }
            else
            {
                COlState.multipleEmailMenu = true;
                for (int i = 0; i < iAllowedCounter; i++)
                {                         
                    string sEmail = CConfig.GetPreferredEmail(i);
                    AddEmailMenuItem(prefList, btnNewGalvadex.SubItems, sEmail, true);
                    AddEmailMenuItem(prefList, btnWCI.SubItems, sEmail, false);
                }
            }
            lblNewEmail2Comment.Visible = false;
            lblWCIComment.Visible = false;
        }

        /// <summary>
        /// The security warning is re-enabled in finally even if Push or DoAction throws; the
        /// exception itself is not caught here. The item's Tag is pushed before DoAction.
        /// </summary>
        private void tsbItemNewSelretec_Click(object sender, EventArgs e)
        {
            try
            {
                COlState.DisableSecWarning();
                ComposeActionRegistry.Push(ComposeAction.NewSecure, (string)(sender as ButtonItem).Tag);
                Composing.DoAction(ComposeAction.NewSecure);
            }
            finally
            {
                COlState.EnableSecWarning();
            }
        }

        private void tsbItemOpenWCI_Click(object sender, EventArgs e)
        {
            // Opens the mailbox for the account key held in the item's Tag.
            COlUIHandler.ShowMailbox((string)(sender as ButtonItem).Tag);
        }

        /// <summary>
        /// The designer gives each help item a CommandParameter key, matched here
        /// case-insensitively. Each key is paired with a fallback address, empty for items 3 to 5.
        /// Other keys do nothing; About has its own handler.
        /// </summary>
        private void btnPackageFeatureLink_Click(object sender, EventArgs e)
        {
            string sButton = ((sender as ButtonItem).CommandParameter).ToString();

            if (sButton.Equals("helpItem1", StringComparison.InvariantCultureIgnoreCase))
            {
                COlUIHandler.PackageFeatureLinkOnClick(sButton, "http://help.vendor-site.example/");
            }
            else if (sButton.Equals("helpItem2", StringComparison.InvariantCultureIgnoreCase))
            {
                COlUIHandler.PackageFeatureLinkOnClick(sButton, "http://help.vendor-site.example/");
            }
            else if (sButton.Equals("helpItem3", StringComparison.InvariantCultureIgnoreCase))
            {
                COlUIHandler.PackageFeatureLinkOnClick(sButton, "");
            }
            else if (sButton.Equals("helpItem4", StringComparison.InvariantCultureIgnoreCase))
            {
                COlUIHandler.PackageFeatureLinkOnClick(sButton, "");
            }
            else if (sButton.Equals("helpItem5", StringComparison.InvariantCultureIgnoreCase))
            {
                COlUIHandler.PackageFeatureLinkOnClick(sButton, "");
            }
            else if (sButton.Equals("helpItem7Policies", StringComparison.InvariantCultureIgnoreCase))
            {
                COlUIHandler.PackageFeatureLinkOnClick(sButton, "http://www.vendor-site.example/policies");
            }
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            ToolbarMessage.ShowAbout();
        }

        private void btnCheckForUpdates_Click(object sender, EventArgs e)
        {
            COlUIHandler.CheckForUpdates(false);
        }

        private void btnCustomerFeedback_Click(object sender, EventArgs e)
        {
            ToolbarErrors.ShowContactSupportDialog(Properties.Toolbar.tbrBtnCustFeedback, Properties.Toolbar.tbrBtnCustFeedbackTitle, "", 0, "", "");
        }

        private void btnReportBug_Click(object sender, EventArgs e)
        {
            ToolbarErrors.ShowContactSupportDialog(Properties.Toolbar.tbrReportErrorCaption, Properties.Toolbar.tbrReportErrorTitle, "", 0, "", "");
        }

        private void btnPreferences_Click(object sender, EventArgs e)
        {
            galvadex.Client.Dialogs.frmPreferences.ShowPreferences();
        }

        private void btnAccounts_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts like a menu bar. Hovering one main button while another of the four drop-down
        /// buttons is open closes the open one and opens the hovered one, unless the hovered one is
        /// a split button. Only the first open button is handled, checked in the order Help, Tools,
        /// New, Webmail.
        /// </summary>
        private void btnMain_MouseHover(object sender, EventArgs e)
        {
            var b = sender as ButtonX;
            if (b != btnHelp && btnHelp.Expanded)
            {
                btnHelp.Expanded = false;
                if (!b.SplitButton)
                {
                    b.Expanded = true;
                }
            }
            else if (b != btnTools && btnTools.Expanded)
            {
                btnTools.Expanded = false;
                if (!b.SplitButton)
                {
                    b.Expanded = true;
                }
            }
            else if (b != btnNewGalvadex && btnNewGalvadex.Expanded)
            {
                btnNewGalvadex.Expanded = false;
                if (!b.SplitButton)
                {
                    b.Expanded = true;
                }
            }
            else if (b != btnWCI && btnWCI.Expanded)
            {
                btnWCI.Expanded = false;
                if (!b.SplitButton)
                {
                    b.Expanded = true;
                }
            }
        }

        /// <summary>
        /// Shared by the New and Webmail buttons; either one rebuilds both menus. Nothing is
        /// rebuilt without a default activation. Only LoadActivations hides lblWCIComment, so the
        /// first open always rebuilds.
        /// </summary>
        private void btnNewSelretecWCI_PopupOpen(object sender, EventArgs e)
        {
            try
            {
                if (CConfig.GetDefaultActivation() == null)
                {
                    return;
                }
                if (COlState.needReloadMenus || COlState.needReloadDefPENMenuIcon || lblWCIComment.Visible)
                {
                    logger.Info("New galvadex / Webmail Client menu is empty. Ready to reload menues");
                    try
                    {
                        LoadActivations();
                    }
                    catch (Exception err)
                    {
                        logger.Info(err);
                    }
                }
            }
            catch (Exception err)
            {
                logger.Info(err);
            }
        }

        /// <summary>
        /// Unlike menu items, which push an email|pen key, this pushes the default activation's
        /// guid. Exceptions are logged and the warning is re-enabled in finally.
        /// </summary>
        private void btnNewGalvadex_Click(object sender, EventArgs e)
        {
            try
            {
                COlState.DisableSecWarning();

                CActivation oCurActivation = CConfig.GetDefaultActivation();
                if (oCurActivation == null)
                {
                    welcome.Welcome();
                    return;
                }
                ComposeActionRegistry.Push(ComposeAction.NewSecure, oCurActivation.guid);
                Composing.DoAction( ComposeAction.NewSecure );
            }
            catch (Exception err)
            {
                logger.Info(err);
            }
            finally
            {
                COlState.EnableSecWarning();
            }
        }

        /// <summary>
        /// Uses SecureAccountBinding.Default rather than the default activation to decide between
        /// the welcome flow and the mailbox.
        /// </summary>
        private void btnWCI_Click(object sender, EventArgs e)
        {
            try
            {
                var secureaccount = SecureAccountBinding.Default;
                if (secureaccount == null)
                {
                    welcome.Welcome();
                    return;
                }

                COlUIHandler.ShowMailbox(secureaccount);
            }
            catch (Exception err)
            {
                logger.Info(err);
            }
        }

        /// <summary>
        /// Runs only while the flag is set and at least one activation is enabled.
        /// ReloadDefaultPENIcon clears the flag, so each setting of it gives one reload of icon,
        /// tooltips and menus.
        /// </summary>
        private void btnNewGalvadex_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (COlState.needReloadDefPENMenuIcon && CConfig.activations != null && CConfig.activations.countEnabled > 0)
                {
                    ReloadDefaultPENIcon("btnNewGalvadex_Paint");
                    CustomizeMenus();
                }
            }
            catch (Exception err)
            {
                logger.Info(err);
            }            
        }

        private void picLogo_Click(object sender, EventArgs e)
        {
            COlUtils.OpenBrowser("http://www.vendor-site.example", null);
        }

        /// <summary>
        /// Shared by the three comment labels; opens the markup link's href in the browser.
        /// </summary>
        private void lblComment_MarkupLinkClick(object sender, MarkupLinkClickEventArgs e)
        {
            COlUtils.OpenBrowser(e.HRef, null);
        }

        private void ucExpButtonsBar_SystemColorsChanged(object sender, EventArgs e)
        {
            logger.Info("ucExpButtonsBar_SystemColorsChanged");
            ReloadColors();
        }

        /// <summary>
        /// This can run before InitConfig has set olMajorVersion, in which case only the button
        /// styles are applied.
        /// </summary>
        private void ucExpButtonsBar_Load(object sender, EventArgs e)
        {
            logger.Info("ucExpButtonsBar_Load");
            ReloadColors();
        }

        private void ucExpButtonsBar_StyleChanged(object sender, EventArgs e)
        {
            logger.Info("ucExpButtonsBar_StyleChanged");
            ReloadColors();
        }

        /// <summary>
        /// Only shows an explanatory message; no invitation is sent from here.
        /// </summary>
        private void btnInvite_Click(object sender, EventArgs e)
        {
            const string message = "To invite new Users, simply send them a secure message. The system will automatically provision these new Users and send them the proper invitation message required to register with the Secure Message Center.";
            COlUtils.Show(message,"Inviting New Users", EMail2MsgBoxType.selretecOK);
        }

        /// <summary>
        /// Applies the Office2007 style to the New, Webmail, Tools and Help buttons, but not
        /// Invite. For major version 12 it reads the global renderer's colour table and returns
        /// after styling if the renderer is not an Office2007Renderer or has no table. It then
        /// picks a background for the bar and a gradient for the buttons from the initial scheme:
        /// Black gives a dark grey bar, Silver a light grey one, and anything else a blue one. The
        /// gradient always starts at white.
        /// </summary>
        public void ReloadColors()
        {
            try
            {
                btnNewGalvadex.Style = eDotNetBarStyle.Office2007;
                btnWCI.Style = eDotNetBarStyle.Office2007;
                btnTools.Style = eDotNetBarStyle.Office2007;
                btnHelp.Style = eDotNetBarStyle.Office2007;

                if (olMajorVersion == 12)
                {
                    logger.Info("Configuring ExpButtonsBar for OL2007");
                    var r = DevComponents.DotNetBar.Rendering.GlobalManager.Renderer as DevComponents.DotNetBar.Rendering.Office2007Renderer;
                    if (r == null)
                    {
                        return;
                    }
                    var t = r.ColorTable;
                    if (t == null)
                    {
                        return;
                    }
                    Color c1 = Color.FromArgb(255, 255, 255, 255);
                    Color c2 = Color.FromArgb(255, 255, 255, 255);
                    if (t.InitialColorScheme == DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black)
                    {
                        c1 = Color.FromArgb(255, 255, 255, 255);
                        c2 = Color.FromArgb(255, 234, 234, 234);
                        BackColor = Color.FromArgb(255, 64, 64, 64);
                    }
                    else if (t.InitialColorScheme == DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver)
                    {
                        c1 = Color.FromArgb(255, 255, 255, 255);
                        c2 = Color.FromArgb(255, 234, 234, 234);
                        BackColor = Color.FromArgb(255, 212, 216, 219);
                    }
                    else
                    {
                        //Blue
                        c1 = Color.FromArgb(255, 255, 255, 255);
                        c2 = Color.FromArgb(255, 229, 244, 254);
                        BackColor = Color.FromArgb(255, 196, 219, 249);
                    }

                    btnNewGalvadex.ColorScheme.BarBackground = c1;
                    btnWCI.ColorScheme.BarBackground = c1;
                    btnTools.ColorScheme.BarBackground = btnHelp.ColorScheme.BarBackground = c1;

                    btnNewGalvadex.ColorScheme.BarBackground2 = c2;
                    btnWCI.ColorScheme.BarBackground2 = c2;
                    btnTools.ColorScheme.BarBackground2 = btnHelp.ColorScheme.BarBackground2 = c2;
                }
                else
                {
                    logger.Info("Configuring ExpButtonsBar for OL2003");
                }
            }
            catch (Exception err)
            {
                logger.Info(err);
            }
        }

        /// <summary>
        /// Opens a fixed chat address in the browser; CustomizeMenus always hides this item.
        /// </summary>
        private void btnRepOnline_Click(object sender, EventArgs e)
        {
            const string url = "https://server.iad.liveperson.net/hc/YOUR_SITE_ID/?cmd=file&file=visitorWantsToChat&site=YOUR_SITE_ID&SESSIONVAR!opid=2&imageUrl=https://server.iad.liveperson.net/hcp/Gallery/ChatButton-Gallery/English/General/1a/&referrer='Outlook Toolbar'";
            COlUtils.OpenBrowser(url, null);
        }

        private void btnTest_Tests(object sender, EventArgs e)
        {
        }
    }
}
