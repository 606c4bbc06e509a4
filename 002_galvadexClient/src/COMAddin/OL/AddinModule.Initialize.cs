/*
 * Configures the Outlook add-in module and connects its buttons to the secure-message view models.
 * The constructor sets static hooks before InitializeComponent runs: cache and queue paths,
 * encryption delegates, the client session id, a retry-on-error handler and logging.
 * AddinInitialize then records the UI thread, installs the view-model UI runner, and binds ribbon
 * buttons to captions and commands. Most button handlers reach a view model through
 * GetActiveViewModel, and FindViewModel matches a mail item against the open forms. The static
 * IsUiReady flag, the session GUID and the SessionManager are shared across these paths.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using DevComponents.DotNetBar;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.ESignature;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.New;
using galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Implementation.Workflow;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.client.OL.OutlookToolbar.Wpf;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using DataGridView = System.Windows.Forms.DataGridView;
using DataObject = System.Windows.Forms.DataObject;
using DataFormats = System.Windows.Forms.DataFormats;
using MelraRia.ClientLib.Attachments.Queue;

namespace galvadex.Client.COMAddin.OL
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        private readonly WelcomeWagon welcome = new WelcomeWagon();
        private readonly PenIconCollection _penIcons = new PenIconCollection();
        /// <summary>
        /// Created once and exposed read-only through RetrievedMessages, so every caller works on
        /// the same collection for the life of the module.
        /// </summary>
        private readonly RetrievedMessageCollection retrievedMessages = new RetrievedMessageCollection();

        public AttachmentQueues AttachmentQueues { get; set; }

        /// <summary>
        /// Gets the active inspector view model.
        /// </summary>
        public SecureMessageViewModel GetActiveViewModel ()
        {
            // Reads the view model of whichever item the singleton mail-item collection marks as
            // active; ribbon handlers in this file apply ?. to the result, so a null view model
            // makes the click do nothing.
            return CMailItemEventHandlerCollection.Instance.ActiveItem.CurrentViewModel;
        }

        /// <summary>
        /// Looks through every open pellemex form for one whose current item has the same item
        /// id as the given mail item. Returns null when no form matches.
        /// </summary>
        internal SecureMessageViewModel FindViewModel (_MailItem olItem)
        {
            var x = GetAllForms();

            // The target id is computed once, outside the loop, rather than once per form.
            var targetId = olItem.GetTorveliaItemId();

            // The using block disposes the container on every exit, including the early return
            // from inside the loop when a match is found.
            using (var container = new CComContainer())
            {
                foreach (var w in x)
                {
                    var wpfi = w as WpfPelleMexControl;
                    // Each form's current item is fetched through the shared container.
                    var ri = wpfi.GetCurrentItem(container);
                    // A form with no current item is skipped, and the first form whose id matches
                    // wins, so later forms with the same id are never consulted.
                    if (ri != null && targetId == ri.GetTorveliaItemId())
                        return wpfi.GetViewModel();
                }
            }

            return null;
        }

        //Required component for Add-in Express
        public override System.ComponentModel.IContainer GetContainer()
        {
            // The container is created on first call only, and later calls return that same
            // instance.
            if (components == null)
                components = new System.ComponentModel.Container();

            return components;
        }

        #region Add-in Express automatic code

        //Required by Add-in Express - do not modify
        //the methods within this region

        /// <summary>
        ///   Required method for Add-in Express automatic code
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t) { ADXAddinModule.ADXRegister(t); }

        /// <summary>
        /// Registration and unregistration are delegated entirely to the Add-in Express base class.
        /// </summary>
        [ComUnregisterFunction]
        public static void AddinUnregister(Type t) { ADXAddinModule.ADXUnregister(t); }

        #endregion end of Add-in Express automatic code

        /// <summary>
        /// Adds no behaviour beyond the base implementation.
        /// </summary>
        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        #region Public members

        [ComVisible(false)]
        public _Application outlookApp
        {
            // The as-cast yields null when the host application object is not an Outlook
            // _Application.
            get { return HostApplication as _Application; }
        }

        [ComVisible(false)]
        public bool invokeRequired
        {
            // Tells whether the calling thread differs from the thread that owns the
            // picDefaultPenIcon control, so callers know whether to marshal work onto the UI
            // thread.
            get { return picDefaultPenIcon.InvokeRequired; }
        }

        public static AddinModule CurrentInstance
        {
            // Null when no module instance exists yet or the current instance is not an
            // AddinModule.
            get { return ADXAddinModule.CurrentInstance as AddinModule; }
        }

        /// <summary>
        /// Empty until AddinInitialize replaces it with a four-part version string.
        /// </summary>
        public string AdxVersion { get { return _sADXVersion; } }

        #region Automation Session Stuff

        // There's a chance that we'll never finish configuring because the app doesn't have a user interface.
        // So this will give us an error in such a case. The Office.Interop.Outlook stuff doesn't seem to help on a detached
        // Outlook process since we don't have the typical context one might assume to exist.
        [ComVisible(false)]
        public bool automationSessionNeedsConfiguration
        {
            // The constructor sets this to false; InitializeSessionIfNotReady clears it before
            // configuring, so configuration is attempted at most once per time the flag is set.
            get { return _bAutomationSessionNeedsConfiguration; }
            set { _bAutomationSessionNeedsConfiguration = value; }
        }

        /// <summary>
        /// Messages we retrieved during the sync process and is attached to an email item in Outlook. It's up
        /// to us to be responsible when and what to display/do about the messages.
        /// </summary>
        public RetrievedMessageCollection RetrievedMessages
        {
            get { return retrievedMessages; }
        }

        public static string ApplicationDataPath
        {
            // Backed by a Lazy field, so the root folder is resolved on first access and reused
            // afterwards.
            get { return _appDataPath.Value; }
        }

        public static string LocalApplicationDataPath
        {
            get { return _localAppDataPath.Value; }
        }

        /// <summary>
        /// All pellemex paths are derived from the roaming or local application data roots.
        /// The cache paths set in the constructor add "Toolbar" below this folder.
        /// </summary>
        public static string PelleMexApplicationDataPath
        {
            // For a roaming root of "<root>", this yields "<root>\PelleMex"; the constructor's
            // cache path then becomes "<root>\PelleMex\Toolbar\cache".
            get { return Path.Combine(ApplicationDataPath, "PelleMex"); }
        }

        public static string LocalPelleMexApplicationDataPath
        {
            get { return Path.Combine(LocalApplicationDataPath, "PelleMex"); }
        }
        #endregion
        #endregion

        #region Private members
        // Persistent until the application closes. Guids are surprisingly easily shared among Outlook instances, and this allows
        // the system host to distinguish when a new Outlook session is running.
        private Lazy<Guid> _outlookSessionGuid = new Lazy<Guid>(() => Guid.NewGuid());
        /// <summary>
        /// The Lazy wrapper creates the GUID on first access and keeps it for the lifetime of this
        /// module instance, so every client call reports the same session id.
        /// </summary>
        public Guid OutlookAddinSessionGuid { get { return _outlookSessionGuid.Value; } }
        /// <summary>
        /// Created in the constructor before its SessionCreated event is subscribed.
        /// </summary>
        public SessionManager Sessions { get; private set; }
        public event EventHandler<EventArgs> UserInteraction;
        private bool canConnect = true;
        private CancellationTokenSource shutdownTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Starts false and is set to true on the first command execution through the
        /// BeforeCommandExecute hook; nothing in this file resets it.
        /// </summary>
        public static bool IsUiReady { get; set; } = false;

        internal CSentItemsEventCache sentItemsEvents = new CSentItemsEventCache();
        Queue<InvokedMethodInformation> invokeQueue = new Queue<InvokedMethodInformation>();

        /// <summary>
        /// Twenty-five colours running from the lightest to the darkest shade; GreenColors and
        /// SilverColors follow the same 25-entry layout.
        /// </summary>
        Color[] BlueColors = new Color[] {
			Color.FromArgb(220, 235, 254),
			Color.FromArgb(218, 234, 253),
			Color.FromArgb(216, 233, 253),
			Color.FromArgb(215, 232, 253),
			Color.FromArgb(213, 231, 253),
			Color.FromArgb(211, 230, 253),
			Color.FromArgb(211, 230, 253),
			Color.FromArgb(209, 229, 252),
			Color.FromArgb(208, 228, 252),
			Color.FromArgb(206, 227, 252),
			Color.FromArgb(204, 226, 252),
			Color.FromArgb(203, 225, 252),
			Color.FromArgb(202, 225, 252),
			Color.FromArgb(196, 219, 249),
			Color.FromArgb(189, 214, 247),
			Color.FromArgb(182, 209, 245),
			Color.FromArgb(176, 204, 242),
			Color.FromArgb(169, 199, 240),
			Color.FromArgb(162, 194, 238),
			Color.FromArgb(156, 189, 235),
			Color.FromArgb(149, 184, 233),
			Color.FromArgb(142, 179, 231),
			Color.FromArgb(136, 174, 228),
			Color.FromArgb(129, 169, 226),
			Color.FromArgb(123, 164, 224)};

        Color[] GreenColors = new Color[] {
			Color.FromArgb(241, 245, 217),
			Color.FromArgb(237, 242, 212),
			Color.FromArgb(234, 240, 207),
			Color.FromArgb(230, 237, 202),
			Color.FromArgb(227, 235, 197),
			Color.FromArgb(223, 232, 192),
			Color.FromArgb(220, 230, 187),
			Color.FromArgb(216, 227, 182),
			Color.FromArgb(213, 225, 177),
			Color.FromArgb(209, 222, 172),
			Color.FromArgb(206, 220, 167),
			Color.FromArgb(206, 220, 167),
			Color.FromArgb(203, 218, 165),
			Color.FromArgb(201, 216, 163),
			Color.FromArgb(199, 214, 161),
			Color.FromArgb(197, 212, 159),
			Color.FromArgb(195, 210, 157),
			Color.FromArgb(193, 208, 155),
			Color.FromArgb(191, 206, 153),
			Color.FromArgb(189, 204, 151),
			Color.FromArgb(187, 202, 149),
			Color.FromArgb(185, 200, 147),
			Color.FromArgb(183, 198, 145),
			Color.FromArgb(181, 196, 143),
			Color.FromArgb(181, 196, 143)};

        Color[] SilverColors = new Color[] {
			Color.FromArgb(242, 242, 249),
			Color.FromArgb(240, 240, 248),
			Color.FromArgb(238, 239, 246),
			Color.FromArgb(237, 237, 245),
			Color.FromArgb(235, 235, 244),
			Color.FromArgb(233, 234, 242),
			Color.FromArgb(231, 232, 241),
			Color.FromArgb(230, 230, 240),
			Color.FromArgb(228, 229, 238),
			Color.FromArgb(226, 227, 237),
			Color.FromArgb(225, 226, 236),
			Color.FromArgb(225, 226, 236),
			Color.FromArgb(218, 219, 231),
			Color.FromArgb(212, 212, 226),
			Color.FromArgb(205, 205, 221),
			Color.FromArgb(199, 199, 216),
			Color.FromArgb(192, 192, 211),
			Color.FromArgb(186, 185, 206),
			Color.FromArgb(179, 178, 201),
			Color.FromArgb(173, 172, 196),
			Color.FromArgb(166, 165, 191),
			Color.FromArgb(160, 158, 186),
			Color.FromArgb(153, 151, 181),
			Color.FromArgb(147, 145, 176),
			Color.FromArgb(147, 145, 176)};
        ImageList NewButtonIcons = new ImageList();
        /// <summary>
        /// One instance is bound to both ShareFileExplorer and ShareFileExplorer2, so the two
        /// buttons share whatever state the command holds.
        /// </summary>
        ShareSecureFileCommand shareFileCommand = new ShareSecureFileCommand(null);
        /// <summary>
        /// Shared by the two SendDocsForApprovalExplorer buttons in the same way that
        /// shareFileCommand is shared.
        /// </summary>
        SendDocumentForApprovalCommand sendDocsCommand = new SendDocumentForApprovalCommand(null);
        /// <summary>
        /// Handles clicks from both the Explorer home tab and the PelleMex tab "new" buttons.
        /// </summary>
        NewCommand newCommand = new NewCommand();

        #endregion end Private members

        public AddinModule()
        {
            // Static hook: every ZendaVoClient asks this delegate for its session id, which is the
            // lazy GUID formatted as "D" (hyphenated, 36 characters).
            ZendaVoClient.GetOutlookSessionFunc = () => OutlookAddinSessionGuid.ToString("D");
            SslHandler.Configure(); // Just to ensure this is done we'll go ahead and do it here.

            // The upload queue, the local cache and the roaming cache all sit under a
            // "PelleMex\Toolbar" folder. Moving one of them means keeping the others in step.
            AttachmentQueues = new AttachmentQueues(Path.Combine(LocalApplicationDataPath, "PelleMex", "Toolbar", "data", "upload-queue"));

            // Static hook, so every SecureMessageViewModel uses the default make-secure path when
            // it runs its secure action.
            SecureMessageViewModel.MakeSecureAction = m => m.MakeSecureUsingDefault();

            // Legacy stuff. Probably going away after a while:
            ClientCache.DecryptionMethod = CCryptoEngine.DecryptBase;
            // The legacy cache and the persistent cache both use the same CCryptoEngine encrypt
            // and decrypt pair.
            ClientCache.EncryptionMethod = CCryptoEngine.Encrypt;
            // New stuff, encrypted nicely:
            ApplicationPersistantCache.DecryptionMethod = CCryptoEngine.DecryptBase;
            ApplicationPersistantCache.EncryptionMethod = CCryptoEngine.Encrypt;

            ZendaVoClient.LocalCacheRootPath = Path.Combine(LocalApplicationDataPath, "PelleMex", "Toolbar", "cache");
            // Local and roaming caches use the same relative "PelleMex\Toolbar\cache" layout under
            // different roots.
            ZendaVoClient.RoamingCacheRootPath = Path.Combine(ApplicationDataPath, "PelleMex", "Toolbar", "cache");

            BasicCommand.Error += (sender, args) =>
            {
            };

            // The first command to execute marks the UI as ready; later executions leave the flag
            // unchanged.
            BasicCommand.BeforeCommandExecute += (sender, args) =>
            {
                if (!IsUiReady)
                {
                    IsUiReady = true;
                }
                
            };

            // Must exist before the SessionCreated subscription below, which dereferences
            // Sessions.
            Sessions = new SessionManager();

            // Static handler for failures on any ZendaVoClient; only ErrorCode 50 is acted on, and
            // every other code passes through untouched.
            ZendaVoClient.ExecuteErrorStatic += (client, args) =>
            {
                if (args.ErrorCode == 50)
                {
                    logger.Info($"Received Error code: 50, status code: {args.StatusCode}. Requesting new portal URLs.");

                    var c = (ZendaVoClient)client;
                    // Blocks the calling thread until the directory lookup finishes. A true result
                    // allows an immediate retry; any other result marks the account blocked.
                    if (DirectoryClient.Instance.UpdateBinding(c.Account).GetAwaiter().GetResult() == true)
                    {
                        args.RetryImmediately = true;
                        // Rebuilds the client's base address from the account's BaseUrl so that
                        // the immediate retry goes to the account's current binding.
                        c.BaseUrl = new Uri(c.Account.BaseUrl);
                    }
                    else
                    {
                        logger.Error($"Portal is suspended/blocked/expired. {c.Account.PortalGuid}.");
                        c.Account.IsBlocked = true;
                        // Persists the blocked flag by handing SecureAccountBinding.Save to the
                        // module's Runner.
                        CurrentInstance.Runner.Run(SecureAccountBinding.Save);
                    }
                }
            };

            // Maps the "doNotReplyEmail" setting key onto the DoNotReplyEmail property of the
            // settings result.
            TempVps6SettingsHack.AddMapping("doNotReplyEmail", (r, s) => r.DoNotReplyEmail = s.Value);

            // Plain assignment, not +=, so this replaces any earlier after-execute hook. Only
            // GetServiceSettings requests get the additional settings step.
            ZendaVoClient.AfterExecuteStatic = async (client, args) =>
            {
                if (args?.Request is ZendaVo.Messaging.API.ServiceModel.Services.GetServiceSettings)
                    await TempVps6SettingsHack.AddAdditionalSettingsIfOlderVps(client, args);
            };

            Sessions.SessionCreated += (s, e) =>
            {
                // If the module instance or its SentSync is not set yet, the new session is not
                // added.
                CurrentInstance?.SentSync?.AddSession(e.Session);
            };

            // Logging is configured here, before the first log line; the handlers registered above
            // only log later, when they fire.
            SetLogConfiguration(NLog.LogLevel.Info);
            logger.Info("CLog works!");

            PreStartupLanguageSetter setLanguager = new PreStartupLanguageSetter();
            // Runs before InitializeComponent, so the language is in place before the
            // designer-created components are built.
            setLanguager.SetLanguage();

            InitializeComponent();

            // Placeholder until AddinInitialize stores the real version.
            _sADXVersion = "";   // set in AddinInitialize event - if programmatic access needed
            _bAutomationSessionNeedsConfiguration = false;

            CMailItemEvents.BeforeMailItemDetach += (s, e) =>
            {
                var c = s as CMailItemEvents;

                // Items without a message GUID skip the check.
                if (string.IsNullOrEmpty(c.MessageGuid))
                    return;

                // Guid.Parse throws FormatException when a non-empty MessageGuid is not a valid
                // GUID, so that exception reaches the detach path.
                Guid.Parse(c.MessageGuid);
            };
        }

        /// <summary>
        /// Runs the deferred automation-session configuration once, with Outlook's security warning
        /// suppressed throughout.
        /// </summary>
        public void InitializeSessionIfNotReady()
        {
            try
            {
                COlState.DisableSecWarning(); // Paranoia: Don't want Outlook bothering users that we've opened an item.
                if (automationSessionNeedsConfiguration == true)
                {
                    // Cleared before configuring, so a failing or throwing InitializeConfig is not
                    // retried on the next call.
                    automationSessionNeedsConfiguration = false;
                    logger.Info("olfrmInspectorDS_ADXBeforeFormShow :: Need to complete automation session configuration");
                    try
                    {
                        if (!InitializeConfig())
                        {
                            // When configuration reports failure, the method returns without
                            // showing the send-secure button; the finally block still re-enables
                            // the warning.
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception is only logged, and execution falls through to show the
                        // ribbon button anyway.
                        logger.Info(e, "olfrmInspectorDS_ADXBeforeFormShow");
                    }

                    ShowInspectorSendSecureRibbonButton(true);
                }
            }
            finally
            {
                // Runs on every exit path, including the early return and the case where the flag
                // was false, so the warning is always re-enabled.
                COlState.EnableSecWarning();
            }
        }

        #region Second in command stuff

        internal void DisableSecWarning()
        {
        }

        internal void EnableSecWarning()
        {
        }
        #endregion

        /// <summary>
        /// Logs the pane exception and then tries to dump the Add-in Express log. A failure while
        /// dumping is logged separately so that it cannot mask the original error.
        /// </summary>
        private void adxolfrmPanes_OnError(Object sender, AddinExpress.OL.ErrorEventArgs args)
        {
            logger.Error(args.Exception, "Uncaught exception.");
            try { logger.Info($"AddinExpress.OL.Log.GetMessages():\r\n\r\n{AddinExpress.OL.Log.GetMessages()}"); }
            catch (Exception)
            {
                logger.Info("AddinExpress.OL.Log.GetMessages() failed.");
            }
            // Marking the error handled stops it from propagating further.
            args.Handled = true;
        }

        private void AddinModule_OnError(ADXErrorEventArgs e)
        {
            // Prefers the inner exception when one exists, because it carries the underlying
            // cause; otherwise the wrapper itself is logged.
            if (e.ADXError != null && e.ADXError.InnerException != null)
            {
                logger.Error(e.ADXError.InnerException, "AddinModule_OnError::Global Unhandled Error");
            }
            else
            {
                logger.Error(e.ADXError, "AddinModule_OnError::Global Unhandled Error");
            }
            e.Handled = true;
        }

        private void adxolfrmPanes_ADXBeforeFormInstanceCreate(object sender, AddinExpress.OL.BeforeFormInstanceCreateEventArgs args)
        {
            logger.Info("adxolfrmPanes_ADXBeforeFormInstanceCreate :: Called");
        }

        private void AddinModule_AddinInitialize(System.Object sender, System.EventArgs e)
        {
            _sADXVersion = Assembly.GetCallingAssembly().GetName().Version.ToString(4);
            // For host major version 14 or later, the command bar and menu are not used for the
            // ribbon.
            if (HostMajorVersion >= 14) // Outlook 2010+
            {
                ecbMainBar.UseForRibbon = false;
                expMainMenu.UseForRibbon = false;
            }

            // An empty or missing registry value is treated as the first use, and the toolbar is
            // then saved as visible.
            if (string.IsNullOrEmpty(Legacy.Utils.CRegistry.GetCUValue("F988ED3DC2")))               // => first use of this Addin
            {
                // To enable toolbar on startup after a new installation
                SaveToolbarVisibility(true);
            }

            // Records the thread running this handler as the UI thread that the view models
            // compare against.
            ViewModelBase.UiThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            // When useOutlookUi is true and a module instance exists, the action is marshalled to
            // the UI thread and the caller waits for it. Otherwise it runs inline on the calling
            // thread.
            ViewModelBase.UiThreadRunner = (useOutlookUi, action) =>
            {
                if (CurrentInstance != null && useOutlookUi == true)
                {
                    CurrentInstance.Runner.RunAndWaitForUIThread(() =>
                    {
                        action();
                        // The returned true only satisfies RunAndWaitForUIThread's function
                        // signature; the action's own work is what matters.
                        return true;
                    });
                }
                else
                    action();
            };

            // Both button pairs route through the helpers at the end of this file, which act on
            // the active item's view model.
            adxrbShareSecureFile.OnClick += (s, control, pressed) => ShareSecureFile();
            adxrbShareSecureFile2.OnClick += (o, control, pressed) => ShareSecureFile();
            adxrbSendDocForApproval.OnClick += (o, control, pressed) => SendDocForApproval();
            adxrbSendDocForAproval2.OnClick += (o, control, pressed) => SendDocForApproval();

            // Captions come from the resource lookup at initialize time, so they follow the
            // language set in the constructor.
            adxrbShareSecureFile.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.AttachSecureFiles];
            adxrbShareSecureFile2.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.AttachSecureFiles];
            adxrbShareFileExplorer3.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.ShareSecureFiles];

            adxrbSendDocForApproval.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.AttachDocumentsForApproval];
            adxrbSendDocForAproval2.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.AttachDocumentsForApproval];
            adxrbSendDocsForApprovalExplorer3.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.SendDocumentsForApproval];


            adxrbNewExplorerHomeTab.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.NewSecure];
            adxrbNewPelleMexTab.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.NewSecure];
            adxrbNewExplorerHomeTab.OnClick += newCommand.AsHandler();
            adxrbNewPelleMexTab.OnClick += newCommand.AsHandler();


            adxrbShareFileExplorer.OnClick += shareFileCommand.AsHandler();

            // The command object stays alive through the handler delegate attached to
            // adxrbClearData.
            var clearAllData = new ClearAllDataCommand();
            adxrbClearData.OnClick += clearAllData.AsHandler();

            adxrbShareFileExplorer.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.ShareSecureFiles];
            adxrbSendDocsForApprovalExplorer.OnClick += sendDocsCommand.AsHandler();
            adxrbSendDocsForApprovalExplorer.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.SendDocumentsForApproval];
            adxrbShareFileExplorer2.OnClick += shareFileCommand.AsHandler();
            adxrbShareFileExplorer2.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.ShareSecureFiles];
            adxrbSendDocsForApprovalExplorer2.OnClick += sendDocsCommand.AsHandler();
            adxrbSendDocsForApprovalExplorer2.Caption = MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.SendDocumentsForApproval];

            // these do their own exception logging - can safely ignore
            adxrbShareFileExplorer3.OnClick += (o, control, pressed) =>
            {
                try
                {
                    CurrentInstance.GetActiveViewModel()?.AddSecureFileCommand.Execute(null);
                }
                catch (Exception exc)
                {
                    logger.Warn(exc, "Can't run share secure file command. Something went wrong. Will continue.");
                }
            };
            adxrbSendDocsForApprovalExplorer3.OnClick += (o, control, pressed) =>
            {
                try
                {
                    CurrentInstance.GetActiveViewModel()?.AddEsigDocumentCommand.Execute(null);
                }
                catch (Exception exc)
                {
                    logger.Warn(exc, "Can't run share secure file command. Something went wrong. Will continue.");
                }
            };
        }

        /// <summary>
        /// Does nothing when there is no active view model.
        /// </summary>
        void SendDocForApproval ()
        {
            var target = GetActiveViewModel();
            target?.AddEsigDocumentCommand.Execute(null);
        }

        /// <summary>
        /// Does nothing when there is no active view model, like SendDocForApproval.
        /// </summary>
        void ShareSecureFile ()
        {
            var target = GetActiveViewModel();
            target?.AddSecureFileCommand.Execute(null);
        }

        /// <summary>
        /// Exposes the window-procedure override object so that other code can reach it.
        /// </summary>
        public SubclassHwnd ExplorerOverrides { get { return wndProcOverride; } }
    }
}
