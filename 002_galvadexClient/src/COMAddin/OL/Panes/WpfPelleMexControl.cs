/*
 * Hosts the WPF slip view (ReadingPelleMex) inside a Windows Forms control for an Outlook pane and
 * keeps one SecureMessageViewModel for the selected or composed mail item. Selection changes come
 * in through ContinueSelectionChange or DoInline. Each one resets the view model, works out the
 * portal and account binding from X-headers, SELRETEC data, registration confirmations or the
 * compose registry, and then calls ConfigureDS. ConfigureDS chooses between composing, through
 * MessageComposer and drafts, and reading, through MessageRetriever in background tasks that
 * return to the UI thread. Failures from every path end in ConfigureDS(Exception), which picks an
 * error code for the error handler and then resizes the pane from the view model's state. The
 * currentItem holder, CurrentViewModel and the static loads counter are the state these calls
 * share.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Commands;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Views;
using torvelia.Client.ToolbarUi.Views.PelleMexViews;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Bindings;
using galvadex.Client.COMAddin.OL.Implementation.PelleMex;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Infralution.Localization.Wpf;
using MAPIUtils;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;

#endregion

namespace galvadex.Client.COMAddin.OL.Panes
{
    public class WpfPelleMexControl : System.Windows.Forms.UserControl, IPelleMexFormImpl, IExplorerPelleMexForm, IPelleMexForm
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Counts selection changes that found no active Outlook window. Only the first such call
        /// schedules the delayed retry, and every later one exits. The counter is static, so all
        /// instances share it, and it is never decremented in this class.
        /// </summary>
        private static long loads = 0;
        /// <summary>
        /// Holds the current mail item's COM wrapper. SetCurrentItem stores into it, and
        /// GetCurrentItem hands it out through GetCopy with the caller's CComContainer.
        /// </summary>
        private readonly RcwHolder<MailItem> currentItem = RcwHolderFactory.Create<MailItem>();

        /// <summary>
        /// Receives the error code and ErrorData that ConfigureDS(Exception) selects, and is used
        /// nowhere else in this class.
        /// </summary>
        private readonly WpfPelleMexControlErrorHandler errorHandler = new WpfPelleMexControlErrorHandler();

        /// <summary>
        /// The WPF view placed in the element host by the constructor. DisposeResources sets it to
        /// null before detaching its handlers.
        /// </summary>
        private ReadingPelleMex readingPelleMexControl;

        private object currentMapiObject;

        private IContainer components;

        /// <summary>
        /// Bridges Windows Forms to WPF. InitializeComponent creates it with a null Child, and the
        /// constructor then gives it the ReadingPelleMex view.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost WpfPelleMexElementHost;

        /// <summary>
        /// The model the slip displays. ResetViewModel replaces it, DisposeResources disposes it
        /// and sets it to null, and UpdateWidth() builds a new one when it is null.
        /// </summary>
        private SecureMessageViewModel CurrentViewModel { get; set; }

        /// <summary>
        /// Raised by RefreshSelectedItem with the explorer's current item. If no handler is
        /// attached, the refresh only logs an error.
        /// </summary>
        public event EventHandler<FullRefreshEventArgs> FullRefresh;

        public event EventHandler AfterRefresh;

        /// <summary>
        /// True only when the host object given to the constructor is an Outlook Explorer.
        /// </summary>
        public bool IsExplorerPane => OutlookHostObject is Explorer;

        /// <summary>
        /// Any exception from the holder is swallowed and turned into null, so callers must expect
        /// a null item even when one was set.
        /// </summary>
        public MailItem GetCurrentItem(CComContainer cc)
        {
            try
            {
                return currentItem.GetCopy(cc);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The caller-info attributes let the holder record which member, file and line assigned
        /// each item. DisposeResources passes null here.
        /// </summary>
        public void SetCurrentItem(MailItem item, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            currentItem.SetValue(item, memberName, sourceFilePath, sourceLineNumber);
        }

        public int explorerID { get; set; }

        public string currFolder { get; private set; }

        /// <summary>
        /// Guid.Empty (default) while there is no view model.
        /// </summary>
        public Guid MessageGuid => CurrentViewModel?.MessageGuid ?? default(Guid);

        public SecureMessageViewModel Message => CurrentViewModel;

        public olfrmExplorerDS.ExplorerPaneMode Mode { get; set; }

        /// <summary>
        /// Supplies the folder object that GetMapiFolder casts to MAPIFolder. If it is unset,
        /// invoking it throws, and GetMapiFolder logs that and treats it as no folder.
        /// </summary>
        public Func<object> GetFolderFunc { private get; set; }

        /// <summary>
        /// DoCloseInlineResponse reads this first and falls back to the draft id stored on the
        /// explorer's current compose item.
        /// </summary>
        public string inlineResponseDraftId { get; private set; }

        public SecureMessageViewModel inlineResponseViewModel { get; private set; }

        /// <summary>
        /// The Explorer or other Outlook object given as parent. IsExplorerPane tests its type.
        /// </summary>
        public object OutlookHostObject { get; private set; }

        /// <summary>
        ///     Initializes a
        ///     <see cref="T:System.Windows.Forms.UserControl" />
        ///     that has a parent.
        /// </summary>
        /// <param name="parentType"></param>
        /// <param name="parent"></param>
        public WpfPelleMexControl(PelleMexParentType parentType, object parent)
        {
            this.OutlookHostObject = parent;
            InitializeComponent();

            //// -- Load Reading DS UserControl into ElementHost Control (Windows.Forms Control WpfPelleMexElementHost -> WPF Control SlipReadingControl)

            WpfPelleMexElementHost.Child = new ReadingPelleMex();

            // The view is read back from the host and kept in the field. Both handlers attached
            // below are detached again in DisposeResources.
            readingPelleMexControl = ((ReadingPelleMex) this.WpfPelleMexElementHost.Child);

            // Subscribed before the first AssignDataContext, so that assignment goes through the
            // handler too if it changes DataContext.
            readingPelleMexControl.DataContextChanged += ReadingPelleMexControl_DataContextChanged;

            // The first context comes from the view's own GetSlip. CurrentViewModel stays null
            // until ResetViewModel runs, and UpdateWidth() relies on that null to build one
            // lazily.
            var dataContext = readingPelleMexControl.GetSlip();
            readingPelleMexControl.AssignDataContext(dataContext);
            readingPelleMexControl.PelleMexStateChanged += ReadingPelleMexControl_PelleMexStateChanged;

            // These are only starting sizes. UpdateWidth later sets the width from slip state and
            // the height from the parent host.
            this.Width = 254;
            this.Height = 500;
        }

        /// <summary>
        /// Keeps the IsConnectedToView flag on the model the view actually shows. The outgoing
        /// model is cleared before the incoming one is set, and the incoming one gets a new
        /// ReportAnErrorCommand on every attach.
        /// </summary>
        private void ReadingPelleMexControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var readingPelleMexView = sender as ReadingPelleMex;

            // For this log line, any non-null DataContext must be a SecureMessageViewModel,
            // because it is cast directly rather than with as.
            logger.Debug("PelleMex DataContext changed. Now subject is {0}.", readingPelleMexView.DataContext == null ? "null" : ((SecureMessageViewModel)readingPelleMexView.DataContext).Subject);
            var viewModel = e.NewValue as SecureMessageViewModel;

            var oldViewModel = e.OldValue as SecureMessageViewModel;
            if (oldViewModel != null)
            {
                oldViewModel.IsConnectedToView = false;
            }

            if (viewModel != null)
            {
                viewModel.IsConnectedToView = true;
                viewModel.ReportAnErrorCommand = new ReportAnErrorCommand();
            }
        }

        /// <summary>
        /// Every state change reported by the view resizes the pane through the width table in
        /// UpdateWidth.
        /// </summary>
        private void ReadingPelleMexControl_PelleMexStateChanged(object sender, PelleMexStateChangedArgs e)
        {
            this.UpdateWidth(e.State);
        }

        /// <summary>
        /// Swaps in a fresh model for mailItem and carries over the previous State. The old model
        /// is unregistered only if it was reading, and its mail item is released only after the
        /// view has moved to the new model. A null item gives the blank slip, Unset and ready. The
        /// new model is also stored on the current OutlookTransaction when one exists, and it is
        /// returned.
        /// </summary>
        public SecureMessageViewModel ResetViewModel(_MailItem mailItem)
        {
            // Captured before the swap. It is null when there was no previous model, and then the
            // factory's default State is kept.
            PelleMexState? state = CurrentViewModel?.State;

            SecureMessageViewModel oldViewModel = null;
            // Only a model that was reading is removed from RetrievedMessages and queued for
            // disposal. A model that was editing is simply dropped from CurrentViewModel.
            if (CurrentViewModel?.IsReading??false)
            {
                AddinModule.CurrentInstance.RetrievedMessages.Remove(CurrentViewModel.MessageGuid);
                oldViewModel = CurrentViewModel;
            }

            CurrentViewModel = PelleMexVMFactory.Create(this);
            CurrentViewModel.DeferChanges = true;
            if (mailItem != null)
            {
                CurrentViewModel.SetMailItem(mailItem);
            }

            // Example: moving from one message shown at MaximumSecure to another keeps
            // MaximumSecure until later configuration changes it.
            CurrentViewModel.State = state ?? CurrentViewModel.State;

            this.readingPelleMexControl.AssignDataContext(CurrentViewModel);

            // This runs after AssignDataContext, so the view already shows the new model when the
            // old model's mail item is disposed.
            if (oldViewModel != null)
            {
                oldViewModel.DisposeMailItem();
            }

            // The Unset state set here overrides the carried-over state for the no-item case.
            if (mailItem == null)
            {
                CurrentViewModel.State = PelleMexState.Unset;
                CurrentViewModel.IsReady = true;
            }

            // The transaction data gets the same model, so code continuing this transaction sees
            // the replacement.
            var at = OutlookTransaction.GetCurrentTransaction();
            if (at != null)
            {
                at.Data.ViewModel = CurrentViewModel;
            }
            return CurrentViewModel;
        }

        /// <summary>
        /// Called from PreSelectionChange before the model is replaced. If MessageHiding says the
        /// departing message must be hidden, its mail item is saved. Open registration forms are
        /// then closed. Any exception is swallowed, so a failure here never blocks the next
        /// selection. When a step throws, the steps after it in the try are skipped.
        /// </summary>
        public void LeaveMessage()
        {
            var vm = CurrentViewModel;
            if (vm != null)
            {
                var cMailItemEvents = CMailItemEventHandlerCollection.Instance.ActiveItem;
                try
                {
                    if (MessageHiding.HideMessageIfNeeded(cMailItemEvents, vm))
                    {
                        using (var cc = new CComContainer())
                        {
                            var mailItem = vm.GetMailItem(cc);
                            mailItem?.Save();
                        }
                    }
                    RegistrationForm.CloseAll();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The usual entry point: resets the view model and looks up the content pane from the
        /// active window.
        /// </summary>
        public void ContinueSelectionChange(_MailItem mailItem, CancellationToken token)
        {
            this.ContinueSelectionChange(mailItem, token, true, null);
        }


        /// <summary>
        /// Takes the same path without ResetViewModel. The existing CurrentViewModel is reused, and
        /// the content pane is cleared but not given a new model.
        /// </summary>
        public void ContinueSelectionChangeWithoutTReset(_MailItem mailItem, CancellationToken token)
        {
            this.ContinueSelectionChange(mailItem, token, false, null);
        }

        /// <summary>
        /// Drives a selection change. When Outlook has no active window yet, the call is retried
        /// later. Otherwise the model is reset, X-headers are read and one of two branches runs.
        /// With no portal known, or for a registration response, a binding is found or created from
        /// a confirmation key or a pending compose action, and the item is set up for composing.
        /// With a known portal, the binding comes from the item and is authenticated if needed,
        /// portal info is fetched, and the item is set up for reading. contentPane is non-null only
        /// when authentication re-enters this method.
        /// </summary>
        private void ContinueSelectionChange(_MailItem mailItem, CancellationToken token, bool resetViewModel, MessageContentPaneForm contentPane)
        {
            MessageContentPaneForm bottomContentPane;
            using (var cc = new CComContainer())
            {
                var activeWindow = cc.Add(AddinModule.CurrentInstance.outlookApp.ActiveWindow());

                // The window is checked first because the content panes below are looked up from
                // it.
                if (activeWindow == null)
                {
                    if (mailItem == null)
                    {
                        logger.Info("mailItem is null. Exiting.");
                        return;
                    }

                    // Only the first call that finds no window starts the wait. The counter never
                    // goes back down, so every later call without a window exits here, whatever
                    // the item.
                    if (Interlocked.Increment(ref loads) != 1)
                    {
                        logger.Info("Outlook is starting up. This is an extraneous SelectionChange event. Exiting.");
                        return;
                    }

                    logger.Info("ActiveWindow is null, delaying SelectionChange.");
                    // Polls once a second for up to twenty seconds. When a window appears, this
                    // method re-enters on the runner with the same item, token, flag and pane, and
                    // polling stops. Example: a window that appears at 3.2 s is seen at the poll
                    // near 4 s. After a timeout the selection is dropped and only an error is
                    // logged.
                    AddinModule.CurrentInstance.Runner.RunTaskInBackground(
                        async mi =>
                        {
                            var w = new Stopwatch();
                            w.Start();
                            var started = false;
                            while (!started && w.Elapsed < TimeSpan.FromSeconds(20))
                            {
                                await Task.Delay(TimeSpan.FromSeconds(1));
                                await AddinModule.CurrentInstance.Runner.Run(() =>
                                {
                                    using (var cc2 = new CComContainer())
                                    {
                                        activeWindow = cc2.Add(AddinModule.CurrentInstance.outlookApp.ActiveWindow());
                                        if (activeWindow != null)
                                        {
                                            logger.Info($"ActiveWindow is no longer null after {w.Elapsed:g} wait.");
                                            this.ContinueSelectionChange(mi, token, resetViewModel, contentPane);
                                            started = true;
                                        }
                                        else
                                        {
                                            logger.Info($"Waiting for ActiveWindow after {w.Elapsed:g} wait.");
                                        }
                                    }
                                });
                            }

                            if (!started)
                            {
                                logger.Error("Timed out waiting for ActiveWindow not to be null...");
                            }
                        }, mailItem);
                    return;
                }

                // A pane passed in by the re-entry after authentication is kept. Otherwise the
                // pane belongs to the active window.
                contentPane = contentPane ?? AddinModule.CurrentInstance.GetContentPane(activeWindow);
                bottomContentPane = AddinModule.CurrentInstance.GetBottomContentPane(activeWindow);
            }

            // Runs before any reset, so LeaveMessage still sees the departing model and can hide
            // and save it.
            this.PreSelectionChange();

            if (resetViewModel)
            {
                this.ResetViewModel(mailItem);
                contentPane?.SetMessageViewModel(this.CurrentViewModel);
            }

            // Both panes are cleared even when resetViewModel is false. The bottom pane is always
            // pointed at the current model first.
            contentPane?.Clear();
            bottomContentPane?.SetMessageViewModel(CurrentViewModel);
            bottomContentPane?.Clear();

            // A null item, for example the header row the log refers to, leaves the blank slip and
            // skips all portal work.
            if (mailItem == null)
            {
                this.SetBlankMode();
                logger.Info("User selected a header/non-mailitem.");
                return;
            }

            // From here on, events on the active item reach this model.
            CMailItemEventHandlerCollection.Instance.ActiveItem.CurrentViewModel = this.CurrentViewModel;

            // Headers must be extracted first. SetPropertiesFromXHeaders and the
            // registration-response check below both read them from the view model.
            this.CurrentViewModel.ExtractXHeaders(mailItem);

            // Set the MessageGuid from X-Secure-Message-Id before trying to get an SelretecItem from SavedGuids.
            SetPropertiesFromXHeaders(mailItem);

            // During an inline response the slip is configured by DoInline, so this path stops
            // after the headers are read.
            if (CMailItemEventHandlerCollection.IsInlineResponse)
            {
                logger.Debug("SelectionChange handler cancelled : PelleMex was configured in InlineResponse open event.");
                return;
            }

            // Local SELRETEC data is consulted only when PenInfo lacks a portal Guid, an address or a
            // user service Guid.
            if (CurrentViewModel.PenInfo?.PenGuid == null || CurrentViewModel.PenInfo?.AccountEmailAddress == null || CurrentViewModel.PenInfo?.PortalUserServiceGuid == default(Guid))
            {
                this.GetPortalFromSelretecItem(mailItem);
            }

            // Message is CurrentViewModel, so this reads the headers extracted just above.
            var isRegistrationResponse = Message.XHeaders.ContainsKey("X-Secure-Message-Action");

            // If we don't have a PenInfo now or it's a registration response we need to set up a account binding.
            if (CurrentViewModel.PenInfo?.PenGuid == null || isRegistrationResponse)
            {
                logger.Trace("Looking for registration confirmation key.");
                // A confirmation key marks the item as a registration confirmation. Without one,
                // only a pending compose action or a composing item can still produce a slip
                // further down.
                var confirmationKey = RegistrationNotifications.FindRegistrationConfirmationKey(mailItem);
                SecureAccountBinding binding;
                if (confirmationKey != null)
                {
                    // An existing binding must match both the portal and the user in the key.
                    binding = SecureAccountBinding.All.FirstOrDefault(b => b.PortalGuid == confirmationKey.PortalGuid && b.PortalUser == confirmationKey.PortalUser);

                    if (binding == null)
                    {
                        logger.Info("Selected a registration confirmation message for a user that currently doesn't have a binding. Creating one.");
                        // The new binding's user is taken from the key, not from the item, because
                        // the key was read from the message header.
                        binding = SecureAccountBinding.FromMailItem(mailItem, confirmationKey.PortalGuid);

                        // Since we got the confirmation key from the header we know this portal & user are valid.
                        binding.PortalUser = confirmationKey.PortalUser;

                        // .Result blocks this thread until the directory replies. The messaging
                        // API URL from the portal's URL table becomes the binding's base URL.
                        var portalInfo = DirectoryClient.Instance.GetPortalInformation(confirmationKey.PortalGuid, CancellationToken.None, true).Result;
                        binding.BaseUrl = portalInfo.Item2.Urls[ServiceUrlType.MessagingApi];

                        // The binding is made default only when no default exists yet. It is then
                        // saved before the ribbon reloads pen icons and buttons.
                        SecureAccountBinding.Add(binding);
                        if (SecureAccountBinding.Default == null)
                        {
                            SecureAccountBinding.MakeDefault(binding);
                        }

                        SecureAccountBinding.Save();
                        AddinModule.CurrentInstance.LoadPenIconsAndActivateRibbonButtons();
                    }

                    // Covers a binding that already existed but was stored without a base URL.
                    if (binding.BaseUrl == null)
                    {
                        var portalInfo = DirectoryClient.Instance.GetPortalInformation(confirmationKey.PortalGuid, CancellationToken.None, true).Result;
                        binding.BaseUrl = portalInfo.Item2.Urls[ServiceUrlType.MessagingApi];
                        SecureAccountBinding.Save();
                    }

                    // Confirmation runs only for a binding that is not activated yet. On success
                    // the binding is replaced by the confirmed one and saved. The portal's service
                    // name is then fetched without the cache for the completion message in the
                    // content pane.
                    if (!binding.IsActivated)
                    {
                        try
                        {
                            binding = SecureAccountRegistration.ConfirmRegistration(confirmationKey).Result;
                            SecureAccountBinding.Save();
                            var portalInformation = DirectoryClient.Instance.GetPortalInformation(binding.PortalGuid, CancellationToken.None, useCache: false).Result;
                            SecureAccountRegistration.ShowRegistrationComplete(contentPane, portalInformation.Item2.ServiceName, binding.PortalUser);
                        }
                        catch (Exception e)
                        {
                            // If any inner exception is a service error whose code is "800", a
                            // BindingException carrying the confirmation key goes to the error
                            // handler, with text saying the token expired. Any other failure goes
                            // to the error handler unchanged. Both cases end the selection change.
                            if (e.GetInnerExceptions().ToList().TakeFirst<ZendaVoServicesException>()?.Response?.ErrorCode == "800")
                            {
                                ConfigureDS(new BindingException(binding, 800, "Registration confirmation token expired.")
                                            {
                                                RegistraionConfirmationKey = confirmationKey
                                            });
                                return;
                            }

                            this.ConfigureDS(e);
                            return;
                        }
                    }
                }

                // Pop's out parameter overwrites binding, so any binding found for a confirmation
                // key above is replaced by the one pushed with the compose action, or by null.
                ComposeAction ca = ComposeActionRegistry.Pop(out binding);
                logger.Trace($"ComposeAction: {ca}.");

                // i.e. Not a response to our registration confirmation.
                if (ca == ComposeAction.None)
                {
                    // A composing item with no pending action is treated as a new message.
                    if (mailItem.IsComposing())
                    {
                        ca = ComposeAction.New;
                    }
                }

                // With no action from the registry and no composing item, there is no portal, and
                // the slip is blanked.
                if (ca == ComposeAction.None)
                {
                    logger.Info("Can't find portal.");
                    this.SetBlankMode();
                    return;
                }


                CurrentViewModel.SetEditing(true);

                if (ca == ComposeAction.NewSecure)
                {
                    // The binding pushed with the action is used first, then the default account.
                    binding = binding ?? SecureAccountBinding.All.FirstOrDefault(b => b.IsDefault);
                    if (binding == null)
                    {
                        // Push a NewSecure compose action and start an auth request.
                        if (!SecureAccountBinding.Activated.Any())
                        {
                            logger.Info("No secure accounts at all, proceeding to auth-ui.");
                            // With no activated account at all, authentication runs asynchronously
                            // and this call returns. Afterwards, if a default binding now exists,
                            // a NewSecure action keyed to it is pushed and ConfigureDS re-runs on
                            // the runner for the model's item. ConfigureDS pops the registry
                            // itself, so it picks up that action and its binding.
                            AccountAuthentication
                                .AuthenticateUser(CurrentViewModel, null, token, contentPane)
                                .ContinueWith(t =>
                                    {
                                        var binding3 = SecureAccountBinding.Default;
                                        if (binding3 != null)
                                        {
                                            ComposeActionRegistry.Push(ComposeAction.NewSecure, binding3.GetKey());
                                            // The result is that we have a new binding now, but our message may still have an invalid portal GUID.
                                            AddinModule.CurrentInstance.Runner.Run(() =>
                                            {
                                                using (var cc = new CComContainer())
                                                {
                                                    var item = CurrentViewModel.GetMailItem(cc);
                                                    ConfigureDS(item, CurrentViewModel, null, null, ComposeActionRegistry.ToEAction(ca), token);
                                                }
                                            });
                                        }
                                    });
                            return;
                        }

                        // Activated accounts exist but none is the default. The user is told, and
                        // the new item is discarded without saving.
                        ToolbarMessage.ShowOk("No account is selected as the default.", "Error");
                        mailItem.Close(OlInspectorClose.olDiscard);
                        logger.Info("No account selected as default. Cancelling new secure.");
                        return;
                    }

                    // A blocked account also discards the new item.
                    if (binding.IsBlocked)
                    {
                        ToolbarMessage.ShowOk("Account is blocked.", "Error");
                        mailItem.Close(OlInspectorClose.olDiscard);
                        logger.Info("Default account is blocked. Cancelling new secure.");
                        return;
                    }

                    // The portal Guid is written in "D" format, hyphenated without braces, for
                    // example 3f2504e0-4f89-11d3-9a0c-0305e82c3301. The binding's user becomes the
                    // account address.
                    var penInfo = new PenInformation
                                  {
                                      PenGuid = binding.PortalGuid.ToString("D"),
                                      PortalUserServiceGuid = binding.PortalUserServiceGuid,
                                      AccountEmailAddress = binding.PortalUser
                                  };

                    CurrentViewModel.Binding = binding;
                    CurrentViewModel.PenInfo = penInfo;
                    CurrentViewModel.SetEditing(true);
                }

                // The popped action is turned into an inspector action, and this is where both the
                // registration and the compose branches end.
                this.ConfigureDS(mailItem, CurrentViewModel, null, null, ComposeActionRegistry.ToEAction(ca), token);
            }
            else
            {
                try
                {
                    // Guid.Parse throws on a PenGuid that is not a Guid. That lands in the general
                    // catch below, which only logs and stops.
                    var binding = SecureAccountBinding.FromMailItem(mailItem, Guid.Parse(this.CurrentViewModel.PenInfo?.PenGuid));
                    CurrentViewModel.Binding = binding;

                    // A binding without a user takes the address from PenInfo.
                    if (string.IsNullOrEmpty(binding.PortalUser))
                    {
                        binding.PortalUser = CurrentViewModel.PenInfo?.AccountEmailAddress;
                    }

                    // The model is set to reading before either route, so both continue from a
                    // reading state.
                    if (!binding.IsActivated)
                    {
                        CurrentViewModel.SetReading();
                        // A shared sent item supplies its own binding through PenInfo. The flow
                        // then goes on to retrieval without authenticating.
                        if (SharedSentItems.TryAsSharedItem(CurrentViewModel))
                        {
                            binding = CurrentViewModel.PenInfo.Binding as SecureAccountBinding;
                            this.Message.Details.IsSharedSentItemsEnabled = true;
                            logger.Info("Loading shared sent item.");
                        }
                        else
                        {
                            // Authentication runs asynchronously, and this call returns at once.
                            // On success, the whole selection change runs again on the runner for
                            // the same item with a fresh model and the same content pane. On
                            // failure, the user-cancelled code goes to the error handler.
                            AccountAuthentication
                                .AuthenticateUser(CurrentViewModel, null, token, contentPane)
                                .ContinueWith(t =>
                                              {
                                                  if (t.Result)
                                                  {
                                                      AddinModule.CurrentInstance.Runner.Run(() =>
                                                                                             {
                                                                                                 MailItem item;
                                                                                                 using (var cc = new CComContainer())
                                                                                                 {
                                                                                                     item = mailItem.GetRealOrCopy(cc);
                                                                                                     this.ContinueSelectionChange(item, token, true, contentPane);
                                                                                                 }
                                                                                             });
                                                  }
                                                  else
                                                  {
                                                      AddinModule.CurrentInstance.Runner.Run(() =>
                                                                                             {
                                                                                                 this.ConfigureDS(new ZendaVoServicesException(new ServiceStack.ResponseStatus($"{ToolbarErrorCodes.BindingUserCancelled}")));
                                                                                             });
                                                  }
                                              });

                            return;
                        }
                    }

                    // A session is resolved for the binding, even when it came from the shared
                    // sent item.
                    var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                    var viewModel = this.CurrentViewModel;
                    // Portal info retrieval is added to the model's PendingTasks instead of being
                    // awaited, and runs on the thread pool. It uses the model captured in
                    // viewModel, so replacing CurrentViewModel later does not redirect it.
                    viewModel.PendingTasks.Add(Task.Run(async () =>
                                                                    {
                                                                        var client = await session.GetClient();
                                                                        {
                                                                            await PortalInformationRetriever.RetrievePortalInfo(viewModel.PenInfo, client, binding, session, token);
                                                                        }
                                                                    }));

                    // Reading is configured straight away, while portal info may still be loading
                    // in the pending task.
                    this.ConfigureDS(mailItem, CurrentViewModel, null, null, EInspectorAction.iaReadMail, token);
                    return;
                }
                catch (ZendaVoClientException e)
                {
                    // Client-side connection errors are logged at info level and shown in the
                    // slip.
                    logger.Info(e, "Connection to server problem.");
                    this.ConfigureDS(e);
                    return;
                }
                catch (MessageRetrieverException e)
                {
                    // Among retriever errors only ServiceOutdated is shown. Any other code is
                    // logged, and the slip is left as it is.
                    if (e.ErrorCode == ToolbarErrorCodes.ServiceOutdated)
                    {
                        logger.Info(e, "Service outdated cannot load message.");
                        this.ConfigureDS(e);
                        return;
                    }

                    logger.Error(e, "Unexpected Toolbar error.");
                    return;
                }
                catch (BindingException e)
                {
                    // Only the binding-error path carries the selection's CancellationToken on to
                    // the error handler.
                    e.SelectionToken = token;
                    ConfigureDS(e);
                    return;
                }
                catch (Exception e)
                {
                    logger.Error(e, "Cannot continue selection change due to unexpected error.");
                    return;
                }
                finally
                {
                    // Logs on every exit from this branch, including the early returns inside the
                    // try.
                    logger.Info("Exiting ContinueSelectionChange");
                }
            }
        }

        /// <summary>
        /// Fills gaps in PenInfo from the local SELRETEC item. With no PenGuid, a new PenInfo is
        /// built from the item's portal Guid and owner address, and only if that Guid is present.
        /// With a PenGuid but no address, only the address is filled. The message Guid is
        /// overwritten whenever the item's mail Guid parses, even if an X-header already set it.
        /// </summary>
        private void GetPortalFromSelretecItem(_MailItem mailItem)
        {
            // Nothing changes when no SELRETEC item exists for the mail item.
            var item = COlState.GetSELRETECItem(mailItem);
            if (item != null)
            {
                if (CurrentViewModel.PenInfo?.PenGuid == null)
                {
                    if (item.e2K?.penGuid != null)
                    {
                        CurrentViewModel.PenInfo = new PenInformation() {PenGuid = item.e2K.penGuid, AccountEmailAddress = item.ownerEmail};
                    }
                }
                else if (CurrentViewModel.PenInfo.AccountEmailAddress == null)
                {
                    CurrentViewModel.PenInfo.AccountEmailAddress = item.ownerEmail;
                }

                if (Guid.TryParse(item.e2K?.mailGUID, out var messageGuid))
                {
                    CurrentViewModel.MessageGuid = messageGuid;
                }
            }
        }

        private void SetPropertiesFromXHeaders(_MailItem mailItem)
        {
            // A header whose value does not parse as a Guid is ignored, and the model keeps its
            // earlier value.
            if (CurrentViewModel.XHeaders.ContainsKey("X-Secure-Message-Id"))
            {
                if (Guid.TryParse(CurrentViewModel.XHeaders["X-Secure-Message-Id"], out var messageId))
                {
                    CurrentViewModel.MessageGuid = messageId;
                }
            }

            if (CurrentViewModel.XHeaders.ContainsKey("X-Secure-Message-PortalId"))
            {
                // PenGuid keeps the header text as sent. With one binding on that portal, its
                // service Guid is used. With several, only the binding whose Outlook account entry
                // id matches the item's current user is used. Example: two bindings on the portal,
                // and the second matches the user, so the second one's Guid is used. No binding,
                // or no match, leaves Guid.Empty.
                if (Guid.TryParse(CurrentViewModel.XHeaders["X-Secure-Message-PortalId"], out var portalGuid))
                {
                    var accounts = SecureAccountBinding.All.Where(b => b.PortalGuid == portalGuid).ToList();

                    var account = accounts.FirstOrDefault();

                    // We have multiple S,R,A requests on one portal. Get the current Outlook Account and search for a binding.
                    if (accounts.Count > 1)
                    {
                        var currentOutlookAccountEntryId = mailItem.GetCurrentUserEntryId();
                        account = accounts.FirstOrDefault(b => b.OutlookAccountEntryId == currentOutlookAccountEntryId);
                    }

                    // PenInfo is replaced outright and AccountEmailAddress is left null. After
                    // this, the PenInfo check in ContinueSelectionChange always falls through to
                    // GetPortalFromSelretecItem to fill in the address.
                    CurrentViewModel.PenInfo = new PenInformation
                                               {
                                                   PenGuid = CurrentViewModel.XHeaders["X-Secure-Message-PortalId"],
                                                   PortalUserServiceGuid = account?.PortalUserServiceGuid ?? default(Guid)
                                               };
                }
            }

            // The pre-create task id is copied as a string without any check.
            if (CurrentViewModel.XHeaders.ContainsKey("X-Secure-Message-PreCreateTaskId"))
            {
                CurrentViewModel.PreCreateTaskId = CurrentViewModel.XHeaders["X-Secure-Message-PreCreateTaskId"];
            }

            // Logs every header as key=value, one per line, only when at least one exists.
            if (CurrentViewModel.XHeaders.Any())
            {
                logger.Info($"Message has X-Headers:\r\n{string.Join("\n", CurrentViewModel.XHeaders.Select(hdr => $"{hdr.Key}={hdr.Value}"))}\r\n");
            }
        }

        /// <summary>
        /// Gives the same end state as ResetViewModel(null), but keeps the current model and its
        /// mail item.
        /// </summary>
        private void SetBlankMode()
        {
            CurrentViewModel.State = PelleMexState.Unset;
            CurrentViewModel.IsReady = true;
        }

        /// <summary>
        /// Raises user interaction and then leaves the current message. Both happen before any
        /// model reset in the callers.
        /// </summary>
        private void PreSelectionChange()
        {
            AddinModule.CurrentInstance.RaiseUserInteraction();
            this.LeaveMessage();
        }

        /// <summary>
        /// Hides the slip. ConfigureDS uses this when it has no mail item.
        /// </summary>
        public void ConfigureDSasE1M()
        {
            CurrentViewModel.SetHidden();
        }

        public void CompleteConfigEditingPane()
        {
             
        }

        /// <summary>
        /// Passed to MessageComposer as its error callback. It moves to the runner before calling
        /// ConfigureDS(Exception), which then switches to the UI thread as well.
        /// </summary>
        private void HandleErrorInMainThread(Exception ex)
        {
            AddinModule.CurrentInstance.Runner.Run(() =>
                                                   {
                                                       this.ConfigureDS(ex);
                                                   });
        }

        /// <summary>
        /// Sets up the slip for one mail item. DLP-marked messages stop early. Otherwise the action
        /// is settled from the compose registry, the caller and the item, and the message Guid is
        /// recorded on the item events. The message then goes to composing, through drafts,
        /// default-secure and reply/forward setup, or to reading, where retrieval runs in the
        /// background. retryAction runs when retrieval raises RetryConfigureException. Cancellation
        /// from the two token checks is rethrown, and any other exception is shown through
        /// ConfigureDS(Exception).
        /// </summary>
        public void ConfigureDS(_MailItem mailItem, SecureMessageViewModel message, Action<_MailItem> retryAction, CE2mItem selretecItem, EInspectorAction eAction, CancellationToken token, int preCreateMsgId = -1)
        {
            try
            {
                // The first call to configure the slip marks the add-in UI as ready.
                if (!AddinModule.IsUiReady)
                {
                    AddinModule.IsUiReady = true;
                }

                // Without a model from the caller, a fresh one is built around the item. It is not
                // made CurrentViewModel.
                if (message == null)
                {
                    message = PelleMexVMFactory.Create(this);
                    var item = RcwHolderFactory.Create<_MailItem>();
                    item.SetValue(mailItem);
                    message.SetItem<RcwHolder<_MailItem>, _MailItem>(item);
                }

                // Throws OperationCanceledException when the selection is cancelled, and the outer
                // catch hands it back to the caller.
                token.ThrowIfCancellationRequested();

                logger.Trace("Starting to configure D/S using V6 implementation.");

                // Recorded before the null check. A _MailItem that is not a MailItem is recorded
                // as null.
                this.SetCurrentItem(mailItem as MailItem);

                if (mailItem == null)
                {
                    // No item therefore no Outlook Plugin state. Return to Non-Secure state.
                    logger.Info("Not a secure message. Configuring as non-secure then exiting.");
                    this.ConfigureDSasE1M();
                    return;
                }

                // The loaded DLP read modes look at the item's headers and fill SecureTide, CiscoDlp
                // or MsForefront when one matches.
                Implementation.Features.DlpReadMode.CheckAndConfigure(mailItem, message);

                if (message.SecureTide != null || message.CiscoDlp != null || message.MsForefront != null)
                {
                    message.IsDlp = true;
                    object resource;

                    if ((resource = readingPelleMexControl.TryFindResource("app-outlook")) != null)
                    {
                        var bc = new DrawingImageBrushConverter()
                                 {
                                     Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0x82, 0x82, 0x84))
                                 };

                        message.PenInfo.Icon = (bc.Convert(resource as System.Windows.Media.ImageSource, typeof(System.Windows.Media.ImageSource), null, System.Globalization.CultureInfo.CurrentUICulture) as System.Windows.Media.ImageSource);
                    }

                    message.IsReady = true;
                    return;
                }

                SecureAccountBinding binding = null;
                // A compose action pushed with a binding overrides the eAction passed in. An
                // action popped without a binding is consumed and ignored.
                var action = ComposeActionRegistry.ToEAction(ComposeActionRegistry.Pop(out binding));
                if (binding != null)
                {
                    eAction = action;
                }

                if (eAction == EInspectorAction.iaUnknown)
                {
                    // An action that is still unknown is worked out from the item itself.
                    eAction = mailItem.GetAction();
                }

                message.IsEditing = mailItem.IsComposing();

                var entryId = mailItem.EntryID;
                var activationGUID = message.PenInfo?.ActivationGuid?.ToString();

                if (!ShouldConfigureDS(mailItem, selretecItem, eAction, activationGUID))
                {
                    ClosePelleMex();
                    CMailItemEventHandlerCollection.Instance.SetMessageGuid(mailItem, Guid.Empty.ToString());
                    return;
                }

                // Try to set message Guid here.
                if (message.MessageGuid != Guid.Empty)
                {
                    // The order is: the model's own Guid in "D" format; otherwise, for read and
                    // outbox actions, the SELRETEC msgGUID, falling back to the e2K mailGUID or an
                    // empty string; otherwise Guid.Empty as text.
                    CMailItemEventHandlerCollection.Instance.SetMessageGuid(mailItem, message.MessageGuid.ToString("D"));
                }
                else if (selretecItem != null && (eAction == EInspectorAction.iaReadMail || eAction == EInspectorAction.iaOutbox))
                {
                    var mailGuid = string.IsNullOrEmpty(selretecItem.msgGUID) ? (selretecItem.e2K != null ? selretecItem.e2K.mailGUID : "") : selretecItem.msgGUID;
                    CMailItemEventHandlerCollection.Instance.SetMessageGuid(mailItem, mailGuid);
                }
                else
                {
                    CMailItemEventHandlerCollection.Instance.SetMessageGuid(mailItem, Guid.Empty.ToString());
                }

                token.ThrowIfCancellationRequested();

                logger.Info($"Action: {eAction}, ActivationGUID: {activationGUID}, selretecItem: {(selretecItem == null ? "null" : "not null")}");

                // Security warnings are turned back on by the background continuations below when
                // the token is not cancelled, and by DoInline's finally block.
                COlState.DisableSecWarning();

                var currFolderId = GetMapiFolder()?.StoreID;

                logger.Debug("Starting background thread to update the D/S.");

                if (eAction == EInspectorAction.iaUnknown)
                {
                    eAction = mailItem.GetAction();
                }

                // Forward, reply, reply-all, new SELRETEC and still-unknown actions get
                // SetEditing(true). Plain new mail gets SetEditing(false). Every other action,
                // such as read or outbox, is read, with IsInbox taken from the SELRETEC item when
                // there is one.
                if (new[] {EInspectorAction.iaForwardMail, EInspectorAction.iaNewSELRETEC, EInspectorAction.iaReplayMail, EInspectorAction.iaReplyAllMail, EInspectorAction.iaUnknown}.Contains(eAction))
                {
                    message.SetEditing(true);
                }
                else if (eAction == EInspectorAction.iaNewMail)
                {
                    message.SetEditing(false);
                }
                else
                {
                    message.SetReading();
                    if (selretecItem != null)
                    {
                        message.IsInbox = selretecItem.isInbox;
                    }
                }

                try
                {
                    if (message.IsEditing)
                    {
                        var composer = new MessageComposer();
                        // The parent model returned here drives the reply, reply-all and forward
                        // setups below, and its Binding is a fallback for the message's binding.
                        var parentViewModel = AddinModule.CurrentInstance.RetrievedMessages.GetAndClearForwardReplyMessage();

                        // With a parent and an action that is still unknown, the registry is
                        // popped again, which also replaces binding. If that yields nothing, the
                        // parent's own compose action is used.
                        if (parentViewModel != null && eAction == EInspectorAction.iaUnknown)
                        {
                            eAction = ComposeActionRegistry.ToEAction(ComposeActionRegistry.Pop(out binding));
                            // Note that even if we find a compose action for this, we cannot immediately close the message.
                            if (eAction == EInspectorAction.iaUnknown)
                            {
                                eAction = ComposeActionRegistry.ToEAction(parentViewModel.GetComposeAction());
                            }
                        }

                        using (new CComContainer())
                        {
                            // With no parent model, the default-secure setting may turn the action
                            // into iaNewSELRETEC through ref. Anything else, including replies and
                            // forwards of plain messages, is set up as a new basic message.
                            if (parentViewModel == null && eAction != EInspectorAction.iaNewSELRETEC)
                            {
                                // MakeSecureIfDefaultSecure can change eAction through ref, which
                                // lets the check below keep a forced new secure message.
                                if (DefaultSecure.MakeSecureIfDefaultSecure(message, ref eAction))
                                {
                                    logger.Info("Forcing default secure galvadex for outgoing message");
                                }

                                if (eAction != EInspectorAction.iaNewSELRETEC)
                                {
                                    logger.Info("Message is a reply/forward/replyall but there's no parent vm. Assuming we're replying/forwarding a basic message.");
                                    eAction = EInspectorAction.iaNewMail;
                                }
                            }

                            // True when SetupDraft has taken over the item. In that case none of
                            // the new, reply or forward setups run.
                            var tookDsToParent = false;
                            var torveliaItemId = mailItem.GetTorveliaItemId();

                            SecureMessageDraftInfo draftInfo = null;
                            // A draft is found either by the item's torvelia id in the draft cache
                            // or by a draft key on the message. Because of short-circuiting,
                            // draftInfo stays null in the second case, and that only changes the
                            // log line.
                            if (AddinModule.CurrentInstance.DraftCache.TryGet(torveliaItemId, out draftInfo) || DraftKey.IsDraft(message))
                            {
                                if (draftInfo != null)
                                {
                                    logger.Info($"Found {torveliaItemId} in draft cache.");
                                }
                                else
                                {
                                    logger.Info("Found draft key property in message.");
                                }

                                tookDsToParent = composer.SetupDraft(message, mailItem, this.HandleErrorInMainThread);
                            }

                            if (!tookDsToParent)
                            {
                                if (eAction == EInspectorAction.iaNewMail)
                                {
                                    composer.SetupNewBasic(mailItem, message, this.HandleErrorInMainThread);
                                    // We're creating a new basic message. Attach a pre-compose pf.newsecure handler so the secure environment gets set up when the user clicks secure message.
                                    var command = (SwitchToSecureCommand) message.SwitchSecureCommand;
                                    // Runs before the switch-to-secure command. With no default
                                    // account, a new secure setup runs for the model's item, and
                                    // false is returned to stop the command. With a default
                                    // account, true lets the command go ahead.
                                    command.BeforeExecuteAsynFunc += async () =>
                                                                     {
                                                                         if (SecureAccountBinding.Default == null)
                                                                         {
                                                                             // Abort this and we should be in a secure env now.
                                                                             using (var cc = new CComContainer())
                                                                             {
                                                                                 var item = message.GetMailItem(cc);
                                                                                 await Task.WhenAll(composer.SetupNew(item, null, message, HandleErrorInMainThread));
                                                                             }

                                                                             return false;
                                                                         }

                                                                         return true;
                                                                     };
                                }
                                else
                                {
                                    // The binding already on the message wins, then the parent's
                                    // binding, then the one popped from the registry.
                                    message.Binding = message.Binding ?? parentViewModel?.Binding ?? binding;
                                    if (eAction == EInspectorAction.iaReplyAllMail)
                                    {
                                        composer.SetupReplyAll(mailItem, selretecItem, message, parentViewModel);
                                    }
                                    else if (eAction == EInspectorAction.iaReplayMail)
                                    {
                                        composer.SetupReply(mailItem, selretecItem, message, parentViewModel);
                                    }
                                    else if (eAction == EInspectorAction.iaForwardMail)
                                    {
                                        composer.SetupForward(mailItem, selretecItem, message, parentViewModel);
                                    }
                                    else if (eAction == EInspectorAction.iaNewSELRETEC)
                                    {
                                        composer.SetupNew(mailItem, selretecItem, message, HandleErrorInMainThread);
                                        // We're creating a new secure message. Start a registration check if account(s) exist.
                                        message.React(() => message.PenInfo, () =>
                                                                             {
                                                                                 if (message.PenInfo != null)
                                                                                 {
                                                                                     composer.StartPreCreateWithLogin(message, MessageActionEnum.NEW, null);
                                                                                 }

                                                                                 message.Binding = message.PenInfo?.Binding;
                                                                             });
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        var retriever = new MessageRetriever();
                        // Populate items from helper objects.
                        if (selretecItem != null && (message.PenInfo == null || message.PenInfo.IsBasic))
                        {
                            binding = CheckBinding(SecureAccountBinding.FromMailItem(mailItem, Guid.Parse(selretecItem.e2K.penGuid)));

                            // Since we now have a binding, convert it to a view model.
                            message.PenInfo = binding.ToViewModel();
                        }
                        else if (message.PenInfo?.Binding != null)
                        {
                            // Otherwise the binding already on PenInfo is used, cast to
                            // SecureAccountBinding.
                            binding = (SecureAccountBinding) message.PenInfo.Binding;
                        }

                        message.Subject = mailItem.Subject;
                        // May not be set if we received an undecryptable message.
                        if (selretecItem != null && message.MessageGuid == Guid.Empty)
                        {
                            // The SELRETEC msgGUID is tried first and the e2K mailGUID second. A
                            // Guid already on the model is never overwritten here.
                            if (Guid.TryParse(selretecItem.msgGUID, out var tempGuid))
                            {
                                message.MessageGuid = tempGuid;
                            }
                        }

                        if (selretecItem != null && message.MessageGuid == Guid.Empty && selretecItem.e2K != null)
                        {
                            if (Guid.TryParse(selretecItem.e2K.mailGUID, out var mailGuid))
                            {
                                message.MessageGuid = mailGuid;
                            }
                        }

                        retriever.CheckMessageHeader(message, null, token);

                        // A PenInfo with both portal and address retrieves through the web
                        // service. Otherwise, an SELRETEC item or a binding allows retrieval from the
                        // header. With neither, the slip shows a basic read.
                        if (message.PenInfo?.PenGuid != null && message.PenInfo?.AccountEmailAddress != null)
                        {
                            // When no SELRETEC item was passed in, one is looked up with false as
                            // the second argument. If there still is none, no retrieval starts,
                            // and the slip stays as CheckMessageHeader left it.
                            if (selretecItem == null)
                            {
                                selretecItem = COlState.GetSELRETECItem(mailItem, false);
                            }

                            if (selretecItem != null)
                            {
                                // The web-service retrieval runs as a background task. Its
                                // continuation switches to the UI thread, turns security warnings
                                // back on, resumes layout and refreshes, but only if the selection
                                // was not cancelled.
                                AddinModule.CurrentInstance.Runner
                                           .RunBackgroundTask(mi => this.PopulateMessageUsingWebService(message, mi, selretecItem, retriever, retryAction, token), mailItem)
                                           .ContinueWith(t =>
                                                         {
                                                             if (!token.IsCancellationRequested)
                                                             {
                                                                 AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                                                                                                                  {
                                                                                                                      COlState.EnableSecWarning();
                                                                                                                      this.ResumeLayout();
                                                                                                                      this.Refresh();
                                                                                                                  });
                                                             }
                                                         });
                            }
                        }
                        else if (selretecItem != null || binding != null)
                        {
                            // binding can be null here when only a SELRETEC item exists.
                            // PopulateMessageFromHeader then reports pending registration when the
                            // sender still has to be filled.
                            AddinModule.CurrentInstance.Runner
                                       .RunBackgroundTask(mi => this.PopulateMessageFromHeader(message, selretecItem, mi, eAction, binding, retriever, retryAction, token), mailItem)
                                       .ContinueWith(t =>
                                                     {
                                                         if (!token.IsCancellationRequested)
                                                         {
                                                             AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                                                                                                              {
                                                                                                                  COlState.EnableSecWarning();
                                                                                                                  this.ResumeLayout();
                                                                                                                  this.Refresh();
                                                                                                              });
                                                         }
                                                     });
                        }
                        else
                        {
                            // With no portal address, no SELRETEC item and no binding, the message
                            // is shown as a basic read.
                            retriever.SetupBasicRead(message);
                        }
                    }
                }
                catch (Exception e)
                {
                    // This catch also receives an OperationCanceledException raised inside the
                    // inner try. Only the two token checks outside it reach the outer rethrow.
                    logger.Error(e, "ConfigureDS in WpfPelleMexControl failed because of unexpected error. Exiting.");
                    this.ConfigureDS(e);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                this.ConfigureDS(e);
            }
        }

        /// <summary>
        /// Throws the retrieval error for a missing, unregistered or not yet activated binding.
        /// </summary>
        internal static SecureAccountBinding CheckBinding(SecureAccountBinding binding)
        {
            if (binding == null)
            {
                throw new MessageRetrieverException(ToolbarErrorCodes.CannotRetrievePreActivation);
            }

            if (!binding.IsRegistered)
            {
                throw new MessageRetrieverException(ToolbarErrorCodes.CannotRetrievePendingRegistration);
            }

            // Order matters. Registration is checked first, so an unregistered binding reports
            // pending registration even if it is also not activated.
            if (binding.IsRegistered && !binding.IsActivated)
            {
                throw new MessageRetrieverException(ToolbarErrorCodes.CannotRetrievePreActivation);
            }

            return binding;
        }

        /// <summary>
        /// Runs under RunBackgroundTask. When Details has no sender yet, sender, IM body, formats
        /// and retrieval status are copied from the SELRETEC item. The mail item is attached on the
        /// runner if the model has none, and retrieval then runs on the thread pool. Being async
        /// void, it hands control back at its first await, so every failure has to be dealt with
        /// inside it, which the catch blocks do.
        /// </summary>
        private async void PopulateMessageUsingWebService(SecureMessageViewModel message, _MailItem mailItem, CE2mItem selretecItem, MessageRetriever retriever, Action<_MailItem> retryAction, CancellationToken token)
        {
            try
            {
                if (message.Details.Sender == null)
                {
                    message.Details.Sender = selretecItem.e2K.sender;
                    message.Details.ContainsImBody = selretecItem.containsIMBody;
                    message.Details.ImBody = selretecItem.imBody;
                    message.Details.ImBodyFormat = selretecItem.imBodyFormat.ToString();
                    // mfText maps to TEXT, and every other format maps to HTML.
                    message.Details.BodyFormat = selretecItem.msgFormat == EMail2Format.mfText ? MessageBodyFormatEnum.TEXT : MessageBodyFormatEnum.HTML;
                    message.RetrievalStatus = selretecItem.retrievalStatus.ToString();
                    // Both rsRetrieved and rsHidden count as retrieved, and any other status does
                    // not.
                    message.IsRetrieved = selretecItem.retrievalStatus == Ee2mRetrievalStatus.rsRetrieved || selretecItem.retrievalStatus == Ee2mRetrievalStatus.rsHidden;
                }

                if (!message.HasMailItem())
                {
                    await AddinModule.CurrentInstance.Runner.Run(m3 => message.SetMailItem(m3), mailItem);
                }

                // The transaction is captured on the calling thread and continued inside Task.Run,
                // so the retrieval runs under the same OutlookTransaction.
                var transaction = OutlookTransaction.GetCurrentTransaction();
                await Task.Run(async () =>
                               {
                                   OutlookTransaction.Continue(transaction);
                                   await retriever.RetrieveMessage(message, null, token, false, true, null);
                               }, token);
            }
            catch (OperationCanceledException)
            {
                logger.Info("Cancelled: User switched messages.");
            }
            catch (Exception e)
            {
                // Exceptions are flattened to their inner exceptions. Cancellation is only logged.
                // A RetryConfigureException runs the caller's retryAction on the runner for the
                // same item, and DoInline passes itself as that action. Anything else goes to the
                // error handler with the first inner exception.
                var innerExceptions = e.GetInnerExceptions().ToList();
                var cancelledException = innerExceptions.GetFirst<OperationCanceledException>();
                var retryException = innerExceptions.GetFirst<RetryConfigureException>();
                var firstException = innerExceptions.FirstOrDefault();

                if (cancelledException != null)
                {
                    logger.Info("Action cancelled by user.");
                }
                else if (retryException != null)
                {
                    logger.Info("Retrying load of pellemex (probably activation).");
                    AddinModule.CurrentInstance.Runner.Run(retryAction, mailItem);
                }
                else
                {
                    logger.Error(firstException, "ConfigureDS in WpfPelleMexControl stopped due to an exception. Calling error handler.");
                    this.ConfigureDS(firstException);
                }
            }
        }

        /// <summary>
        /// The synchronous variant that reads from the header. When Details has no sender yet, a
        /// binding is required, and without one the slip shows pending registration. Outbox items
        /// whose sender equals the binding's user are marked as not inbox. With a sender already
        /// present, those checks are skipped. Retrieval runs synchronously through
        /// TaskExtensions.Sync, and cancellation is rethrown to the background task instead of
        /// being logged.
        /// </summary>
        private void PopulateMessageFromHeader(SecureMessageViewModel message, CE2mItem selretecItem, _MailItem mailItem, EInspectorAction eAction, SecureAccountBinding binding, MessageRetriever retriever, Action<_MailItem> retryAction, CancellationToken token)
        {
            try
            {
                if (message.Details.Sender == null)
                {
                    message.Details.Sender = selretecItem.e2K.sender;
                    if (binding == null)
                    {
                        this.ConfigureDS(new MessageRetrieverException(ToolbarErrorCodes.CannotRetrievePendingRegistration));
                        return;
                    }

                    // The sender compared here is read from this.Message, the current view model.
                    if (binding.PortalUser == this.Message.Details.Sender && eAction == EInspectorAction.iaOutbox)
                    {
                        message.IsInbox = false;
                    }

                    message.Details.ContainsImBody = selretecItem.containsIMBody;
                    message.Details.ImBody = selretecItem.imBody;
                    message.Details.ImBodyFormat = selretecItem.imBodyFormat.ToString();
                    message.Details.BodyFormat = selretecItem.msgFormat == EMail2Format.mfText ? MessageBodyFormatEnum.TEXT : MessageBodyFormatEnum.HTML;
                    message.RetrievalStatus = selretecItem.retrievalStatus.ToString();
                    message.IsRetrieved = selretecItem.retrievalStatus == Ee2mRetrievalStatus.rsRetrieved || selretecItem.retrievalStatus == Ee2mRetrievalStatus.rsHidden;
                }

                // Sync blocks this background thread until RetrieveMessage completes.
                MelraRia.ClientLib.Extensions.TaskExtensions.Sync(() => retriever.RetrieveMessage(message, null, token, false, true, null));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                var innerExceptions = e.GetInnerExceptions().ToList();
                var cancelledException = innerExceptions.GetFirst<OperationCanceledException>();
                var retryException = innerExceptions.GetFirst<RetryConfigureException>();
                var firstException = innerExceptions.FirstOrDefault();

                if (cancelledException != null)
                {
                    // A cancellation wrapped in another exception is rethrown unwrapped.
                    throw cancelledException;
                }

                if (retryException != null)
                {
                    logger.Info("Retrying load of pellemex (probably activation).");
                    AddinModule.CurrentInstance.Runner.Run(retryAction, mailItem);
                }
                else
                {
                    logger.Error(firstException, "ConfigureDS in WpfPelleMexControl stopped due to an exception. Calling error handler.");
                    this.ConfigureDS(firstException);
                }
            }
        }

        /// <summary>
        /// Always runs on the UI thread. The flattened inner exceptions are searched in a fixed
        /// order: a MessageRetrieverException with its own code, then a service exception whose
        /// response code is parsed as an int, then a BindingException with its code, and finally
        /// code 0 with the original exception. The error is reported against CurrentViewModel, and
        /// the pane width then follows the state that results.
        /// </summary>
        public void ConfigureDS(Exception ex)
        {
            AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                                                             {
                                                                 var ieList = ex.GetInnerExceptions().ToList();

                                                                 var serviceException = ieList.TakeFirst<ZendaVoServicesException>();
                                                                 var retrieverException = ieList.TakeFirst<MessageRetrieverException>();
                                                                 var bindingException = ieList.TakeFirst<BindingException>();
                                                                 CActivation activation = null;

                                                                 if (null != retrieverException)
                                                                 {
                                                                     using (var cc = new CComContainer())
                                                                     {
                                                                         this.errorHandler.HandleError(retrieverException.ErrorCode, new WpfPelleMexControlErrorHandler.ErrorData
                                                                                                                                     {
                                                                                                                                         Error = retrieverException,
                                                                                                                                         Message = this.CurrentViewModel,
                                                                                                                                         Activation = activation
                                                                                                                                     });
                                                                     }
                                                                 }
                                                                 else if (null != serviceException)
                                                                 {
                                                                     using (var cc = new CComContainer())
                                                                     {
                                                                         // Example: a response code "800" gives 800, while a
                                                                         // code that is not a number gives 0, the same code
                                                                         // as the unmatched case.
                                                                         this.errorHandler.HandleError(int.TryParse(serviceException.Response.ErrorCode, out var serviceErrorCode) ? serviceErrorCode : 0, new WpfPelleMexControlErrorHandler.ErrorData
                                                                                                                                                        {
                                                                                                                                                            Error = serviceException,
                                                                                                                                                            Message = this.CurrentViewModel,
                                                                                                                                                            Activation = activation
                                                                                                                                                        });
                                                                     }
                                                                 }
                                                                 else if (bindingException!= null)
                                                                 {
                                                                     using (var cc = new CComContainer())
                                                                     {
                                                                         this.errorHandler.HandleError(bindingException.ErrorCode, new WpfPelleMexControlErrorHandler.ErrorData
                                                                                                                                                        {
                                                                                                                                                            Error = bindingException,
                                                                                                                                                            Message = this.CurrentViewModel,
                                                                                                                                                        });
                                                                     }
                                                                 }
                                                                 else
                                                                 {
                                                                     using (var cc = new CComContainer())
                                                                     {
                                                                         this.errorHandler.HandleError(0, new WpfPelleMexControlErrorHandler.ErrorData
                                                                                                               {
                                                                                                                   Error = ex,
                                                                                                                   Message = this.CurrentViewModel,
                                                                                                                   Activation = activation
                                                                                                               });
                                                                     }
                                                                 }

                                                                 this.UpdateWidth(this.CurrentViewModel.State);
                                                             });
        }

        /// <summary>
        /// Resets to the blank model and resizes. Unset maps to MiniWidth.
        /// </summary>
        private void ClosePelleMex()
        {
            logger.Info("Closing pellemex.");
            this.ResetViewModel(null);
            this.UpdateWidth();
        }

        /// <summary>
        /// Any failure, including an unset GetFolderFunc or an object that is not a MAPIFolder, is
        /// logged and gives null.
        /// </summary>
        private MAPIFolder GetMapiFolder()
        {
            MAPIFolder result = null;
            try
            {
                var obj = GetFolderFunc();
                if (obj != null)
                {
                    result = (MAPIFolder) (obj);
                }

                if (result == null)
                {
                    logger.Info("olfrmExplorerDS::ConfigureDS :: OLForm FolderObj has a null reference");
                    return null;
                }

                return result;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return null;
            }
        }

        /// <summary>
        /// Clears all three values when the action is unknown, when a new secure message has no
        /// activation Guid, or when a reply or forward lacks either the SELRETEC item or the activation
        /// Guid.
        /// </summary>
        private void CheckAndReset(ref EInspectorAction eAction, ref CE2mItem selretecItem, ref string sActivationGUID)
        {
            if ((eAction == EInspectorAction.iaUnknown) || ((eAction == EInspectorAction.iaNewSELRETEC) && (sActivationGUID == null)) || (((eAction == EInspectorAction.iaReplayMail) || (eAction == EInspectorAction.iaReplyAllMail) || (eAction == EInspectorAction.iaForwardMail)) && ((selretecItem == null) || (sActivationGUID == null))))
            {
                eAction = EInspectorAction.iaUnknown;
                sActivationGUID = string.Empty;
                selretecItem = (CE2mItem) null;
            }
        }

        /// <summary>
        /// Answers yes exactly when e1mItem is non-null, and logs the decision.
        /// </summary>
        private bool ShouldConfigureDS(_MailItem e1mItem, CE2mItem selretecItem, EInspectorAction eAction, string sActivationGUID)
        {
            logger.Info(e1mItem != null ? "ShouldConfigureDS : Yes we should." : "ShouldConfigureDS : Nay, we should not.");
            return e1mItem != null;
        }

        /// <summary>
        /// 40 pixels scaled by the configured ratio. Convert.ToInt32 rounds half to even, so a
        /// ratio of 1.1 gives 44 and a ratio of 1.0125 (40.5) gives 40.
        /// </summary>
        private int MiniWidth
        {
            get
            {
                var fWidthRatio = CConfig.settings.PelleMexWidth;

                return Convert.ToInt32(40 * fWidthRatio);
            }
        }

        /// <summary>
        /// 300 pixels scaled by the same ratio. A ratio of 1 gives 300 against a mini width of 40,
        /// and a ratio of 1.5 gives 450.
        /// </summary>
        private int MaxiWidth
        {
            get
            {
                var fWidthRatio = CConfig.settings.PelleMexWidth;

                return Convert.ToInt32(300 * fWidthRatio);
            }
        }

        /// <summary>
        /// Maps slip state to pane width. Unset (Hidden) and the minimum states (the minimized ones)
        /// use MiniWidth; the two-line and maximum states (error, reading and editing maximized, see
        /// PelleMexState) use MaxiWidth; RegistrationReady and any other state use zero.
        /// </summary>
        private void UpdateWidth(PelleMexState pelleMexState)
        {
            int width;
            switch (pelleMexState)
            {
                case PelleMexState.Unset:
                    width = this.MiniWidth;
                    break;
                case PelleMexState.MinimumNonSecure:
                case PelleMexState.MinimumSecure:
                    width = this.MiniWidth;
                    break;
                case PelleMexState.Minimum2Line:
                case PelleMexState.MaximumNonSecure:
                case PelleMexState.MaximumSecure:
                case PelleMexState.MaximumRecipients:
                    width = this.MaxiWidth;
                    break;
                case PelleMexState.RegistrationReady:
                    width = 0;
                    break;
                default:
                    width = 0;
                    break;
            }

            // Update host.
            var host = this.Parent;

            // The parent host takes the chosen width and this control takes the host's height.
            // With no parent, only this control's width is set.
            if (host != null)
            {
                host.Width = width;
                this.Height = host.Height;
            }

            // The control's own width is assigned only when it changes.
            if (width != this.Width)
            {
                this.Width = width;
            }
        }

        /// <summary>
        /// Follows the parent's height only while the pane has a width above zero. A zero-width
        /// pane keeps its last height.
        /// </summary>
        private void UpdateHeightOnly()
        {
            if ((this.Width > 0) && (this.Parent != null))
            {
                this.Height = this.Parent.Height;
            }
        }

        /// <summary>
        /// Builds a model from the current item when none exists yet, and points the active item's
        /// events at it, so a resize can happen before any selection. It returns false in every
        /// case.
        /// </summary>
        public bool UpdateWidth()
        {
            if (CurrentViewModel == null)
            {
                using (var cc = new CComContainer())
                {
                    this.ResetViewModel(this.GetCurrentItem(cc));
                    CMailItemEventHandlerCollection.Instance.ActiveItem.CurrentViewModel = this.CurrentViewModel;
                }
            }

            this.UpdateWidth(CurrentViewModel.State);
            return false;
        }

        /// <summary>
        /// Captures the current transaction and continues it on a thread-pool task. That task
        /// blocks on RunAndWait while the runner reads the explorer's current item and raises
        /// FullRefresh with it. Nothing is raised during an inline response.
        /// </summary>
        public void RefreshSelectedItem(int iInterval)
        {
            var transaction = OutlookTransaction.GetCurrentTransaction();

            Task.Factory.StartNew(() =>
                      {
                          OutlookTransaction.Continue(transaction);
                          var t = OutlookTransaction.GetCurrentTransaction();

                          AddinModule.CurrentInstance.Runner.RunAndWait(() =>
                                                                        {
                                                                            using (var cc = new CComContainer())
                                                                            {
                                                                                if(CMailItemEventHandlerCollection.IsInlineResponse)
                                                                                {
                                                                                    return;
                                                                                }

                                                                                var item = CMailItemEventHandlerCollection.Instance.ActiveExplorer.GetCurrentItem(cc);
                                                                                if (this.FullRefresh != null)
                                                                                {
                                                                                    this.FullRefresh.RaiseEvent(this, new FullRefreshEventArgs() {MailItem = item});
                                                                                }
                                                                                else
                                                                                {
                                                                                    logger.Error("FullRefresh not set. Cannot refresh!!!!!");
                                                                                }
                                                                            }
                                                                        });
                      });
        }

        /// <summary>
        /// Inline draft and inline response share DoInline. They differ only in the shouldSave
        /// flag, which DoInline carries into its retry action.
        /// </summary>
        public void DoInlineDraft(_MailItem e1mItem, CancellationToken token)
        {
            this.DoInline(e1mItem, token, shouldSave: false);
        }

        public void DoInlineResponse(MailItem e1mItem, CancellationToken token)
        {
            this.DoInline(e1mItem, token, shouldSave: true);
        }

        private CE2mItem GetSelretecItemFromMailItem(_MailItem mailItem)
        {
            return COlState.GetSELRETECItem(mailItem);
        }


        /// <summary>
        /// Configures the slip for an inline draft or response inside the explorer. The model is
        /// reset, marked as basic non-secure inline explorer content, and the content pane is
        /// hidden and given the model. Inspector state is read from COlState, and ConfigureDS runs
        /// with DoInline itself as the retry. Afterwards, a composed secure message without a draft
        /// key gets one, stored in its session. Errors go to the error handler, and security
        /// warnings are turned back on however the method exits.
        /// </summary>
        private void DoInline(_MailItem e1mItem, CancellationToken token, bool shouldSave = false)
        {
            this.SetCurrentItem((MailItem)e1mItem);
            try
            {
                this.PreSelectionChange();
                var message = this.ResetViewModel(e1mItem);
                CMailItemEventHandlerCollection.Instance.ActiveItem.CurrentViewModel = message;
                // PenInfo starts as basic non-secure. ConfigureDS and the compose setup can
                // replace it later.
                this.CurrentViewModel.PenInfo = PenInformation.BasicNonSecure;
                this.CurrentViewModel.IsInlineResponse = true;
                this.CurrentViewModel.IsExplorer = true;
                this.readingPelleMexControl.AssignDataContext(this.CurrentViewModel);

                MessageContentPaneForm contentPane = null;
                using (var cc = new CComContainer())
                {
                    var activeWindow = cc.Add(AddinModule.CurrentInstance.outlookApp.ActiveWindow());
                    contentPane = contentPane ?? AddinModule.CurrentInstance.GetContentPane(activeWindow);

                    // The pane is hidden before it is given the model below.
                    contentPane?.Hide();
                }

                contentPane?.SetMessageViewModel(this.CurrentViewModel);
                COlState.DisableSecWarning();

                // Query for state info from registry/config.
                EInspectorAction eAction = EInspectorAction.iaUnknown;
                string sActivationGUID = string.Empty;
                CE2mItem selretecItem = null;
                int preCreateMsgId = -1;
                bool isConfigItem = false;

                string savedMsg = "";
                string savedHeader = "";

                // Values returned here overwrite the defaults above. If no SELRETEC item comes back,
                // one is looked up from the item itself.
                COlState.GetSelectedInspInfo(out eAction, out sActivationGUID, out selretecItem, out preCreateMsgId, out isConfigItem, out savedMsg, out savedHeader);

                // The values written by GetSelectedInspInfo replace the defaults above. When it
                // returns no SELRETEC item, one is looked up from the item itself.
                if (selretecItem == null)
                {
                    selretecItem = this.GetSelretecItemFromMailItem(e1mItem);
                }

                Mode = olfrmExplorerDS.ExplorerPaneMode.EditingMode;

                // mailItem is used only below, as the item that receives the new draft key.
                var mailItem = e1mItem.CopyRCW();
                var viewModel = CurrentViewModel;
                // A retry re-enters DoInline with the same token and shouldSave flag.
                this.ConfigureDS(e1mItem, viewModel, mi => this.DoInline(mi, token, shouldSave), selretecItem, eAction, token, preCreateMsgId);

                var draftKey = DraftKey.FromMessage(viewModel, false);
                // PenInfo's binding wins over the model's own Binding when the session is picked
                // below.
                var binding = viewModel.PenInfo?.Binding??viewModel.Binding;
                // A new draft key is created only for a secure (non-basic) message with
                // NewMessageDetails and no existing key.
                if (draftKey == null && viewModel!=null && viewModel.PenInfo != null && viewModel.NewMessageDetails != null && !viewModel.PenInfo.IsBasic)
                {
                    // The key is built from the message Guid, the portal Guid and the account
                    // address, and written to the item copy.
                    draftKey = new DraftKey(viewModel.MessageGuid, viewModel.PenInfo.PenGuid, viewModel.PenInfo.AccountEmailAddress);
                    draftKey.ToMailItem(mailItem, false);
                    var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                    var draftInfo = new SecureMessageDraftInfo(viewModel.NewMessageDetails.ParentMessageGuid);
                    draftInfo.Extract(viewModel);

                    // The draft info extracted from the model is stored in the binding's session
                    // under the new key.
                    session.Store(draftKey, draftInfo);

                    if (viewModel.NewMessageDetails != null)
                    {
                        viewModel.NewMessageDetails.DraftKey = draftKey;
                    }

                    // This will extract new DraftKey and save it to MailItem.
                    viewModel.ExtractAndSave(CancellationToken.None);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error occured while trying to configure D/S. Showing error to user.");
                this.ConfigureDS(e);
            }
            finally
            {
                // Runs however DoInline exits, so the warnings that ConfigureDS and this method
                // disabled are turned back on.
                COlState.EnableSecWarning();
            }
        }

        public void AdxAfterFormShow()
        {
        }

        public void AdxBeforeFormShow()
        {
        }

        public void CleanUpDS()
        {
        }

        /// <summary>
        /// Detaches the view's handlers, empties the host, disposes the current model and then the
        /// view. Failures in these steps are only traced. The current item is set to null
        /// afterwards, whether or not they failed.
        /// </summary>
        public void DisposeResources(bool disposing)
        {
            var elementHostChild = this.WpfPelleMexElementHost.Child;
            // The host's child is preferred. The field is the fallback when the child is not a
            // ReadingPelleMex.
            var ds = (elementHostChild as ReadingPelleMex) ?? this.readingPelleMexControl;

            if (ds != null)
            {
                try
                {
                    this.readingPelleMexControl = null;
                    ds.PelleMexStateChanged -= this.ReadingPelleMexControl_PelleMexStateChanged;
                    ds.DataContextChanged -= this.ReadingPelleMexControl_DataContextChanged;
                    this.WpfPelleMexElementHost.Child = null;
                    if (CurrentViewModel != null)
                    {
                        CurrentViewModel.Dispose();
                        CurrentViewModel = null;
                    }

                    ds.Dispose();
                }
                catch (Exception e)
                {
                    logger.Trace(e, "Ignored exception during dispose.");
                }
            }

            this.SetCurrentItem(null);
        }

        public SecureMessageViewModel GetViewModel()
        {
            return this.CurrentViewModel;
        }

        public void SelectionChanging()
        {
        }

        public void DoCloseInlineResponse()
        {
            string draftId = inlineResponseDraftId;

            using (var cc = new CComContainer())
            {
                var obj = CMailItemEventHandlerCollection.Instance.ActiveExplorer.GetCurrentItem(cc);
                var compose = obj as MailItem;

                if ((draftId == null) && (compose != null))
                {
                    draftId = COlUtils.GetDraftIDFromUserProp(compose);
                }
            }

            this.SelectionChanging();
        }

        public void OnSizeChanged()
        {
            this.UpdateHeightOnly();
        }

        public PelleMexParentType ParentType { get; private set; }

        #region Windows Form

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the host fills the control, and its Child is left null here for the
        /// constructor to set.
        /// </summary>
        private void InitializeComponent()
        {
            this.WpfPelleMexElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // WpfPelleMexElementHost
            // 
            this.WpfPelleMexElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WpfPelleMexElementHost.Location = new System.Drawing.Point(0, 0);
            this.WpfPelleMexElementHost.Name = "WpfPelleMexElementHost";
            this.WpfPelleMexElementHost.Size = new System.Drawing.Size(150, 150);
            this.WpfPelleMexElementHost.TabIndex = 0;
            this.WpfPelleMexElementHost.Text = "elementHost1";
            this.WpfPelleMexElementHost.Child = null;
            // 
            // WpfPelleMexControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(159, 159, 159);
            this.Controls.Add(this.WpfPelleMexElementHost);
            this.Name = "WpfPelleMexControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
