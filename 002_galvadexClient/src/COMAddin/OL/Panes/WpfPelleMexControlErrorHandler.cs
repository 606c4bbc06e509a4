/*
 * Turns message-retrieval failures into what the secure-message pane shows. A numeric error code
 * and an ErrorData bundle go through HandleError into a table of per-code handlers, while a
 * separate lambda given to the table's constructor branches on the exception's type. Most handlers
 * set Subject and ErrorMessage on the SecureMessageViewModel and call SetError; others change FYEO
 * and module states, block the account binding, open a dialog in the message's content pane, or
 * start registration. Outlook mail items are reached only inside CComContainer scopes, and UI work
 * is handed to AddinModule's Runner. Any exception a handler throws is logged together with the
 * original error and then rethrown.
 */
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ZendaVo.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;

using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Bindings;
using galvadex.Client.COMAddin.OL.Implementation.PelleMex;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Utilities;

using Login = torvelia.Client.ToolbarUi.Resources.MelraRiaResourceKey.Login;

namespace galvadex.Client.COMAddin.OL.Panes
{
    class WpfPelleMexControlErrorHandler
    {
        /// <summary>
        /// Carries one failure into a handler: the view model to update, the exception that caused
        /// it, and the activation in use. Activation may be null, and the handlers that read it
        /// check for that first.
        /// </summary>
        public class ErrorData {
            public SecureMessageViewModel Message;
            public Exception Error;
            public CActivation Activation;
        }

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        private static MessageRetriever retriever = new MessageRetriever();

        /// <summary>
        /// Shows the suspended-portal dialog and marks the account binding blocked, all inside one
        /// Runner.Run delegate whose result is not awaited here. The dialog appears only when a
        /// content pane is found for the message, but the binding is blocked either way.
        /// </summary>
        private static void HandlePortalSuspension(ErrorData e) {
            logger.Error("Portal is suspended/expired/cancelled. Showing error to user.");

            AddinModule.CurrentInstance.Runner.Run(() => {
                var contentPane = MessageContentPaneForm.FindContentPane(e.Message);
                if (contentPane != null) {
                    // ErrorCode 31 matches the code this method is registered under in the handler
                    // table.
                    e.Message.State = PelleMexState.ERROR;
                    e.Message.ErrorCode = 31;

                    contentPane.ShowDialog((vm, closeAction) => {
                        vm.Title = MelraRiaResources.Instance[Login.SUSPENDED_MODE.TITLE];
                        vm.Message = MelraRiaResources.Instance["*" + Login.SUSPENDED_MODE.MESSAGE];
                        // The dialog shows only its title and message, because all three button
                        // rows are collapsed.
                        vm.AcceptVisibility = Visibility.Collapsed;
                        vm.SecondaryVisibility = Visibility.Collapsed;
                        vm.TertiaryVisibility = Visibility.Collapsed;
                    }, e.Message.Token);
                }

                logger.Info(String.Format("Blocking account: {0}", e.Error.Message));
                // The binding from the message's PenInfo wins; the message's own Binding is used
                // only when PenInfo or its Binding is null, and if both are null nothing is
                // blocked.
                IAccountBinding binding = e.Message?.PenInfo?.Binding ?? e.Message?.Binding;
                if (binding != null) {
                    binding.IsBlocked = true;
                    binding.CommitChanges();
                }
            });
        }

        /// <summary>
        /// Resends the Outlook item after the user accepts the already-sent dialog. The
        /// HandleProcessCorruptedStateExceptions attribute lets the empty catch below also receive
        /// corrupted-state exceptions on .NET Framework, so even those from the COM Send call are
        /// swallowed.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private static void ContinueSendingOutboxEmail(SecureMessageViewModel msg)
        {
            // The flag is raised before the mail item is fetched, and nothing here clears it, so
            // it stays set even when the item is null or Send throws.
            COlUIHandler.IgnoreNextSend = true;
            using (var ctx = new CComContainer())
            {
                var mail = msg.GetMailItem(ctx);
                try
                {
                    if (mail != null) mail.Send();
                }
                catch
                {
                    // Ignored
                }
            }
        }

        /// <summary>
        /// Shows the prompt-for-activation text with a log-in button in place of retry, and
        /// switches colour mode off.
        /// </summary>
        private static void UserCancelledLogin(ErrorData e) {
            var message = e.Message;
            message.Subject = MelraRiaResources.Instance["Registration.PromptForActivation.Title"];
            message.ErrorMessage = MelraRiaResources.Instance["*Registration.PromptForActivation.Body"];
            e.Message.ShowRetryButton = false;
            e.Message.ShowLogInButton = true;
            e.Message.IsColourMode = false;
            e.Message.SetError();
        }

        /// <summary>
        /// Portal-settings error: both buttons are hidden and colour mode is turned on with an RGB
        /// 255,134,0 background, the same one Register uses.
        /// </summary>
        private static void SomethingWentWrongWithPortal(ErrorData e) {
            var message = e.Message;
            message.Subject = MelraRiaResources.Instance[Login.PORTAL_SETTINGS_ERROR.TITLE];
            message.ErrorMessage = MelraRiaResources.Instance[Login.PORTAL_SETTINGS_ERROR.MESSAGE];
            e.Message.ShowRetryButton = false;
            e.Message.ShowLogInButton = false;
            e.Message.IsColourMode = true;
            e.Message.BackgroundColor = new SolidColorBrush(Color.FromRgb(255, 134, 0));
            e.Message.SetError();
        }

        /// <summary>
        /// Shows the registration notice first. Then, if the active Outlook window has a content
        /// pane and a binding can be found, it fills in the binding's missing BaseUrl and IsSso
        /// settings and pushes a login page for registering. When no pane or binding is found, the
        /// method ends after the notice.
        /// </summary>
        private static async Task Register(ErrorData e) {
            // Null when the error is not a BindingException; the binding then comes from the
            // message instead.
            var bindingException = e.Error as BindingException;

            var message = e.Message;
            message.Subject = MelraRiaResources.Instance["Registration.Register"];
            message.ErrorMessage = MelraRiaResources.Instance["Registration.RegistrationInfoMessage"];
            e.Message.ShowRetryButton = false;
            e.Message.ShowLogInButton = false;
            e.Message.IsColourMode = true;
            e.Message.BackgroundColor = new SolidColorBrush(Color.FromRgb(255, 134, 0)); // orange
            e.Message.SetError();

            MessageContentPaneForm contentPane = null;
            // The pane reference is kept after the using block ends; only the window object added
            // to ctx is scoped to it.
            using (var ctx = new CComContainer()) {
                var mailWindow = ctx.Add(AddinModule.CurrentInstance.outlookApp.ActiveWindow(), "Register");
                contentPane = AddinModule.CurrentInstance.GetContentPane(mailWindow);
            }

            if (contentPane != null) {
                var binding = bindingException?.Binding ?? e.Message?.Binding;
                if (binding == null) {
                    return;
                }

                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                var portalGuid = session.PortalGuid;
                // Item2 of the returned tuple holds the service response, whose Urls supply the
                // messaging API address used just below.
                var controller = await DirectoryClient.Instance.GetPortalInformation(portalGuid, CancellationToken.None, true);
                var svcResponse = controller.Item2;
                // BaseUrl is written only when it is missing, so an existing address is never
                // replaced. The save goes through Runner.Run and is awaited before the method
                // continues.
                if (binding.BaseUrl == null) {
                    binding.BaseUrl = svcResponse.Urls[ServiceUrlType.MessagingApi];
                    await AddinModule.CurrentInstance.Runner.Run(() => SecureAccountBinding.Save());
                }

                // Persist the IsSso settings
                if (binding.IsSso == null) {
                    // There are three outcomes. A null lookup leaves IsSso null, so the next call
                    // to Register tries again. Non-empty results copy SsoEnabled and SsoProxyUrl
                    // from the first entry. An empty result list records false. Only the last two
                    // outcomes save.
                    var ssoUser = await DirectoryClient.Instance.GetSsoUser(binding.PortalGuid, binding.PortalUser, CancellationToken.None, false);
                    if (ssoUser == null) {
                        binding.IsSso = null;
                    }
                    else if (ssoUser.Results.Any()) {
                        binding.IsSso = ssoUser.Results[0].SsoEnabled;
                        binding.SsoIdProxyUrl = ssoUser.Results[0].SsoProxyUrl;
                        SecureAccountBinding.Save();
                    }
                    else {
                        binding.IsSso = false;
                        SecureAccountBinding.Save();
                    }
                }

                logger.Info("Starting standard secure registration.");
                // The registration settings come back as an action, which is applied to the login
                // page's view model after its RegisterCommand is set. Both casts to
                // SecureAccountBinding throw InvalidCastException if the binding is some other
                // IAccountBinding type.
                Action<RegistrationViewModel> regVmAction = await PortalInformationRetriever.RetrieveRegistrationViewModel((SecureAccountBinding)binding, true);
                await AddinModule.CurrentInstance.Runner.Run(() => {
                    var loginPage = new SecureLoginPage();
                    loginPage.CreateViewModel();
                    var vm = loginPage.GetVm();
                    // The callback handed to the command re-fetches all messages for the portal
                    // user, passing the portal GUID in "D" form (hyphenated, no braces). It then
                    // pushes a page saying registration is pending, formatted with the view
                    // model's portal name and email address.
                    vm.RegisterCommand = new LogInBindingCommand((SecureAccountBinding)binding, vm, e.Message, () => {
                        AddinModule.CurrentInstance.Runner.Run(() => {
                            MessageRetriever.RetrieveAll(binding.PortalUser, binding.PortalGuid.ToString("D"));
                            SimpleHtmlPageViewModel viewModel = new SimpleHtmlPageViewModel();
                            viewModel.Html = String.Format(MelraRiaResources.Instance["Registration.RegistrationPending"], vm.PortalName, vm.EmailAddress);
                            var messagePage = new SimpleHtmlMessagePage() { DataContext = viewModel };
                            contentPane.Push(messagePage);
                        });
                    });

                    // regVmAction runs before the push, so the page is already filled when the
                    // pane shows it.
                    regVmAction(vm);
                    contentPane.Push(loginPage);
                });
            }
        }

        /// <summary>
        /// Each flag sets its module to BUSY_INFINITE when true and HIDDEN when false. With the
        /// defaults, SetStates(msg) makes header and overview busy and hides policies, files,
        /// e-signatures and tracking; SetStates(msg, securePolicies: true) also makes policies
        /// busy.
        /// </summary>
        private static void SetStates(SecureMessageViewModel message, bool header = true, bool overview = true,
            bool securePolicies = false, bool files = false, bool esigs = false, bool tracking = false) {
            var base1 = SecureMessageModuleState.BUSY_INFINITE;
            var base2 = SecureMessageModuleState.HIDDEN;

            message.HeaderState = header ? base1 : base2;
            message.OverviewState = overview ? base1 : base2;
            message.SecurePoliciesState = securePolicies ? base1 : base2;
            message.SecureFilesState = files ? base1 : base2;
            message.EsigDocumentsState = esigs ? base1 : base2;
            message.TrackingState = tracking ? base1 : base2;
        }

        /// <summary>
        /// Handles code 38. It forbids storing in Outlook and advances the FYEO status. When the
        /// error carries a service response, it copies message options and tracking data from it.
        /// It then applies FYEO hiding to the mail item and sets the module states with details
        /// expanded.
        /// </summary>
        private static void SendToEso(ErrorData e) {
            // The response is read from the exception's Data. Any other exception type, or Data of
            // another type, gives null and skips the copying below.
            var response = (e.Error as ZendaVoServicesException)?.Data as GetMessageResponse;
            e.Message.OverviewState = SecureMessageModuleState.BUSY_INFINITE;
            e.Message.IsStoreInOlAllowed = false;
            // The status only moves forward: None becomes OpenInOL, and every other value,
            // OpenInOL included, becomes WasOpenInOL. For example, a second pass over the same
            // message turns OpenInOL into WasOpenInOL.
            if (e.Message.Options.FYEOStatus == FyeoStatus.None) {
                e.Message.Options.FYEOStatus = FyeoStatus.OpenInOL;
            } else {
                e.Message.Options.FYEOStatus = FyeoStatus.WasOpenInOL;
            }

            if (response != null) {
                var summary = (MessageSummary)response;
                // Comparing with true treats a missing options object or FYEOType as not unique,
                // so such messages are marked confidential. Any type starting with "Unique" marks
                // the message FYEO instead.
                var isUniqueFyeo = summary.MessageOptions?.FYEOType?.StartsWith("Unique") == true;
                if (isUniqueFyeo) {
                    e.Message.Options.IsFYEO = true;
                } else {
                    e.Message.Options.IsConfidential = true;
                }

                // Options and tracking fields are copied only when the summary has options; the
                // FYEO-or-confidential choice above has already run either way.
                if (summary.MessageOptions != null) {
                    MessageStatusEnum status;
                    EnumConverter.EnumTryParse(summary.Status, out status);
                    e.Message.Options.AllowForward = summary.MessageOptions.AllowForward;
                    e.Message.Options.AllowReply = summary.MessageOptions.AllowReply;
                    e.Message.Options.ShareTracking = summary.MessageOptions.ShareTracking;
                    e.Message.Options.AllowTracking = summary.MessageOptions.AllowTracking;
                    e.Message.TrackingInfo.StatusEnum = status;
                    e.Message.TrackingInfo.DateCreated = summary.Date;
                    e.Message.TrackingInfo.Method = "Secure Message";
                    e.Message.TrackingInfo.MessageId = summary.Guid.ToString();
                }
            }

            using (var ctx = new CComContainer()) {
                var mail = e.Message.GetMailItem(ctx);
                // Hiding runs before the save check. The mail is saved only if IsStoreInOlAllowed
                // is true after this call, and this method set it to false above.
                MessageHiding.HideMessageIfFyeoPasswordNeeded(mail, e.Message, 38);
                if (e.Message.IsStoreInOlAllowed) {
                    mail.Save();
                }
            }

            // Header and overview become busy, and the other four modules are hidden.
            SetStates(e.Message,
                header: true,
                overview: true);

            e.Message.IsESOExpanded = false;
            e.Message.IsDetailsExpanded = true;

            var trackingRetriever = new MessageRetriever();
            Guid activationGuid;
            // Tracking is updated only when the activation GUID string parses; the parsed value
            // itself is not used further.
            if (e.Message != null && e.Message.PenInfo != null && e.Message.PenInfo.ActivationGuid != null
                && Guid.TryParse(e.Message.PenInfo.ActivationGuid, out activationGuid)) {
                trackingRetriever.UpdateTracking(e.Message, false);
            }
        }

        /// <summary>
        /// The constructor's lambda chooses by exception type rather than by code. Timeouts are
        /// only logged, suspension goes to HandlePortalSuspension, client exceptions show the
        /// connection-check text, and anything else shows the general error. Each entry in the
        /// initializer below maps a numeric code to its handler.
        /// </summary>
        private ErrorHandlerCollection<int, ErrorData> handlers = new ErrorHandlerCollection<int, ErrorData>((ErrorData e) => {
            if (e.Error is TimeoutException) {
                logger.Info("Timed out...");
            } else if (e.Error is PortalSuspendedException) {
                HandlePortalSuspension(e);
            } else if (e.Error is ZendaVoClientException) {
                e.Message.Subject = MelraRiaResources.Instance.GetString(MelraRiaResourceKey.InternetConnectionCheck.title);
                string errorMessage = null;
                // The connection text names the pen when the activation has one; without a pen,
                // the discovery variant is shown instead.
                if (e.Activation?.pen != null) {
                    errorMessage = MelraRiaResources.Instance["*" + MelraRiaResourceKey.InternetConnectionCheck.message];
                    // The {penName} placeholder is filled by Replace, not String.Format, so any
                    // other braces in the resource text are left as they are.
                    errorMessage = errorMessage.Replace("{penName}", e.Activation.pen.penName);
                }
                else {
                    errorMessage = MelraRiaResources.Instance["*" + MelraRiaResourceKey.InternetConnectionCheck.discovery];
                }

                e.Message.ErrorMessage = errorMessage;
                e.Message.SetError();
                logger.Warn(e.Error, "Connection error.");
            } else {
                e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.GeneralErrorTitle"];
                e.Message.ErrorMessage = MelraRiaResources.Instance["*PelleMex.Errors.GeneralErrorBody"];
                e.Message.SetError();
                logger.Warn(e.Error, "Unexpected error. Displaying 'General Error' in pellemex.");
            }
        }) {
            { 31, HandlePortalSuspension },
            { 907, e => {
                using (var ctx = new CComContainer()) {
                    var mail = e.Message.GetMailItem(ctx);

                    // With shared sent-items read rights disabled, the error names the mail's
                    // sender. Otherwise the load is retried, and the cast throws
                    // InvalidCastException if RefreshCommand is some other command type.
                    if (e.Message.DisableSharedSentItemsReadRights) {
                        var recipient = COlUtils.GetSenderSMTPEmailAddress(mail);
                        e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.UnableToRetrieveTitle"];
                        e.Message.ErrorMessage = String.Format(MelraRiaResources.Instance["*PelleMex.Errors.UnableToRetrieveBody"], recipient);
                        e.Message.SetError();
                    } else {
                        ((RefreshPelleMexCommand)e.Message.RefreshCommand).RetryLoad(e.Message);
                    }
                }
            } },
            { ToolbarErrorCodes.AlreadySent, async e => {
                // panel is assigned inside the Runner delegate and is read only after that call
                // has been awaited.
                MessageContentPaneForm panel = null;
                await AddinModule.CurrentInstance.Runner.Run(() => {
                    panel = MessageContentPaneForm.FindContentPane(e.Message);
                });

                if (panel != null) {
                    e.Message.State = PelleMexState.ERROR;
                    e.Message.ErrorCode = ToolbarErrorCodes.AlreadySent;
                    await panel.ShowDialog((vm, closeAction) => {
                        vm.Title = MelraRiaResources.Instance["Composing.AlreadySent.Title"];
                        vm.Message = MelraRiaResources.Instance["*Composing.AlreadySent.Body"];
                        vm.AcceptVisibility = Visibility.Visible;
                        vm.AcceptCaption = MelraRiaResources.Instance[MelraRiaResourceKey.View.SEND];
                        // Accepting resends the Outlook item through ContinueSendingOutboxEmail;
                        // the other two buttons are collapsed.
                        vm.AcceptCommand = new SimpleCommand(() => ContinueSendingOutboxEmail(e.Message));
                        vm.SecondaryVisibility = Visibility.Collapsed;
                        vm.TertiaryVisibility = Visibility.Collapsed;
                    }, e.Message.Token);
                }
            } },
            { 33, e => {
                // "unknown" stays when the mail or address lookup throws. In that case it hides
                // the notify-sender button below but is still formatted into both texts.
                string senderEmail = "unknown";

                try {
                    using (var ctx = new CComContainer()) {
                        var mail = e.Message.GetMailItem(ctx);
                        senderEmail = COlUtils.GetSenderSMTPEmailAddress(mail);
                    }
                }
                catch (Exception _) { /* ignored */ }

                e.Message.ShowNotifySenderButton = senderEmail != "unknown";
                e.Message.NotifySenderButtonText = String.Format(MelraRiaResources.Instance["PelleMex.NotifySenderButton"], senderEmail);
                e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.Err33NotificationReplyTitle"];
                e.Message.ErrorMessage = String.Format(MelraRiaResources.Instance["*PelleMex.Errors.Err33NotificationReplyBody"], senderEmail);
                e.Message.SetError();
            } },
            { 915, e => {
                // This handler assumes that code 915 always comes with a
                // ZendaVoServicesException that has a response. Any other exception type
                // fails the cast and the call is rethrown by HandleError.
                var exception = (ZendaVoServicesException)e.Error;
                e.Message.Subject = Properties.Toolbar.readTrkSummTooltipRecalled;
                e.Message.RecallReason = exception.Response.Message;
                // Without a recall reason from the service, the no-reason template is used;
                // RecallReason is assigned the reason either way, even when it is null.
                if (exception.Response.Message != null) {
                    e.Message.ErrorMessage = String.Format(Properties.Toolbar.templateMsgRecalled, exception.Response.Message);
                } else {
                    e.Message.ErrorMessage = Properties.Toolbar.templateMsgRecalledNoReason;
                }

                // The body is replaced and the message marked recalled and hidden only when an
                // activation is present; SetError runs in both cases.
                if (e.Activation != null) {
                    e.Message.RetrievalStatus = Ee2mRetrievalStatus.rsHidden.ToString();
                    e.Message.IsRecalled = true;
                    using (var ctx = new CComContainer()) {
                        var mail = e.Message.GetMailItem(ctx);
                        RecalledMessageHandler.ReplaceBody(mail, e.Message);
                    }
                }
                
                e.Message.SetError();
            } },
            { 5, e => {
                using (var ctx = new CComContainer()) {
                    var mail = e.Message.GetMailItem(ctx);
                    // The real recipient's SMTP address is formatted into the alias message.
                    var recipient = COlUtils.GetRealRecipientSMTPEmailAddress(mail);
                    e.Message.Subject = Properties.Toolbar.readHeaderTitleAlias;
                    e.Message.ErrorMessage = String.Format(Properties.Toolbar.readHeaderMsgAlias, recipient);
                    e.Message.SetError();
                }
            } },
            { 36, e => {
                // Unlike codes 37 and 38, this handler marks the message confidential, keeps both
                // the ESO and details sections collapsed, leaves IsStoreInOlAllowed unchanged, and
                // saves the mail when that flag allows.
                e.Message.OverviewState = SecureMessageModuleState.BUSY_INFINITE;
                if (e.Message.Options.FYEOStatus == FyeoStatus.None) {
                    e.Message.Options.FYEOStatus = FyeoStatus.OpenInOL;
                } else {
                    e.Message.Options.FYEOStatus = FyeoStatus.WasOpenInOL;
                }
                e.Message.Options.IsConfidential = true;
                SetStates(e.Message,
                    header: true,
                    overview: true,
                    securePolicies: true);

                e.Message.IsESOExpanded = false;
                e.Message.IsDetailsExpanded = false;

                using (var ctx = new CComContainer()) {
                    var mail = e.Message.GetMailItem(ctx);
                    MessageHiding.HideMessageIfFyeoPasswordNeeded(mail, e.Message, 36);
                    if (e.Message.IsStoreInOlAllowed) {
                        mail.Save();
                    }
                }
            } },
            { 38, SendToEso },
            { 37, e => {
                // Code 37 marks the message FYEO, forbids storing, and expands the ESO section
                // with details collapsed; it never touches the mail item.
                e.Message.IsStoreInOlAllowed = false;
                e.Message.OverviewState = SecureMessageModuleState.BUSY_INFINITE;
                if (e.Message.Options.FYEOStatus == FyeoStatus.None) {
                    e.Message.Options.FYEOStatus = FyeoStatus.OpenInOL;
                } else {
                    e.Message.Options.FYEOStatus = FyeoStatus.WasOpenInOL;
                }
                e.Message.Options.IsFYEO = true;
                SetStates(e.Message,
                    header: true,
                    overview: true,
                    securePolicies: true);

                e.Message.IsESOExpanded = true;
                e.Message.IsDetailsExpanded = false;
            } },
            { ToolbarErrorCodes.CannotRetrievePendingRegistration, e => {
                e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.RegistrationPendingTitle"];
                e.Message.ErrorMessage = MelraRiaResources.Instance["PelleMex.Errors.RegistrationPendingBody"];
                e.Message.SetError();
            } },
            { ToolbarErrorCodes.CannotRetrieveBlockedActivation, e => {
                // The blocked-activation and blocked-binding codes show the same text. Both offer
                // unblocking and hide retry, and these flags are set after SetError.
                e.Message.Subject = MelraRiaResources.Instance["Message.Blocked.Title"];
                e.Message.ErrorMessage = MelraRiaResources.Instance["Message.Blocked.Body"];
                e.Message.SetError();
                e.Message.ShowUnblockActivation = true;
                e.Message.ShowRetryButton = false;
            } },
            { ToolbarErrorCodes.CannotRetrievePreActivation, e => {
                e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.PreActivationTitle"];
                e.Message.ErrorMessage = MelraRiaResources.Instance["PelleMex.Errors.PreActivationBody"];
                e.Message.SetError();
            } },
            { ToolbarErrorCodes.ServiceOutdated, e => {
                MessageRetrieverException messageRetrieverException = e.Error as MessageRetrieverException;
                e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.ServiceOutdatedTitle"];
                // When PenInfo is null, String.Format inserts an empty string for the home URL.
                e.Message.ErrorMessage = String.Format(MelraRiaResources.Instance["PelleMex.Errors.ServiceOutdatedBody"], messageRetrieverException.PenInfo?.homeUrl);
                e.Message.SetError();
            } },
            { ToolbarErrorCodes.BindingBlocked, e => {
                e.Message.Subject = MelraRiaResources.Instance["Message.Blocked.Title"];
                e.Message.ErrorMessage = MelraRiaResources.Instance["Message.Blocked.Body"];
                e.Message.SetError();
                e.Message.ShowUnblockActivation = true;
                e.Message.ShowRetryButton = false;
            } },
            { ToolbarErrorCodes.BindingNotRegistered, async e => await Register(e) },
            { 811, e => {
                // Code 811 and BindingUserCancelled share the same log line and the same UI.
                logger.Error(e.Error, "BindingUserCancelled: User didn't complete login/activation/registration.");
                UserCancelledLogin(e);
            } },
            { ToolbarErrorCodes.BindingUserCancelled, e => {
                logger.Error(e.Error, "BindingUserCancelled: User didn't complete login/activation/registration.");
                UserCancelledLogin(e);
            } },
            { ToolbarErrorCodes.BindingSessionExpired, e => {
                logger.Error(e.Error, "BindingSessionExpired: Old error shouldn't happen.");
                SomethingWentWrongWithPortal(e);
            } },
            { 800, e => {
                // Both words are searched case-insensitively, anywhere and in any order. For
                // example, "Registration code has expired" takes the resend path, while "Password
                // expired" falls through to the portal-settings error.
                var msg = e.Error.Message.ToLower();
                var bindingException = e.Error as BindingException;
                if (msg.Contains("registration") && msg.Contains("expired")) {
                    logger.Info("Registration code timed out.");
                    // The message is hidden before the pane lookup, so it stays hidden even when
                    // no pane or binding is found.
                    e.Message.SetHidden();
                    MessageContentPaneForm contentPane = null;

                    using (var ctx = new CComContainer()) {
                        var mailWindow = ctx.Add(AddinModule.CurrentInstance.outlookApp.ActiveWindow(), "handlers");
                        contentPane = AddinModule.CurrentInstance.GetContentPane(mailWindow);
                    }

                    if (contentPane != null) {
                        var binding = bindingException?.Binding ?? e.Message?.Binding;
                        // With no binding from either the exception or the message, the handler
                        // ends silently, leaving the message hidden.
                        if (binding == null) {
                            return;
                        }

                        var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                        // Only a BindingException supplies a confirmation key; for other exception
                        // types, null is passed on.
                        RegistrationConfirmationInfo regInfo = bindingException?.RegistraionConfirmationKey;
                        SecureAccountRegistration.ShowRegistrationResend(contentPane, session, regInfo);
                    }
                } else {
                    logger.Info("Possible password change.");
                    SomethingWentWrongWithPortal(e);
                }
            } },
            { ToolbarErrorCodes.BindingDeleted, e => {
                e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.ActivationDeletedTitle"];
                e.Message.ErrorMessage = MelraRiaResources.Instance["*PelleMex.Errors.ActivationDeletedBody"];
                // A deleted activation marks the message never to be sent and hides retry.
                e.Message.NeverSend = true;
                e.Message.ShowRetryButton = false;
                e.Message.SetError();
            } },
            { 929, e => {
                e.Message.Subject = MelraRiaResources.Instance["PelleMex.Errors.InvalidMessageTitle"];
                // The message's GUID is formatted into the body text.
                e.Message.ErrorMessage = String.Format(MelraRiaResources.Instance.GetString("*PelleMex.Errors.InvalidMessageBody"), e.Message.MessageGuid);
                e.Message.SetError();
            } }
        };

        /// <summary>
        /// Runs the handler for errorCode. If it throws, this logs the code and the error that was
        /// being handled, then rethrows with throw; so the original stack trace is kept.
        /// </summary>
        public void HandleError(int errorCode, ErrorData data) {
            try {
                handlers.HandleError(errorCode, data);
            } catch(Exception e) {
                logger.Error(e, "WpfPelleMexControlErrorHandler: Failed handling error code {0}.", errorCode);
                logger.Error(data?.Error, "This was the exception the error handler was processing when it failed.");
                throw;
            }
        }
    }
}
