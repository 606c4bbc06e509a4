/*
 * Drives the Send Secure button in the Outlook inspector ribbon and prepares the ribbon before it
 * loads. A click finds the inspector's form and view model, sets static flags on COlUIHandler so
 * the next send is either ignored or forced through galvadex conversion, and then starts the send
 * by a path chosen from the Outlook major version. Before the ribbon loads, the "new" button gets
 * a branded or default icon and the captions get localized text. The file also holds a cache of
 * item events for each sent-items folder, a record for deferred method calls, and the IOleWindow
 * COM interface used to get window handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.OL;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.COMAddin.OL.Toolbars;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Shared by the nested classes as well; CSentItemsEventCache logs its registration
        /// failures through it.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Resolved once, on the first read of Value. The roaming application-data folder is used
        /// only when FileUtils.CanWriteToFolder accepts it; otherwise the local application-data
        /// folder is used instead.
        /// </summary>
        private static Lazy<string> _appDataPath = new Lazy<string>(() =>
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (!FileUtils.CanWriteToFolder(path))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            return path;
        });
        /// <summary>
        /// Computed once on first access, with no writability check, unlike _appDataPath.
        /// </summary>
        private static Lazy<string> _localAppDataPath = new Lazy<string>(() =>
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        });

        private void CheckItemEventsIsConnected(object currentItem)
        {
        }

        /// <summary>
        /// A ribbon button's property is being changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void adxrbSendSecure_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            logger.Info("adxrbSendSecure_PropertyChanging called.");
            // Only the visibility property is overridden, and the button is visible only while a
            // default secure account exists. Other properties keep whatever value the ribbon
            // supplied.
            if (e.PropertyType == ADXRibbonControlPropertyType.rcptVisible)
            {
                e.Value = (SecureAccountBinding.Default != null);
            }
        }

        [ComVisible(false)]
        public void ShowInspectorSendSecureRibbonButton(bool show = true)
        {
            // The group and the button are both set so neither one stays visible on its own.
            // Invalidate asks the ribbon to refresh both controls, which is needed for the change
            // to appear.
            adxrgSendSecure.Visible = show;
            adxrbSendSecure.Visible = show;
            adxrgSendSecure.Invalidate();
            adxrbSendSecure.Invalidate();
        }

        /// <summary>
        /// Sends the message of the inspector as a secure message.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="control"></param>
        /// <param name="pressed"></param>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void adxrbSendSecure_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // Holds the COM objects fetched during the click. It is disposed in finally, so the
            // mail item is released on every exit, including the early returns.
            CComContainer comContainer = new CComContainer();
            _MailItem mi = null;

            // Set only when ExecuteMso throws, and read in the COMException handler to decide
            // whether a message box is shown.
            bool bSurpressOutlookException = false; //Ignore OL exceptions for the second call of SendSecureOnClickMethod that was already handled in the first.

            try
            {
                // If the context is not an Inspector, reading CurrentItem throws a
                // NullReferenceException, which the general catch logs at Debug level. mi is null
                // when the current item is not a mail item.
                var inspector = control.Context as Inspector;
                SecureMessageViewModel message = null;
                comContainer.Add(mi = inspector.CurrentItem as _MailItem);

                // When the form isn't found at first, the inspector form is restored and the
                // lookup is tried exactly once more.
                var inspectorForm = GetActiveInspectorForm(mi);
                if (inspectorForm == null)
                {
                    RestoreInspectorForm(inspector);
                    inspectorForm = GetActiveInspectorForm(mi);
                }
                if (inspectorForm == null)
                {
                    logger.Warn("Can't find the form...");
                    return; //Inspector isn't from us, it doesn't support this event.
                }

                // Falls back to the add-in's active view model. If both are null, the click does
                // nothing.
                message = inspectorForm.GetViewModel();
                if (message == null)
                {
                    message = CurrentInstance.GetActiveViewModel();
                    if (message == null)
                    {
                        return;
                    }
                }

                //If this is a notification alert about a failed secure send, cancel it and send it secure
                if (message.ErrorCode == ToolbarErrorCodes.AlreadySent)
                {
                    logger.Info(@"User clicked Send Secure on a notification message in the Outbox for an already sent secure message. Cancelling action.");
                    // The flag is raised before Send is called, so it is already in place when
                    // this send is processed.
                    COlUIHandler.IgnoreNextSend = true;
                    mi.Send();
                    return;
                }

                if (!message.IsSecure)
                {
                    // Only messages that are not already secure get the forced conversion flag.
                    // Secure messages are sent without it.
                    COlUIHandler.ForceNextSecureConversion = true;
                    logger.Info("SendSecureOnClick:: Forcing galvadex conversion");
                }

                //Check for OL version 16 or later
                if (COlState.majorOlVersion >= 16)
                {
                    logger.Info("Calling Send because this is OL 2016 or later. With this version calling ExecuteMso causes access violation.");
                    // Fire-and-forget: the click handler returns without waiting for the send. The
                    // mail item is fetched again through the view model into its own container, so
                    // it does not depend on comContainer, which is disposed once the handler
                    // exits. Send errors are logged here and never reach the message-box handler
                    // below.
                    Task.Run(async () =>
                    {
                        await CurrentInstance.Runner.Run(() =>
                        {
                            using (var container = new CComContainer())
                            {
                                var mailItem = message.GetMailItem(container);

                                try
                                {
                                    mailItem.Send();
                                }
                                catch (Exception e)
                                {
                                    logger.Error(e);
                                }
                            }
                        });
                    });
                }
                else if (COlState.majorOlVersion >= 12)
                {
                    dynamic dynInspector = inspector; //Disconnect RCW because Inspector.CurrentItem is about to become null.

                    try
                    {
                        // Late-bound call that runs Outlook's built-in default send command on the
                        // inspector, instead of calling Send on the item.
                        dynInspector.CommandBars.ExecuteMso("SendDefault");
                    }
                    catch (Exception)
                    {
                        bSurpressOutlookException = true;
                        logger.Warn(@"Can't call ExecuteMso. When user clicks 'Send to Mail Recipient' and then 'Send Secure' the event handler for the button gets called twice. The first call works, second doesn't. This seems like the second call which we need to just ignore.");
                    }
                }
                else
                {
                    // For major versions below 12, the item is sent directly. A null mi throws
                    // here and ends up in the general catch.
                    mi.Send();
                }
            }
            catch (COMException x)
            {
                logger.Info(x, "adxrbSendSecure_OnClick :: COM Exception");

                // A message box with the COM error text is shown unless the error code equals this
                // value or the ExecuteMso failure flag was set.
                if (x.ErrorCode != -2147467260 &&
                    !bSurpressOutlookException)
                {
                    MessageBox.Show(x.Message, outlookApp.Name, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                // Non-COM failures are only logged at Debug level; the user sees nothing.
                logger.Debug(ex, "Error while processing send secure.");
            }
            finally
            {
                comContainer.Dispose();
            }
        }

        public void SetNewButtonIcon()
        {
            // Materialized so the activated accounts can be counted. Example: with exactly one
            // activated account whose Branding has a non-default Icon64 image, that image becomes
            // the button icon. With zero or two accounts, or a default icon, the embedded PNG
            // resource is used. The image comes from SecureAccountBinding.Default, not from the
            // listed account.
            var accounts = SecureAccountBinding.Activated.ToList();
            if (accounts.Count == 1)
            {
                var icon64 = SecureAccountBinding.Default.Branding?[PortalBrandingSize.Icon64];
                var image = icon64?.IsDefault == false ? icon64.Image : null;
                if (image != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        // Rewound after Save so Image.FromStream reads the PNG from its first
                        // byte.
                        ms.Position = 0;
                        SetNewButtonIcon(ms);
                    }
                    // Returns so the branded icon is not overwritten by the embedded default
                    // below.
                    return;
                }
            }
            SetNewButtonIcon(ResourceHelper.LoadEmbeddedResource(typeof(AddinModule), "galvadex.Client.COMAddin.OL.Resources.new_ribbonbutton.png"));
        }

        public void SetNewButtonIcon(Stream iconStream)
        {
            // The list is cleared and one image is added, so index 0 is always the icon just
            // loaded. The ribbon buttons refer to it by Image = 0. The stream belongs to the
            // caller and is not disposed here.
            NewButtonIcons.ImageSize = new System.Drawing.Size(bigIconSize, bigIconSize);
            NewButtonIcons.Images.Clear();
            NewButtonIcons.Images.Add(System.Drawing.Image.FromStream(iconStream));
            adxrbNewPelleMexTab.Invalidate();
            adxrbNewExplorerHomeTab.Invalidate();
        }
        /// <summary>
        /// Hook into ribbon load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AddinModule_OnRibbonBeforeLoad(object sender, ADXRibbonBeforeLoadEventArgs e)
        {
            logger.Info(@"Adding ContextMenuEventHandler to ribbon xml.");

            // Runs before the buttons are bound to NewButtonIcons, so image index 0 already exists
            // when they reference it.
            SetNewButtonIcon();
            adxrbNewExplorerHomeTab.ImageList = NewButtonIcons;
            adxrbNewExplorerHomeTab.Image = 0;
            adxrbNewPelleMexTab.ImageList = NewButtonIcons;
            adxrbNewPelleMexTab.Image = 0;

            // For the compose ribbon, the getVisible callback attribute is removed from tab
            // elements so the tab is always shown. The match is an exact string, so a tab element
            // with different spacing or attribute order is left unchanged.
            if ("Microsoft.Outlook.Mail.Compose".Equals(e.RibbonId))
            {
                //Allow our ribbon to be displayed on calendar invitations
                e.Xml = e.Xml.Replace(@"<tab getVisible=""getVisible_Callback""", @"<tab");
            }
            // Copied to a local because a property cannot be passed by ref. The edited XML is
            // written back afterwards.
            if (e.RibbonId == "Microsoft.Outlook.Explorer" && HostMajorVersion >= COlInspector.Win32VersionNumberForOutlook2013)
            {
                var xml = e.Xml;
                AddContextMenu2013EventHandler(ref xml);
                e.Xml = xml;
            }

            //Fix labels on buttons etc
            if (COlState.majorOlVersion == COlInspector.Win32VersionNumberForOutlook2013)
            {
                // On the Outlook 2013 version, the existing caption is only upper-cased. Every
                // other version gets the localized explorer-tab text.
                rtabEmail2ExplorerTab.Caption = rtabEmail2ExplorerTab.Caption.ToUpper();
            }
            else
            {
                rtabEmail2ExplorerTab.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.ExplorerTab];
            }
            // Captions come from the resource lookup on every ribbon load. The menu item and the
            // button share the PrivacyPolicy key, and the Send Secure button uses a
            // compose-resource key rather than a ribbon one.
            adxrbHelpItem1.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.OnlineHelp];
            adxrbPreferences.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.Preferences];
            adxrbEmail2Accounts.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.Accounts];
            adxrbReportError.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.ReportAnError];
            rmnHelp.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.Help];
            ecbmiHelpItem2.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.WhatsNew];
            ecbmiPolicies.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.PrivacyPolicy];
            adxrbPolicies.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.PrivacyPolicy];
            rmnAdvancedMenu.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.Advanced];
            adxrbProcessQueueAsync.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.ProcessPendingQueuedActions];
            adxRibbonGroup4.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.OptionsAndTools];
            rmnWebClient.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.SecureWebmail];
            adxrbSendSecure.Caption = MelraRiaResources.Instance[MelraRiaResourceKey.Compose.SEND];
        }

        /// <summary>
        /// Shows or hides the Send Secure group according to the configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void adxrgSendSecure_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.rcptVisible)
            {
                // Group visibility comes only from configuration, independent of whether a secure
                // account exists.
                e.Value = CConfig.settings.showSendSecure;
            }
        }

        [ComVisible(false)]
        public void ReturnToReadingMode(bool invoke)
        {
            // With invoke true, the method schedules itself with invoke false after a delay of 100
            // through InvokeInMainThread, using its own MethodInfo, and then returns.
            if (invoke)
            {
                InvokeInMainThread(delay: 100, obj: this, mi: (MethodInfo)MethodBase.GetCurrentMethod(), arguments: new object[] { false });
                return;
            }
            logger.Info(@"ReturnToReadingMode :: called.");
            var form = paneExplorerDS.GetCurrentForm() as olfrmExplorerDS;
            if (form != null)
            {
                // The inline response is closed first, then the pane is switched to reading mail
                // in reading mode, and the selected item is refreshed so the pane shows it.
                form.DoCloseInlineResponse();
                form.currentAction = EInspectorAction.iaReadMail;
                form.Mode = olfrmExplorerDS.ExplorerPaneMode.ReadingMode;
                form.RefreshSelectedItem();
            }
            else
            {
                // When no explorer form is available yet, the same call is scheduled again. It
                // keeps rescheduling until a form appears, and this method sets no retry limit.
                InvokeInMainThread(delay: 100, obj: this, mi: (MethodInfo)MethodBase.GetCurrentMethod(), arguments: new object[] { false });
            }
        }

        private void adxRibbonContextMenu1_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {

        }

        private void adxrbContextButton_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {

        }

        internal void InitializeExplorerButtonBar()
        {
            // Acts only when the tag is exactly "static-instance". Changing the tag to the
            // confirmed value makes InitConfig run at most once for that bar; later calls do
            // nothing.
            if (expBtnBar != null && expBtnBar.Tag.ToString() == "static-instance")
            {
                expBtnBar.Tag = "static-instance-confirmed";
                expBtnBar.InitConfig();
            }
        }

        /// <summary>
        /// As this add-in has a tray icon, it must indicate when the user has just interacted with the add-in.
        /// </summary>
        public void RaiseUserInteraction()
        {
            // Fires UserInteraction with this module as sender and fresh, empty EventArgs.
            UserInteraction.RaiseEvent(this, new EventArgs());
        }

        /// <summary>
        /// Keeps one item-events connection for each sent-items folder, so repeated registrations
        /// for the same folder do not connect twice.
        /// </summary>
        internal class CSentItemsEventCache
        {
            private Dictionary<string, adxOlItemsListEvents> folderEventsList { get; set; }

            public CSentItemsEventCache()
            {
                folderEventsList = new Dictionary<string, adxOlItemsListEvents>();
            }

            public void RegisterSentItemFolder(_MailItem e1mItem)
            {
                MAPIFolder saveSentMessageFolder = null;
                try
                {
                    saveSentMessageFolder = e1mItem.SaveSentMessageFolder;
                    // The path is lower-cased, so paths that differ only in case, such as
                    // "\\Box\Sent Items" and "\\box\sent items", share one entry.
                    string key = saveSentMessageFolder.FolderPath.ToLower();
                    if (folderEventsList.ContainsKey(key))
                    {
                        return;
                    }
                    var adxOlEvents = new adxOlItemsListEvents(CurrentInstance);
                    adxOlEvents.ConnectTo(saveSentMessageFolder, autoCleanup: true);
                    folderEventsList.Add(key, adxOlEvents);
                }
                catch (Exception ex)
                {
                    // On failure nothing is added to the dictionary, so a later call for the same
                    // folder tries again.
                    logger.Info(ex, @"RegisterSentItemFolderHandler");
                }
                finally
                {
                    // The folder COM object is released in every case, whether the folder was
                    // registered, skipped as a duplicate, or failed.
                    COlUtils.ReleaseCOMObjects(saveSentMessageFolder);
                }
            }

            internal void ReleaseConnection()
            {
                // Each cached events object is disconnected if still connected and then disposed.
                foreach (var folderEvents in folderEventsList.Values)
                {
                    if (folderEvents.IsConnected)
                    {
                        folderEvents.RemoveConnection();
                    }
                    folderEvents.Dispose();
                }
            }
        }

        /// <summary>
        /// A class that represents a method pending invocation.
        /// </summary>
        private class InvokedMethodInformation
        {
            /// <summary>
            /// This action, when invoked, returns true if the method has been called, or false if not.
            /// </summary>
            public Func<bool> InvokeAction { get; set; }

            /// <summary>
            /// The method to be invoked.
            /// </summary>
            public MethodInfo Method { get; set; }

            /// <summary>
            /// The object on which the method should be invoked.
            /// </summary>
            public object Obj { get; set; }

            /// <summary>
            /// A set of arguments for the method invocation.
            /// </summary>
            public object[] Arguments { get; set; }
        }

        /// <summary>
        /// This is an internal interface that causes .NET to generate a new interface GUID which matches the interface signatures in OLE32
        /// </summary>
        [ComVisible(false)]
        [ComImport]
        [Guid("00000114-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IOleWindow
        {
            /// <summary>
            /// The methods must stay in this order, since COM calls them by vtable slot after
            /// IUnknown. GetWindow returns an HRESULT, and the window handle comes back through
            /// phwnd.
            /// </summary>
            int GetWindow(out IntPtr phwnd);
            int ContextSensitiveHelp(bool fEnterMode);
        }

        private System.Windows.Window IntPtrToWindow(IntPtr hwnd)
        {
            // Works only for handles of windows hosted by a WPF HwndSource. For other handles
            // FromHwnd returns null, and the cast below fails when the root visual is not a
            // Window.
            var htmlSource = System.Windows.Interop.HwndSource.FromHwnd(hwnd);
            return (System.Windows.Window)htmlSource.RootVisual;
        }

        private enum Theme
        {
            WindowsClassic,
            XPBlue,
            XPGreen,
            XPSilver
        };
    }
}
