/*
 * Drives the Outlook add-in's ribbon and explorer UI. It handles ribbon button clicks, builds the
 * explorer buttons bar with a background that depends on the Windows theme, and records reading
 * pane visibility in COlState. It also keeps the pen icon image lists and the per-activation
 * webmail buttons in step with the secure account bindings. SecureAccountBinding.All feeds
 * LoadPenIcons, which fills imlPenIcons and imlDefaultPenIcons and gives each binding an
 * ImageIndex. LoadActivationRibbonButtons then copies that index into the buttons built from the
 * activated bindings, and ReloadRibbonDefaultPENIcon shows or hides the SendSecure controls. The
 * click handlers read back the Tag and Description that these setup methods write on each button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using AddinExpress.MSO;
using AddinExpress.OL;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.Client.COMAddin.OL.Dialogs.WPF;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Toolbars;
using Microsoft.Office.Interop.Outlook;
using NLog;
using Explorer = Microsoft.Office.Interop.Outlook.Explorer;
using Microsoft.Win32;
using MelraRia.ClientLib.Utilities;
using Application = Microsoft.Office.Interop.Outlook.Application;
using MenuItem = System.Windows.Forms.MenuItem;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL
{
	public partial class AddinModule : ADXAddinModule
	{              
        
        /// <summary>
        /// Shows two message boxes for the selected mail item: first the count of its user
        /// properties, then each property's name, type and value joined into one string.
        /// </summary>
        private void btnTestItemProperties_Click(object sender)
        {
            // Security warnings stay disabled only for this property access; the finally block
            // turns them back on even if getting the item or reading its properties throws.
            try
            {
                this.DisableSecWarning();
                // The container holds the COM objects passed to Add and is disposed at the end of
                // the using block, so both the mail item and its property collection go through
                // Add.
                using (var ucc = new CComContainer())
                {
                    _MailItem msgItem = ucc.Add(COlUtils.GetSelectedMailItem(this.outlookApp));

                    UserProperties properties = ucc.Add(msgItem.UserProperties);
                    COlUtils.Show(string.Format(Properties.Toolbar.AddinModule_btnTestItemProperties_ItemPropertiesCountMessage, properties.Count));
                    string sMessage = "";

                    // Each property is appended with the format resource; when there are no
                    // properties, the second box shows an empty string.
                    foreach (UserProperty prop in properties)
                        sMessage += string.Format(Properties.Toolbar.AddinModule_btnTestItemProperties_NameTypeAndValue, prop.Name, prop.Type, prop.Value);

                    COlUtils.Show(sMessage);
                }
            }
            finally
            {
                this.EnableSecWarning();
            }
        }
        

        private void btnJoinPEN_Click(object sender)
        {

        }
        
        #region ControlsAdapter Events

        /// <summary>
        /// Supplies the control hosted in the explorer. It creates a new buttons bar, keeps it in
        /// expBtnBar, passes it the Outlook major version, initializes its configuration, and on
        /// hosts other than version 12 may paint a background that follows the theme.
        /// </summary>
        private void cadControlsAdapter_ControlNeeded(object sender, ref Control control)
        {
            try
            {
                logger.Info("ControlNeeded called");
                
                var buttonsBar = new ucExpButtonsBar();
                control = buttonsBar;

                ((ucExpButtonsBar)control).Tag = DateTime.Now.ToString();
                expBtnBar = ((ucExpButtonsBar) control);

                var b = expBtnBar.Tag == null;
                if (b)
                {
                    expBtnBar = ((ucExpButtonsBar)control);
                    expBtnBar.Tag = "static-instance";   
                }

                // The major version is the text before the first dot of HostVersion; for example,
                // "14.0.0.4760" gives 14, and text that does not parse falls back to 11.
                int iMajorVersion;
                if (!Int32.TryParse(HostVersion.Split('.')[0], out iMajorVersion))
                    iMajorVersion = 11;

                buttonsBar.olMajorVersion = iMajorVersion;
                if (!b)
                {
                    buttonsBar.InitConfig();
                }

                // Version 12 skips the background step entirely; on other versions a HostVersion
                // containing "NT 6." returns early and leaves the bar without a background image.
                if (iMajorVersion != 12)
                {
                    //Detect Non-XP
                    if (HostVersion.Contains("NT 6."))
                        return;

                    Bitmap imgBkGnd = null;

                    // For the XP themes, a bitmap one pixel wide and as tall as the control is
                    // filled row by row from the theme's color array, and Stretch then widens that
                    // column across the control.
                    switch (GetCurrentTheme())
                    {
                        case Theme.XPBlue:
                            imgBkGnd = new Bitmap(1, control.Height);

                            for (int iPos = 0; iPos < control.Height; iPos++)
                            {
                                // Rows past the end of the array repeat its last color; for a
                                // 30-pixel control and a 20-entry array, rows 20 to 29 all use
                                // entry 19.
                                if (iPos >= BlueColors.Length)
                                    imgBkGnd.SetPixel(0, iPos, BlueColors[BlueColors.Length - 1]);
                                else
                                    imgBkGnd.SetPixel(0, iPos, BlueColors[iPos]);
                            }
                            break;  

                        case Theme.XPGreen:                            
                            imgBkGnd = new Bitmap(1, control.Height);

                            for (int iPos = 0; iPos < control.Height; iPos++)
                            {
                                if (iPos >= GreenColors.Length)
                                    imgBkGnd.SetPixel(0, iPos, GreenColors[GreenColors.Length - 1]);
                                else
                                    imgBkGnd.SetPixel(0, iPos, GreenColors[iPos]);
                            }
                            break;

                        case Theme.XPSilver:                            
                            imgBkGnd = new Bitmap(1, control.Height);

                            for (int iPos = 0; iPos < control.Height; iPos++)
                            {
                                if (iPos >= SilverColors.Length)
                                    imgBkGnd.SetPixel(0, iPos, SilverColors[SilverColors.Length - 1]);
                                else
                                    imgBkGnd.SetPixel(0, iPos, SilverColors[iPos]);
                            }
                            break;

                        case Theme.WindowsClassic:
                            // The classic theme keeps the control's default background and sets no
                            // image.
                            return;
                    }

                    // The image stays null only when the theme matched no case, and then nothing
                    // is set.
                    if (imgBkGnd != null)
                    {
                        control.BackgroundImage = imgBkGnd;
                        control.BackgroundImageLayout = ImageLayout.Stretch;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the bar is logged at Info level and swallowed, so
                // Outlook still receives whatever control was assigned before the exception.
                logger.Info(ex);
            }
        }

        /// <summary>
        /// Reads the current user's ThemeManager key. When ThemeActive is "1", ColorName is matched
        /// without regard to case: NormalColor gives blue, HomeStead green and Metallic silver. A
        /// missing key, an inactive theme, or a missing or unknown color name all give
        /// WindowsClassic.
        /// </summary>
        private static Theme GetCurrentTheme()
        {
            RegistryKey rk = Registry.CurrentUser;
            using (RegistryKey rkTheme = rk.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\ThemeManager"))
            {
                if (rkTheme != null)
                {
                    if ((string)rkTheme.GetValue("ThemeActive") == "1")
                    {
                        string regvalue = (string)rkTheme.GetValue("ColorName");
                        if (regvalue != null)
                        {
                            if (String.Compare(regvalue, "NormalColor", true) == 0)
                                return Theme.XPBlue;
                            if (String.Compare(regvalue, "HomeStead", true) == 0)
                                return Theme.XPGreen;
                            if (String.Compare(regvalue, "Metallic", true) == 0)
                                return Theme.XPSilver;
                        }
                    }
                    rkTheme.Close();
                }
            }

            return Theme.WindowsClassic;
        }

        /// <summary>
        /// Returns the active explorer's window handle as an int. It returns 0 when there is no
        /// Outlook application or no active explorer, or when a COM call fails; a failure is logged
        /// as a warning.
        /// </summary>
        [ComVisible(false)]
        public int GetActiveExplorerHandle()
        {
            if (outlookApp != null)
            {
                try
                {
                    using (var ucc = new CComContainer())
                    {
                        Explorer explorer = ucc.Add(outlookApp.ActiveExplorer());
                        if (explorer != null)
                        {
                            return GetWindowHandle(explorer);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Warn(ex, "Can't get active explorer handle.");
                }
            }
            return 0;
        }

        /// <summary>
        /// Gets the native window through the IOleWindow interface. An object without that
        /// interface, a zero handle or an exception all give 0. ToInt32 throws on a 64-bit handle
        /// outside the int range, and that exception is caught and logged here.
        /// </summary>
        private int GetWindowHandle(object explorerOrInspector)
        {
            try
            {
                if (explorerOrInspector is IOleWindow)
                {
                    IntPtr wnd = IntPtr.Zero;
                    var oleWin = explorerOrInspector as IOleWindow;
                    oleWin.GetWindow(out wnd);
                    if (wnd != IntPtr.Zero)
                    {
                        return wnd.ToInt32();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Info(ex);
            }
            return 0;
        }

        /// <summary>
        /// Show/Hides the ADXOlFormsPane control
        /// </summary>
        private void adxolfrmPanes_ADXReadingPaneHide(object sender, ReadingPaneHideEventArgs args)
        {
            logger.Info($@"{nameof(adxolfrmPanes_ADXReadingPaneHide)} :: "+
                        $@"ReadingPane hidden. Previous value '{COlState.paneIsVisible}'");

            // The flag is set before any early return, so it is updated even for inline responses
            // or when nothing is selected.
            COlState.paneIsVisible = false;

            using (var ucc = new CComContainer())
            {
                // With an inline response open, nothing more is done after recording the flag.
                if (CMailItemEventHandlerCollection.Instance.ActiveExplorer.IsInlineResponse)
                    return;

                var mailItem = COlUtils.GetSelectedMailItem(COlState.adxModule.outlookApp);

                ucc.Add(mailItem);
                if (mailItem == null)
                    return;

                // Looks up the selected item among the retrieved messages by entry id. Only a
                // message flagged FYEO or confidential goes to MessageHiding, and the item is
                // saved only when HideMessageIfNeeded returns true.
                var tbMessage = CurrentInstance.RetrievedMessages.GetMessageByEntryId(mailItem);

                if (tbMessage != null)
                {
                    if (tbMessage.Options.IsFYEO || tbMessage.Options.IsConfidential)
                    {
                        if (MessageHiding.HideMessageIfNeeded(CMailItemEventHandlerCollection.Instance.ActiveExplorer, 
                            tbMessage, null, false, false))
                            mailItem.Save();
                    }
                }
            }
        }

        private void adxolfrmPanes_ADXReadingPaneShow(object sender, ReadingPaneShowEventArgs args)
        {
            logger.Info($@"{nameof(adxolfrmPanes_ADXReadingPaneShow)} :: " +
                        $@"ReadingPane visible (layout '{args.ReadingPaneLayout}'). Previous value '{COlState.paneIsVisible}'");

            // The flag is recorded before the checks below, so it is set even when no form
            // instance exists.
            COlState.paneIsVisible = true;

            // Returns when the second forms-pane item has no instances or its first instance is
            // null.
            if (this.adxolfrmPanes.Items[1].FormInstanceCount <= 0)
                return;

            if (adxolfrmPanes.Items[1].FormInstances(0) == null)
                return;

            var selItem = CMailItemEventHandlerCollection.Instance.ActiveExplorer.IsInlineResponse;
        }
        #endregion

        /// <summary>
        /// Refreshes all the SendSecure Ribbon Groups directly on the Mail / Appointment Inspector
        /// </summary>
        [ComVisible(false)]
        public void InvalidateSendRibbonGroup()
        {
            // Invalidating makes the ribbon query the SendSecure group's callbacks again, so its
            // controls are redrawn with the current values.
            this.adxrgSendSecure.Invalidate();
        }


        /// <summary>
        /// Routes clicks on the dynamic activation buttons using the Tag and Description that
        /// EnableRibbonButton writes. Tag 0 starts a new secure compose; any other Tag opens the
        /// webmail mailbox named by the Description key.
        /// </summary>
        private void DynamicRibbonButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Activation is a drop down button with new and webmail subbuttons
            if (sender is ADXRibbonSplitButton)
            {
                var objButton = sender as ADXRibbonSplitButton;
                // If the button has no description then we clicked the drop down arrow
                if (String.IsNullOrEmpty(objButton.Description))
                {
                    // Show the welcome box
                    welcome.Welcome();
                    // The action is recorded in ComposeActionRegistry before Composing.DoAction
                    // runs it; the plain-button path below follows the same order.
                    ComposeActionRegistry.Push(ComposeAction.NewSecure, objButton.Description);
                    Composing.DoAction(ComposeAction.NewSecure);
                }
                else // Process the single Secure Action
                {
                    if (objButton.Tag == 0) // NewSelretec
                    {
                        ComposeActionRegistry.Push(ComposeAction.NewSecure, objButton.Description);
                        Composing.DoAction(ComposeAction.NewSecure);
                    }
                    else // WebClient
                    {
                        COlUIHandler.ShowMailbox(objButton.Description);
                    }
                }
            }
            else if (sender is ADXRibbonButton)
            {
                var objButton = sender as ADXRibbonButton;
                if (objButton.Tag == 0) // NewSelretec
                {
                    ComposeActionRegistry.Push(ComposeAction.NewSecure, objButton.Description);
                    // Unlike the split-button path, the plain-button path also passes the
                    // description key to DoAction.
                    Composing.DoAction(ComposeAction.NewSecure, objButton.Description);
                }
                else // WebClient
                {
                    COlUIHandler.ShowMailbox(objButton.Description);
                }
            }
        }

        /// <summary>
        /// Only split buttons open the welcome box; clicks from any other sender are ignored.
        /// </summary>
        private void SplitButtonNoActivation_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!(sender is ADXRibbonSplitButton))
                return;

            welcome.Welcome();
        }


        /// <summary>
        /// Compares the sender with each of the module's ribbon buttons in turn. The first match
        /// runs and an unknown sender does nothing. Help items go through PackageFeatureLinkOnClick
        /// with a feature key and an address or a localized resource value.
        /// </summary>
        private void adxrbRibbonButton_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            #region Help and Support

            if (sender == this.adxrbReportError)
                ToolbarErrors.ShowContactSupportDialog(Properties.Toolbar.reportAnError, Properties.Toolbar.tbrReportErrorTitle, "", 0, "", "");
            else if (sender == this.adxrbHelpItem1)
                COlUIHandler.PackageFeatureLinkOnClick("helpItem1", "http://help.vendor.example/");
            else if (sender == this.adxrbHelpItem2)
                COlUIHandler.PackageFeatureLinkOnClick("helpItem2", "https://www.product.example/resources/product-updates");
            else if (sender == this.adxrbHelpItem3)
                COlUIHandler.PackageFeatureLinkOnClick("helpItem3", Properties.Toolbar.iOSAppLanguageLocal);
            else if (sender == this.adxrbHelpItem4)
                COlUIHandler.PackageFeatureLinkOnClick("helpItem4", Properties.Toolbar.iOSAppLanguageIntl);
            else if (sender == this.adxrbHelpItem5)
                COlUIHandler.PackageFeatureLinkOnClick("helpItem5", Properties.Toolbar.AndroidAppLanguageUrl);
            else if (sender == this.adxrbLiveChat)
                COlUtils.OpenBrowser("https://server.iad.liveperson.net/hc/<LIVEPERSON_SITE_ID>/?cmd=file&file=visitorWantsToChat&site=<LIVEPERSON_SITE_ID>&SESSIONVAR!opid=2&imageUrl=https://server.iad.liveperson.net/hcp/Gallery/ChatButton-Gallery/English/General/1a/&referrer='OL Toolbar 2010'", null);
            else if (sender == this.adxrbPolicies)
                COlUIHandler.PackageFeatureLinkOnClick("helpItem7Policies", "http://help.vendor.example/trust-center/pellemex-privacy-policy");
            else if (sender == this.adxrbAbout)
                Dialogs.ToolbarMessage.ShowAbout();
            else if (sender == this.adxrbCheckForUpdates)
                COlUIHandler.CheckForUpdates(false);
            else if (sender == this.adxrbProcessQueueAsync)
            {
                logger.Info($"Advanced.ProcessQueueAsync :: Calling {nameof(QueueHandlerLauncher)}.{nameof(QueueHandlerLauncher.Start)}");
                // The queue handler start is logged before it is called, so the log shows the
                // request even if Start throws.
                QueueHandlerLauncher.Start(true);
            }
            #endregion

            #region Feature Buttons
            else if (sender == this.adxrbPreferences)
            {
                // The width and log level are saved before the dialog, so only real changes resize
                // open pellemex forms or reload the logging setup.
                var origWidth = CConfig.settings.PelleMexWidth;
                var lLevel = CConfig.settings.LoggingLevel;
                //Need to call Preferences.Load when saving into a local as the serializer doesn't call the constructor
                var pcontainer = new PreferencesForm {Preferences = new Preferences()};
                // The dialog is owned by Outlook's main window before it loads and shows, so the
                // modal window stays above Outlook.
                WpfExtensions.SetOwnerToMainWindow(pcontainer);
                pcontainer.Preferences.Load();
                if (pcontainer.ShowDialog() == true)
                {
                    // Settings are committed only when ShowDialog returns true; cancelling or
                    // closing leaves the stored settings as they were.
                    pcontainer.Preferences.CommitChanges();
                    
                    if (CConfig.settings.PelleMexWidth != origWidth)
                    {
                        var forms = CurrentInstance.GetAllForms();
                        // Every open form recalculates its width from the new setting through
                        // UpdateWidth.
                        foreach (IPelleMexForm f in forms)
                        {
                            f.UpdateWidth();
                        }
                    }

                    if (CConfig.settings.LoggingLevel != lLevel)
                    {
                        // The stored level name is parsed with NLog's LogLevel.FromString, which
                        // throws for a name it does not know.
                        CurrentInstance.SetLogConfiguration(NLog.LogLevel.FromString(CConfig.settings.LoggingLevel));
                    }
                }
            }
            else if (sender == this.adxrbEmail2Accounts)
            {
                ShowAccountsList();
            }

            #endregion
        }

        /// <summary>
        /// Opens the accounts list: the ribbon's Accounts button and the 2007 menu's Accounts item.
        /// </summary>
        internal static void ShowAccountsList()
        {
            // Builds the accounts view model and shows the accounts dialog modally over the main
            // window; the call returns only when the dialog closes.
            var accountList = ViewModelExtensions.Create();
            var registerForm =  new AccountsListForm();
            registerForm.SetOwnerToMainWindow();
            registerForm.DataContext = accountList;
            registerForm.ShowDialog();
        }

        /// <summary>
        /// Applies the default binding to the SendSecure group, then decides what the inspector
        /// button does. With neither a default nor any activated binding, the button is hidden.
        /// With a default, the menus are rebuilt and the button is shown. With no default but other
        /// activations, the method returns after hiding the group and leaves the button unchanged.
        /// The source argument is used only in the log.
        /// </summary>
        internal void ReloadRibbonDefaultPENIcon(string source)
		{
            logger.Info($"**** Loading Ribbon configuration. Source: {source}");

		    var dActivation = SecureAccountBinding.Default;
            SetGlobalSendSecureActivation(dActivation);

            if (dActivation == null && !SecureAccountBinding.Activated.Any())
            {
                logger.Info("**** Ribbon PEN Icon cannot find default activation");
                NoActivationsEnabled();
                return;
            }

            if (dActivation == null)
                return;

            // This call must go always otherwise the last outlook session icon made its way
            CustomizeMenus();
            ShowInspectorSendSecureRibbonButton(true);
        }

        private void NoActivationsEnabled()
        {
            ShowInspectorSendSecureRibbonButton(false);
        }

        /// <summary>
        /// Removes entries from the end down to index 1 in both lists at the same positions, so
        /// slot 0 stays in each. imlDefaultPenIcons must hold at least as many images as
        /// imlPenIcons.
        /// </summary>
        private void ClearPenIcons()
        {
            for (int iCount = imlPenIcons.Images.Count - 1; iCount > 0; iCount--)
            {
                imlPenIcons.Images.RemoveAt(iCount);
                imlDefaultPenIcons.Images.RemoveAt(iCount);
            }
        }

        /// <summary>
        /// Waits until the binding's branding images have been retrieved, then runs the full icon
        /// and button reload through Runner.Run.
        /// </summary>
        public async Task ReloadAccountRibbonButtons(IAccountBinding binding)
        {
            await ((SecureAccountBinding) binding).Branding.RetrieveAllImageAsync();
            await Runner.Run(LoadPenIconsAndActivateRibbonButtons);
        }

        /// <summary>
        /// The order matters: LoadPenIcons sets each binding's ImageIndex,
        /// LoadActivationRibbonButtons copies that index into button.Image, and the default-icon
        /// reload runs last.
        /// </summary>
        public void LoadPenIconsAndActivateRibbonButtons()
        {
            SetNewButtonIcon();
            LoadPenIcons();
            LoadActivationRibbonButtons();
            ReloadRibbonDefaultPENIcon("LoadPenIconsAndActivateRibbonButton");
        }

        private void LoadPenIcons()
        {
            // Holding the lock on imlPenIcons keeps two reloads from interleaving their clear and
            // add steps; ResetPenIcon does not take this lock.
            lock (imlPenIcons)
            {
                logger.Info($@"Resetting pen icons.");
                ClearPenIcons();

                // Numbering starts at 1 because ClearPenIcons keeps slot 0; with three bindings,
                // they get ImageIndex 1, 2 and 3, matching where their images are added.
                var index = 1;
                foreach (var binding in SecureAccountBinding.All)
                {
                    logger.Info($"Resetting pen icon for {binding.PortalGuid}");

                    var branding = binding.Branding;
                    var imgItem32 = branding?[PortalBrandingSize.Icon32];
                    var imgItem16 = branding?[PortalBrandingSize.Icon16];

                    var img32 = imgItem32?.Image;
                    var img16 = imgItem16?.Image;
                    
                    // Bind resetting listeners to components themselves.
                    var guid = binding.PortalGuid;
                    // Each listener captures the binding's guid and runs ResetPenIcon through
                    // Runner.Run. The 32-pixel listener passes only the large image and the
                    // 16-pixel listener only the small one.
                    if (imgItem32 != null)
                        imgItem32.Changed += (sender, args) => Runner.Run(() => ResetPenIcon(guid, null, args.Image));
                    if (imgItem16 != null)
                        imgItem16.Changed += (sender, args) => Runner.Run(() => ResetPenIcon(guid, args.Image, null));

                    // Small icons go to imlPenIcons and large icons to imlDefaultPenIcons at the
                    // same position, so one ImageIndex addresses both lists.
                    imlPenIcons.Images.Add(img16);
                    imlDefaultPenIcons.Images.Add(img32);
                    binding.ImageIndex = index++;
                }

                logger.Info($@"Done resetting pen icons.");
            }
        }

        [ComVisible(false)]
        public void ResetPenIcon(Guid portalGuid, Image smallImg, Image img)
        {
            foreach (var binding in SecureAccountBinding.All)
            {
                var bind = binding.PortalGuid;

                if (bind == portalGuid)
                {
                    var guid = bind.ToString("D");
                    if (binding.ImageIndex == -1)
                    {
                        binding.ImageIndex = imlPenIcons.Images.Count;
                        imlPenIcons.Images.Add(guid, smallImg);
                        imlDefaultPenIcons.Images.Add(guid, img);
                        return;
                    }

                    if (smallImg != null)
                        imlPenIcons.Images[binding.ImageIndex] = smallImg;

                    if (img != null)
                    {
                        imlDefaultPenIcons.Images.Add(guid, img);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false as soon as one button or submenu in the webmail menu is visible. It
        /// returns true when every one is hidden or the menu is empty; other control types are not
        /// checked.
        /// </summary>
        private bool AreAllDynamicActivationButtonsDisabled()
        {
            foreach (object obj in rmnWebClient.Controls)
            {
                if (obj is ADXRibbonButton && (obj as ADXRibbonButton).Visible)
                    return false;

                if (obj is ADXRibbonMenu && (obj as ADXRibbonMenu).Visible)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Hides every button and submenu in the webmail menu; other control types keep their
        /// visibility.
        /// </summary>
        private void HideAllActivations()
        {
            foreach (object obj in rmnWebClient.Controls)
            {
                if (obj is ADXRibbonButton)
                    (obj as ADXRibbonButton).Visible = false;
                else if (obj is ADXRibbonMenu)
                    (obj as ADXRibbonMenu).Visible = false;
            }
        }

        // Activation buttons are created daynamically at design time to insure placement
        // after the customer. We can create as many as needed and hide if not used.
        // Currently we have room for up to 10 activations
        // The buttons have names like adxRibbonButton_galvadex_web_Act1
        private bool LoadActivationRibbonButtons()
        {
            try
            {
                // Each activation fills the webmail button of the same number. Tag 1 marks a
                // webmail button, which is how DynamicRibbonButton_OnClick routes the click.
                var activations = SecureAccountBinding.Activated.ToList();
                // Button names use a 1-based suffix, so activation i fills button i+1. The second
                // loop continues from where the first stopped and hides the rest up to suffix 10.
                // For example, three activations fill Act1 to Act3 and hide Act4 to Act10. Names
                // beyond Act10 are looked up but not found, and EnableRibbonButton then returns
                // without doing anything.
                var i = 0;
                for (; i < activations.Count; i++)
                {
                    var oAct = (SecureAccountBinding)activations[i];
                    EnableRibbonButton("adxRibbonButton_galvadex_web_Act" + (i + 1), oAct, false);
                }

                // Hide up to 10
                for (; i + 1 <= 10; i++)
                {
                    DisableRibbonButton("adxRibbonButton_galvadex_web_Act" + (i + 1));
                }
                return true;
            }
            catch (Exception e)
            {
                // An exception is logged and reported as false; buttons already handled keep their
                // new state.
                logger.Info(e);
                return false;
            }
        }

        private void DisableRibbonButton(string sRibbonBtnTagId)
        {
            // If the name matches no control or the control is not a button, nothing happens.
            var btnControl = FindRibbonControl(sRibbonBtnTagId) as ADXRibbonButton;
            if (btnControl != null)
                btnControl.Visible = false;
        }

        private void EnableRibbonButton(string sRibbonBtnTagId, SecureAccountBinding binding, bool bIsNewSelretec)
        {
            // This is a direct cast, so a control that is not a button throws
            // InvalidCastException. In LoadActivationRibbonButtons that exception lands in its
            // catch block.
            var button = (ADXRibbonButton)FindRibbonControl(sRibbonBtnTagId);
            if (button == null)
                return;

            var session = Sessions.GetSessionFromBinding(binding);
            // The broadcast for the binding's session is registered on a thread-pool task that is
            // not awaited, so the button can appear before the registration finishes.
            Task.Run(() => CMailItemEventHandlerCollection.Instance.AddBroadcast(false, session));

            button.ShowCaption = true;
            // Image uses the ImageIndex set by LoadPenIcons, and Description holds the binding key
            // that DynamicRibbonButton_OnClick passes on. Tag 0 marks new-secure buttons and Tag 1
            // marks webmail buttons.
            button.Image = binding.ImageIndex;
            button.Description = binding.GetKey();
            button.Tag = (bIsNewSelretec) ? 0 : 1;
            
            if (bIsNewSelretec)
                button.ScreenTip = Properties.Toolbar.AddinModule_EnableRibbonButton_NewSecureScreenTip;
            else
                button.ScreenTip = Properties.Toolbar.AddinModule_EnableRibbonButton_WebmailScreenTip;

            button.Visible = true;
        }

        private void AddContextMenu2013EventHandler(ref string ribbonXml)
        {
            // Inserts a context menu for mail items just before the closing customUI tag, with
            // ContextRibbonMenu_Callback as its getVisible callback. If that tag is missing,
            // IndexOf returns -1 and Insert throws.
            ribbonXml = ribbonXml.Insert(
                ribbonXml.IndexOf("</customUI>"), @"
<contextMenus>
    <contextMenu idMso=""ContextMenuMailItem"">
     <menu id=""Email2Ctx"" label=""Galvadex"" getVisible=""ContextRibbonMenu_Callback"">       
     </menu >
   </contextMenu>
  </contextMenus>");
        }

        /// <summary>
        /// Used as a visibility callback that always returns false, so the menu itself never shows.
        /// For a selection of exactly one mail item, it triggers the application's handling of the
        /// item context menu. If Context is not a Selection, the cast gives null and reading Count
        /// throws.
        /// </summary>
        public bool ContextRibbonMenu_Callback(IRibbonControl control)
        {
            var selection = control.Context as Selection;
            var count = selection.Count;
            if (count != 1)
                return false;

            var mailItem = selection[1] as MailItem;
            if (mailItem == null)
                return false;

            CMailItemEventHandlerCollection.Instance.Application.ApplicationItemContextMenuDisplay(mailItem);
            return false;
        }

        private void AddinModule_OnRibbonLoaded(object sender, IRibbonUI ribbon)
        {
            // On Outlook 2013 the explorer tab caption is shown in upper case.
            if (COlState.majorOlVersion == COlInspector.Win32VersionNumberForOutlook2013)
                rtabEmail2ExplorerTab.Caption = rtabEmail2ExplorerTab.Caption.ToUpper();

            // Before everything else, we disable all activation buttons until we load their info
            HideAllActivations();
            LoadActivationRibbonButtons();
        }

        [ComVisible(false)]
        public void SetGlobalSendSecureActivation(SecureAccountBinding oAct)
        {
            // A null binding hides the whole SendSecure group and stops. Otherwise the group is
            // shown, the send button gets the binding key and the localized send tooltip, and a
            // broadcast for the binding's session is registered in the background.
            if (oAct == null)
            {
                adxrgSendSecure.Visible = false;
                return;
            }

            this.adxrgSendSecure.Visible = true;
            adxrbSendSecure.Description = oAct.GetKey();
            adxrbSendSecure.ScreenTip = MelraRiaResources.Instance[MelraRiaResourceKey.Compose.SEND];
            
            var session = Sessions.GetSessionFromBinding(oAct);
            Task.Run(() => CMailItemEventHandlerCollection.Instance.AddBroadcast(false, session));
        }
    }
}
