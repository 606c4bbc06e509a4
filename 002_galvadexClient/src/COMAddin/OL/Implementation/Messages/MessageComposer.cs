/*
 * Sets up the secure compose side of Outlook mail windows: new, basic, draft, reply, reply-all and
 * forward setups each configure a SecureMessageViewModel, hook Outlook attachment and recipient
 * events, and ask the service to pre-create the message, logging in and retrying when the service
 * reports error 811. A service client cached behind an async gate is shared by the setup paths.
 * Once set up, AttachChangeHandler turns property and collection changes into draft saves to the
 * draft cache, the session and the service. Reply, reply-all and forward first wait until the
 * parent is retrieved, then copy its pen, binding, options and attachments, rewrite the Outlook
 * recipients and lock the options. Much of the work runs in background tasks that return to the
 * Outlook thread through the add-in's Runner.
 */
#region

using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Commands;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Bindings;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities;
using galvadex.Client.COMAddin.OL.Implementation.Update;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.Client.COMAddin.OL.ViewModels;
using Microsoft.Office.Interop.Outlook;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using ImpromptuInterface;
using ServiceStack.Text;
using Fasterflect;
using PropertyInfo = System.Reflection.PropertyInfo;
using Exception = System.Exception;
using Action = System.Action;
using System.Diagnostics;
using static galvadex.Client.COMAddin.OL.Implementation.Extensions.SessionExtensions;
using static galvadex.Client.COMAddin.OL.Implementation.Extensions.SecureMessageViewModelExtensions;

#endregion

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// One composer holds a single _client slot and a single clientNoAuth slot. GetClient replaces
    /// _client whenever a message whose binding differs from the cached client's account asks for
    /// one, so messages of different accounts handled by the same composer take turns in that slot.
    /// </summary>
    public class MessageComposer
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Entered by both GetClient and GetClientNoAuthUi around client creation, with the
        /// message's token passed in.
        /// </summary>
        private AsyncGate clientGate = new AsyncGate();

        /// <summary>
        /// Last client created by GetClient; it is handed out again only while its Account equals
        /// the asking message's Binding.
        /// </summary>
        private ZendaVoClient _client;
        /// <summary>
        /// Set by GetClientNoAuthUi the first time it succeeds and then returned to every later
        /// caller, whatever the caller's binding.
        /// </summary>
        private ZendaVoClient clientNoAuth;

        /// <summary>
        /// Shown by CloseIfFyeo right after it discards a forward window whose parent can't be
        /// acted on yet; it is built once per composer from resource text.
        /// </summary>
        private DisplayMessageCommand disabledActionCommand =
            new DisplayMessageCommand(
                MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TITLE],
                MelraRiaResources.Instance[
                    $"*{MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TEXT}"]);

        private DraftKey draftKey;

        /// <summary>
        /// Runs onceReadyAction on the first PropertyChanged event raised by the message, whichever
        /// property changed, then unsubscribes so the action runs at most once. The reply,
        /// reply-all and forward setups use it to run themselves again when a parent that wasn't
        /// retrieved yet changes.
        /// </summary>
        private void AwaitReady(SecureMessageViewModel message, Action onceReadyAction)
        {
            // The handler starts as null so the lambda below can refer to itself when it
            // unsubscribes.
            PropertyChangedEventHandler handler = null;
            handler = (s, e) =>
            {
                onceReadyAction();
                // Unsubscribing comes after the action, so if onceReadyAction throws, the handler
                // stays attached and runs again on the next property change.
                message.PropertyChanged -= handler;
            };
            message.PropertyChanged += handler;
        }

        /// <summary>
        /// Saves the message to the service whenever one of the listed option properties changes:
        /// AllowReply, IsFYEO, ForYourEyesOnlyType, ExpiryDate, AllowTracking or ShareTracking.
        /// Each change starts its own fire-and-forget task, so saves are not awaited and their
        /// failures don't reach the caller.
        /// </summary>
        private void SetupAutoSaveMessageOptions(SecureMessageViewModel message)
        {
            var mo = message.Options;
            mo.React(() =>
            {
                // The session is looked up from the pen's binding at the time of each change, not
                // when the reaction is registered, so after a pen switch the save goes through the
                // new account's session.
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(message.PenInfo.Binding);

                // The client lookup and the save run off the calling thread in a task that nobody
                // awaits.
                Task.Run(async () =>
                {
                    var client = await session.GetClient();
                    await client.SaveMessage(message);
                });
            }, () => mo.AllowReply, () => mo.IsFYEO, () => mo.ForYourEyesOnlyType, () => mo.ExpiryDate,
                () => mo.AllowTracking, () => mo.ShareTracking);
        }

        /// <summary>
        /// Maps the view model's action to the service's action code: Reply gives R, New gives N,
        /// ReplyAll gives S and Forward gives F. Any other value, such as NoChange, gives null,
        /// which the callers in SetupDraft replace with N through ??.
        /// </summary>
        internal static MessageActionEnum? GetMsgAction(NewMessageDetailsViewModel.MessageAction action)
        {
            switch (action)
            {
                case NewMessageDetailsViewModel.MessageAction.Reply:
                    return MessageActionEnum.R;
                case NewMessageDetailsViewModel.MessageAction.New:
                    return MessageActionEnum.N;
                case NewMessageDetailsViewModel.MessageAction.ReplyAll:
                    return MessageActionEnum.S;
                case NewMessageDetailsViewModel.MessageAction.Forward:
                    return MessageActionEnum.F;
            }

            return null;
        }

        /// <summary>
        /// Hooks Outlook attachment adds and recipient changes for this message. It is called by
        /// every setup path, including re-entries after login, so each call adds another set of
        /// handlers.
        /// </summary>
        private void SetupExtraEvents(SecureMessageViewModel message)
        {
            // Two callbacks are passed: the first subscribes BeforeAttachmentAdd on the mail item,
            // the second only writes the item's subject to the console.
            message.AttachEventHandlers(mailItem =>
                {
                    ((MailItem)mailItem).BeforeAttachmentAdd += (Microsoft.Office.Interop.Outlook.Attachment attachment, ref bool cancel) =>
                    {
                        if (message.IsSending)
                        {
                            // if we click send we save the draft first. If the user has added an attachment and we trigger this event
                            // again then the attachment will be added twice.
                            return;
                        }

                        // When both IsSecure and IsGalvadex are false, Outlook is left to add the
                        // attachment as usual.
                        if (!message.IsSecure && !message.IsGalvadex)
                        {
                            cancel = false;
                            return;
                        }

                        try
                        {
                            // we always cancel this event and add the file to the secure message ourselves.
                            cancel = true;
                            // The cast requires AddSecureFileCommand to be an
                            // AddSecureFileCommand; any other type throws, and since cancel is
                            // already true the file is added neither by Outlook nor by the secure
                            // message.
                            var cmd = (AddSecureFileCommand) message.AddSecureFileCommand;

                            // The Outlook attachment is written under its own file name into a new
                            // temporary folder, so the secure upload gets a real file path to
                            // read.
                            var tempFolder = FolderUtils.CreateTempFolder();

                            var filePath = Path.Combine(tempFolder, attachment.FileName);
                            attachment.SaveAsFile(filePath);
                            // The upload is not awaited, so the event handler returns to Outlook
                            // at once; errors inside the upload are handled in this task and never
                            // reach the outer catch.
                            var addTask = Task.Run(async () =>
                            {
                                try
                                {
                                    await cmd.AddAttachments(new List<string> { filePath }, true);
                                }
                                catch (FileLoadException ex)
                                {
                                    logger.Error("File was too large to upload.");
                                    // The FileLoadException's message text is put in place of
                                    // {size} in the resource string shown to the user.
                                    ToolbarMessage.ShowMessage(
                                        MelraRiaResources.Instance[
                                            "*" + MelraRiaResourceKey.Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE
                                                .MESSAGE].Replace("{size}", ex.Message),
                                        MelraRiaResources.Instance[
                                            MelraRiaResourceKey.Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE.TITLE],
                                        EMail2MsgBoxType.selretecOK);
                                }
                                catch (Exception innerEx)
                                {
                                    logger.Error(innerEx, "Can't attach attachment from OL.");
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex,
                                "User tried to add an attachment using OL UI but we were unable to add it to the secure message.");
                            // Reached for failures before the upload starts, such as the cast, the
                            // temp folder or SaveAsFile; because cancel was set first, the
                            // attachment is not added anywhere.
                            ToolbarMessage.ShowMessage(MelraRiaResources.Instance["*Sending.RtfAttachments.Body"],
                                MelraRiaResources.Instance["Sending.RtfAttachments.Title"], EMail2MsgBoxType.selretecOK);
                        }
                    };
                },
                (mailItem) => { Console.WriteLine($"Detached attach events {mailItem.Subject}"); });


            // Keeps NewMessageDetails.To and Cc in step with Outlook's recipient lists.
            // RecipientType is matched on its first letter: a type starting with T updates To, one
            // starting with C updates Cc, and any other type changes neither list.
            message.MailParticipantsChanged += (sender, args) =>
            {
                var msg = sender as SecureMessageViewModel;
                if (args.RecipientType.StartsWith("T"))
                {
                    // Additions go in before removals are taken out, so an address in both Added
                    // and Removed is added and then one copy of it is removed.
                    msg.NewMessageDetails.To.AddRange(args.Added);
                    foreach (var removed in args.Removed)
                    {
                        msg.NewMessageDetails.To.Remove(removed);
                    }
                }

                if (args.RecipientType.StartsWith("C"))
                {
                    msg.NewMessageDetails.Cc.AddRange(args.Added);
                    foreach (var removed in args.Removed)
                    {
                        msg.NewMessageDetails.Cc.Remove(removed);
                    }
                }
            };
        }

        /// <summary>
        /// Returns the cached client if it belongs to this message's binding, otherwise creates one
        /// under the gate (double-checked) and wires the interactive authentication UI to it. On
        /// failure the error is logged and null is returned.
        /// </summary>
        private async Task<ZendaVoClient> GetClient(SecureMessageViewModel message)
        {
            // Fast path without entering the gate: the cached client is returned when its Account
            // equals the message's Binding.
            if (_client != null && message.Binding == _client.Account)
            {
                return _client;
            }

            try
            {
                await clientGate.Enter(async () =>
                {
                    // The check is repeated inside the gate; when another caller already stored a
                    // client for this binding, nothing is created and false is returned from the
                    // body.
                    if (_client != null && _client.Account == message.Binding)
                    {
                        return false;
                    }

                    var binding = message.Binding;
                    var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                    _client = await session.GetClient();
                    // Only the message that caused the creation gets its Client set here; a
                    // message served from the cached path does not have message.Client assigned by
                    // this method.
                    message.Client = _client;

                    // The authentication UI is wired only when a client is created, not on either
                    // cached path.
                    AccountAuthentication.SetupAutoAuthenticationUi(message, _client, message.Token);

                    return true;
                }, message.Token);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Any exception from the gate or from creating the client is logged and turned
                // into a null result.
                return null;
            }

            // After the gate, _client holds the client for this binding, whether this call created
            // it or another caller did while this one waited.
            return _client;
        }

        /// <summary>
        /// Like GetClient, but the cached clientNoAuth is returned without comparing its account to
        /// the message's binding, and only automatic authentication is wired, with no UI. On
        /// failure the error is logged and whatever clientNoAuth holds, possibly null, is returned.
        /// </summary>
        private async Task<ZendaVoClient> GetClientNoAuthUi(SecureMessageViewModel message)
        {
            if (clientNoAuth != null)
            {
                return clientNoAuth;
            }

            try
            {
                await clientGate.Enter(async () =>
                {
                    if (clientNoAuth != null)
                    {
                        return false;
                    }

                    var binding = message.Binding;
                    var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                    clientNoAuth = await session.GetClient();

                    AccountAuthentication.SetupAutoAuthenticationOnly(clientNoAuth, message.Token);

                    return true;
                }, message.Token);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return clientNoAuth;
        }

        /// <summary>
        /// Reopens an existing draft. It first looks in the draft cache by the item id; otherwise
        /// it falls back to the draft key stored on the mail item. It returns false when no draft
        /// info is found or when the update check fails before the test below; a check that fails
        /// later stops the draft's load from the service. When the owning
        /// account is unknown it logs in and re-runs itself on the Outlook thread, returning true
        /// at once.
        /// </summary>
        public bool SetupDraft(SecureMessageViewModel message, _MailItem mailItem, Action<Exception> errorHandler,
            bool isReadOnly = false)
        {
            // Editing mode and the Outlook attachment and recipient hooks are set before the draft
            // lookup, so they are in place on every path, including the early false returns and
            // the re-run after login.
            message.SetEditing(true);
            SetupExtraEvents(message);

            // dkey is the item id stored on the mail item; SaveDraft inserts into the draft cache
            // under the same id, which is what this lookup finds.
            var dkey = mailItem.GetTorveliaItemId();
            SecureMessageDraftInfo draftInfo = null;
            // A 0/1 flag shared by the continuations and tasks below; Interlocked.CompareExchange
            // lets only the first of them that gets there call SetupAutoSaveMessageOptions, so the
            // option reaction is registered once per call of this method.
            int isAutoSaveSetup = 0;
            message.IsReadOnlyDraft = isReadOnly;
            if (AddinModule.CurrentInstance.DraftCache.TryGet(dkey, out draftInfo))
            {
                // The owning account must match both the portal user and the portal guid recorded
                // in the cached draft info.
                var draftBinding = SecureAccountBinding.All.FirstOrDefault(b => b.PortalUser == draftInfo.PortalUser && b.PortalGuid == draftInfo.PortalGuid);
                if (draftBinding == null)
                {
                    // We need to login to the account in that case since it is
                    // the only way we know of to get the portal info for that account.
                    logger.Info($"Opened draft and can't find account that created it ({draftInfo.PortalUser}/{draftInfo.PortalGuid:D}.");
                    // A binding is built from the recorded user and portal guid so that
                    // authentication has an account to log into.
                    draftBinding = SecureAccountBinding.FromUserAndPortalGuid(draftInfo.PortalUser, draftInfo.PortalGuid) as SecureAccountBinding;
                    message.Binding = draftBinding;

                    // After authentication the whole method runs again on the Outlook thread with
                    // the mail item fetched through a COM container, repeating the cache lookup
                    // from the start.
                    AddinModule.CurrentInstance.Runner.RunBackgroundTask(async m =>
                    {
                        await AccountAuthentication.AuthenticateUser(message, draftBinding, message.Token);
                        await AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            using (var container = new CComContainer())
                            {
                                var item = message.GetMailItem(container);
                                SetupDraft(message, item, errorHandler, isReadOnly);
                            }
                        });
                    }, mailItem);

                    return true;
                }

                message.Binding = draftBinding;

                // we only setup the accounts if we are the initiater not if we are a reply.
                if (draftInfo.CanUserChangeActivation)
                {
                    // Within that, the account list is loaded only when the draft records an
                    // activation guid or a portal user.
                    if (!string.IsNullOrEmpty(draftInfo.ActivationGuid) ||
                        !string.IsNullOrEmpty(draftInfo.PortalUser))
                    {
                        // PopulateAccounts is not awaited here; it fills UserActivations on its
                        // own while the rest of this method continues.
                        PopulateAccounts(message, errorHandler);
                    }
                }

                // Inserting the draft info needs a client, so it runs in a task nobody awaits; the
                // client from GetClient, which is null if creation failed, is passed on to Insert
                // as it is.
                Task.Run(async () =>
                {
                    var client = await GetClient(message);
                    await draftInfo.Insert(message, client);
                });

                SetModuleExpandedness(message);
                // A default MessageGuid means the draft has not been pre-created yet. Pre-creation
                // then runs with the draft's action, or N when it maps to nothing, and the draft's
                // parent guid. ContinueWith runs whether it succeeded or failed, and writes
                // whatever guid NewMessageDetails then holds back into the cached draft info.
                if (draftInfo.MessageGuid == default(Guid))
                {
                    StartPreCreateWithLogin(message,
                            GetMsgAction(draftInfo.Action) ?? MessageActionEnum.N, null,
                            draftInfo.ParentMessageGuid)
                        .ContinueWith(t =>
                        {
                            using (message.LockSend())
                            {
                                draftInfo.MessageGuid = message.NewMessageDetails.MessageGuid;

                                AddinModule.CurrentInstance.DraftCache.Insert(dkey, draftInfo);

                                if (Interlocked.CompareExchange(ref isAutoSaveSetup, 1, 0) == 0)
                                {
                                    SetupAutoSaveMessageOptions(message);
                                }
                            }
                        });
                }

                // Copies the guid stored in the draft; when pre-creation was started above,
                // StartPreCreate later overwrites NewMessageDetails.MessageGuid with the guid the
                // service returns.
                message.NewMessageDetails.MessageGuid = draftInfo.MessageGuid;

                MailOptions mo = message.Options;
                // Expiry can be set only when the binding's service settings report MessageExpiry
                // as enabled; missing settings or a missing MessageExpiry section count as
                // disabled.
                message.Options.CanUserSetExpiry = message.Binding.ServiceSettings?.MessageExpiry?.Enabled == true;
                
                // Overview and tracking stay NotActivated until CopyLoadedMessage fills them from
                // the loaded draft and sets them to Activated.
                message.OverviewState = SecureMessageModuleState.NotActivated;
                message.TrackingState = SecureMessageModuleState.NotActivated;

                var cancelAction = false;

                //Load Portal and Service settings
                Task.Run(async () =>
                {
                    try
                    {
                        var client = await GetClient(message);
                        if (client != null)
                        {
                            var update = await UpdateCheck.CheckForUpdates(message,
                                message.Binding as SecureAccountBinding, client, message.Token);
                            if (!update)
                            {
                                // cancelAction is set from a background task, but the test below
                                // usually runs before the task gets this far, so the method
                                // normally returns true regardless. The task stops here, so the
                                // draft is not loaded from the service and this task sets up no
                                // auto-save.
                                cancelAction = true;
                                return;
                            }

                            // The options and tracking data of the loaded draft are applied on the
                            // Outlook thread by CopyLoadedMessage.
                            var response = await client.LoadDraft(message);
                            await CopyLoadedMessage(message, response);

                            if (Interlocked.CompareExchange(ref isAutoSaveSetup, 1, 0) == 0)
                            {
                                SetupAutoSaveMessageOptions(message);
                            }
                        }
                    }
                    catch (ZendaVoServicesException ex)
                    {
                        // Only service exceptions are caught here; any other exception ends this
                        // task without reaching this handler.
                        var slipErrorHandler = new WpfPelleMexControlErrorHandler();
                        // A non-numeric error code is handled as the general error 0.
                        slipErrorHandler.HandleError(int.TryParse(ex.Response.ErrorCode, out var serviceErrorCode) ? serviceErrorCode : 0,
                            new WpfPelleMexControlErrorHandler.ErrorData { Error = ex, Message = message });
                    }
                });

                if (cancelAction)
                {
                    return false;
                }

                // The change handler and IsReady are set while the background load may still be
                // running, so a change can trigger a save before the loaded options arrive.
                AttachChangeHandler(message);
                message.IsReady = true;
                return true;
            }

            // No cache entry: the draft key stored on the mail item is read instead. Item1 carries
            // the key fields (Key, MessageGuid, ServiceGuid, EmailAddress) and Item2 the draft
            // info; a missing tuple or missing info ends the method with false.
            var actInfo = DraftKey.LoadDraft(message, false);
            if (actInfo == null || actInfo.Item2 == null)
            {
                return false;
            }

            var info = actInfo.Item2;

            // The account list is loaded only for drafts without a parent guid; PopulateAccounts
            // itself locks activation and options for messages that have a parent.
            if (info.ParentMessageGuid == default(Guid))
            {
                PopulateAccounts(message, errorHandler);
            }

            Task.Run(async () =>
            {
                var client = await GetClient(message);
                await info.Insert(message, client);
            });

            actInfo.Item1.Insert(message);

            SetModuleExpandedness(message);
            // A key with a Key value but no MessageGuid marks a draft that was never pre-created.
            // After pre-creation a new DraftKey with the guid now in NewMessageDetails and the old
            // service guid and email address is written back to the mail item on the Outlook
            // thread.
            if (string.IsNullOrEmpty(actInfo.Item1.MessageGuid) &&
                !string.IsNullOrEmpty(actInfo.Item1.Key))
            {
                StartPreCreateWithLogin(message,
                        GetMsgAction(info.Action) ?? MessageActionEnum.N, null,
                        info.ParentMessageGuid)
                    .ContinueWith(t =>
                    {
                        var newKey = new DraftKey(message.NewMessageDetails.MessageGuid,
                            actInfo.Item1.ServiceGuid, actInfo.Item1.EmailAddress);
                        AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            newKey.ToMailItem(mailItem, false, true);
                        });

                        // On this path only messages whose action is New get the option auto-save;
                        // reply and forward drafts don't register it here.
                        if (message.NewMessageDetails.Action == NewMessageDetailsViewModel.MessageAction.New)
                        {
                            if (Interlocked.CompareExchange(ref isAutoSaveSetup, 1, 0) == 0)
                            {
                                SetupAutoSaveMessageOptions(message);
                            }
                        }
                    });
            }

            // if this message was already precreated we need to go and fetch its options so that they are honoured.
            if ((message.NewMessageDetails?.MessageGuid ?? default(Guid)) != default(Guid))
            {
                // Overview and tracking are reset to NotActivated under the send lock;
                // CopyLoadedMessage sets them back to Activated once the stored draft has been
                // loaded.
                using (message.LockSend())
                {
                    message.OverviewState = SecureMessageModuleState.NotActivated;
                    message.TrackingState = SecureMessageModuleState.NotActivated;

                    Task.Run(async () =>
                    {
                        // The session here comes from PenInfo.Binding rather than message.Binding;
                        // without a session or a client the stored options are not loaded and both
                        // modules stay NotActivated.
                        var session =
                            AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(message.PenInfo.Binding);
                        ZendaVoClient client = null;
                        if (session != null)
                        {
                            client = await session.GetClient();
                        }

                        if (client != null)
                        {
                            // The send lock is taken again inside the task around the load, and
                            // CopyLoadedMessage takes it once more on the Outlook thread.
                            using (message.LockSend())
                            {
                                var response = await client.LoadDraft(message);
                                await CopyLoadedMessage(message, response);
                            }
                        }
                    });
                }
            }

            AttachChangeHandler(message);
            message.IsReady = true;

            return true;
        }

        /// <summary>
        /// Copies the service's stored options and tracking data onto the message on the Outlook
        /// thread under the send lock, then marks overview and tracking Activated. FYEOType
        /// "UniquePassword" sets IsFYEO and "AccountPassword" sets IsConfidential; any other value
        /// clears both. For example, FYEOType "AccountPassword" with a null ExpiryDate gives IsFYEO
        /// false, IsConfidential true and IsExpirySet false.
        /// </summary>
        internal static async Task CopyLoadedMessage(SecureMessageViewModel message, GetMessageResponse resp)
        {
            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                using (message.LockSend())
                {
                    message.Options.AllowForward = resp.MessageOptions.AllowForward;
                    message.Options.AllowReply = resp.MessageOptions.AllowReply;
                    message.Options.AllowTracking = resp.MessageOptions.AllowTracking;
                    message.Options.ShareTracking = resp.MessageOptions.ShareTracking;
                    message.TrackingInfo.ExpiryDate = resp.ExpiryDate;
                    message.Options.IsExpirySet = resp.ExpiryDate != null;
                    message.Options.ExpiryDate = resp.ExpiryDate;
                    message.Options.IsFYEO = resp.MessageOptions.FYEOType == "UniquePassword";
                    message.Options.IsConfidential = resp.MessageOptions.FYEOType == "AccountPassword";
                    message.OverviewState = SecureMessageModuleState.Activated;
                    message.TrackingState = SecureMessageModuleState.Activated;

                    message.TrackingInfo.DateCreated = resp.Date;
                    // The status text is parsed as MessageStatusEnum; a value that doesn't parse
                    // leaves the previous StatusEnum as it was.
                    if (MelraRia.ClientLib.Extensions.EnumConverter.EnumTryParse(resp.Status, out MessageStatusEnum s))
                    {
                        message.TrackingInfo.StatusEnum = s;
                    }

                    message.TrackingInfo.ExpiryDate = resp.ExpiryDate;
                    message.TrackingInfo.Method = "Secure Message";
                }
            });
        }

        // Only executed on new reply - never on editing a previous draft
        public void SetupReply(_MailItem mailItem, CE2mItem selretecItem, SecureMessageViewModel message,
            SecureMessageViewModel parent)
        {
            // The send lock covers the synchronous setup only; the background pre-create scheduled
            // at the end of the block can run after the lock is released.
            using (message.LockSend())
            {
                // A parent that isn't retrieved has nothing to copy yet, so the setup is scheduled
                // to run again on the parent's next property change and this call stops. The
                // re-run goes through the same check and waits again if the parent is still not
                // retrieved.
                if (!parent.IsRetrieved)
                {
                    AwaitReady(parent, () =>
                    {
                        SetupReply(mailItem, selretecItem, message, parent);
                    });
                    return;
                }

                SetupExtraEvents(message);

                // Outlook's recipients are rewritten from the parent's participants and
                // selretecItem before any view model state is changed.
                ReplaceRecipients(mailItem, selretecItem, EInspectorAction.iaReplayMail, parent);

                message.SetEditing(true);
                message.State = PelleMexState.create;
                message.OverviewState = SecureMessageModuleState.Activated;
                message.EsigDocumentsState = SecureMessageModuleState.Activated;
                message.SecurePoliciesState = SecureMessageModuleState.Activated;
                message.SecureFilesState = SecureMessageModuleState.Activated;
                message.TrackingState = SecureMessageModuleState.Activated;
                message.IsDetailsExpanded = true;
                message.IsTrackingExpanded = true;
                message.IsESOExpanded = false;
                message.IsAttachmentsExpanded = true;

                // The reply gets its own PenInformation object, filled from the parent's pen
                // through CopyTo.
                message.PenInfo = new PenInformation();
                parent.PenInfo.CopyTo(message.PenInfo);
                message.Binding = parent.Binding; // Used in generating the reply flags in the service
                // If the copied pen carries no binding, the parent's binding is used, so the pen
                // and the message point at the same account.
                message.PenInfo.Binding = message.PenInfo.Binding ?? parent.Binding; // Used in generating the reply flags in the service

                message.TrackingInfo.Method = parent.TrackingInfo.Method;
                message.TrackingInfo.StatusEnum = MessageStatusEnum.N;
                message.TrackingInfo.DateCreated = DateTime.Now;

                message.NewMessageDetails.ParentMessageGuid = parent.MessageGuid;
                message.NewMessageDetails.Action = NewMessageDetailsViewModel.MessageAction.Reply;

                Debug.Assert(parent != null);
                ((ViewModelBase) parent.Options).CopyTo(message.Options);
                message.Options.IsCompose = true;
                message.Options.IsValid = true;
                message.CanUserChangeActivation = false; // never change pen for a reply, must be same as parent
                logger.Debug("Options set to read-only because message is reply.");
                message.CanUserModifyOptions = false; // make it readonly, service will continue to use parent message settings

                // The parent's unlock password is carried over only when it is set; it is later
                // passed to pre-creation as the encrypted password, which StartPreCreate decrypts
                // before sending.
                if (!string.IsNullOrEmpty(parent?.Options?.FyeoUnlockPassword))
                {
                    message.Options.FyeoUnlockPassword = parent.Options.FyeoUnlockPassword;
                }

                // Reply copies of the parent's attachments are marked linked, active and not
                // included, while SetupForward marks its copies as included.
                foreach (var attachment in parent.Attachments)
                {
                    var attachmentCopy = new MailAttachment();
                    attachment.CopyTo(attachmentCopy);
                    attachmentCopy.IsActive = true;
                    attachmentCopy.IsLinked = true; // was already stored as part of the original message that this replies to
                    attachmentCopy.IsIncluded = false;
                    attachmentCopy.IsCompose = true;

                    PelleMexVMFactory.AssignAttachmentCommands(message, attachmentCopy);
                    message.Attachments.Add(attachmentCopy);
                }

                foreach (var attachment in parent.ESignatureDocuments)
                {
                    var attachmentCopy = new ESignatureAttachmentViewModel();
                    attachment.CopyTo(attachmentCopy);
                    attachmentCopy.IsLinked = true; // was already stored as part of the original message that this replies to
                    attachmentCopy.IsActive = true;
                    attachmentCopy.IsIncluded = false;
                    attachmentCopy.IsCompose = true;
                    attachmentCopy.IsSignatureRequired = false; // cant add the same doc twice to the DB

                    PelleMexVMFactory.AssignAttachmentCommands(message, attachmentCopy);
                    message.ESignatureDocuments.Add(attachmentCopy);
                }

                // Pre-creation with action R and the parent's guid runs in the background; only
                // after it completes is the change handler attached and, on the Outlook thread,
                // the sections expanded, the draft saved and the message marked ready.
                AddinModule.CurrentInstance.Runner.RunTaskInBackground(async mi =>
                {
                    await StartPreCreateWithLogin(message, MessageActionEnum.R,
                        message.Options.FyeoUnlockPassword, parent.MessageGuid);
                    AttachChangeHandler(message);

                    await AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        SetModuleExpandedness(message);
                        SaveDraft(mi, message);
                        message.IsReady = true;
                    });
                }, mailItem);
            }
        }

        /// <summary>
        /// Asks the service to pre-create the message and stores the returned guid in
        /// NewMessageDetails.MessageGuid. Without a binding or a session for it, the method returns
        /// without calling the service. An earlier pre-create for the same message that is still
        /// running is cancelled through its token source before the new one starts. Errors are
        /// logged and rethrown, so StartPreCreateWithLogin can react to error 811.
        /// </summary>
        private async Task StartPreCreate(SecureMessageViewModel message, MessageActionEnum action,
            string encryptedPassword, Guid? parentGuid = null)
        {
            logger.Info("StartPreCreate called.");

            // The pen's binding takes precedence over message.Binding, and message.Binding is
            // updated to match it.
            var binding = message.PenInfo?.Binding ?? message.Binding;
            if (message.Binding != binding)
            {
                message.Binding = binding;
            }

            if (binding == null)
            {
                logger.Info("binding is null, probably a basic message.");
                return;
            }

            if (AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding) == null)
            {
                logger.Info("session is null, probably a basic message.");
                return;
            }

            await Task.Run(async () =>
            {
                try
                {
                    logger.Info("Connecting to service to precreate message.");
                    // GetClient returns null when creation failed; the request below then throws
                    // inside the task, and that is logged as a failed precreate and rethrown.
                    var client = await GetClient(message);

                    // cancel a precreate that is still running for this message
                    var tokenSource = message.NewMessageDetails.PreCreateCancellationTokenSource;
                    var previousTask = message.NewMessageDetails.PreCreateTask;
                    if (tokenSource != null)
                    {
                        // The old source is cancelled when its task is unknown or still running;
                        // if the previous task has already completed, its source is left alone.
                        if (previousTask?.IsCompleted != true)
                        {
                            tokenSource.Cancel();
                        }
                    }

                    tokenSource = new CancellationTokenSource();
                    message.NewMessageDetails.PreCreateCancellationTokenSource = tokenSource;
                    var token = tokenSource.Token;

                    string password = null;
                    if (!string.IsNullOrEmpty(encryptedPassword))
                    {
                        password = CCryptoEngine.Decrypt(encryptedPassword);
                    }

                    var preCreateTask = Task.Run(async () =>
                    {
                        // A missing parent guid and a parent guid equal to Guid.Empty are both
                        // sent as null; the action code is the enum member's name, such as R for a
                        // reply.
                        var request = new PreCreateMessage
                        {
                            ActionCode = action.ToString(),
                            ParentGuid = parentGuid == default(Guid) ? null : parentGuid,
                            Password = password
                        };
                        var clientResult = await client.ExecuteTaskAsync<PreCreateMessageResponse>(request,
                            RestSharp.Method.POST, token, null);
                        return clientResult.Response;
                    });
                    // The token is checked before storing the task and again after awaiting it, so
                    // a pre-create replaced by a newer one ends with OperationCanceledException
                    // instead of overwriting the newer MessageGuid.
                    token.ThrowIfCancellationRequested();
                    message.NewMessageDetails.PreCreateTask = preCreateTask;

                    var result = await preCreateTask;
                    token.ThrowIfCancellationRequested();
                    // A null response leaves MessageGuid unchanged and ends the method without an
                    // exception, so callers treat it as done.
                    if (result == null)
                    {
                        logger.Error("Error precreating message. Nothing returned. Try again later.");
                        return;
                    }

                    message.NewMessageDetails.MessageGuid = result.MessageGuid;
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Precreate failed.");
                    throw;
                }
            });
        }

        /// <summary>
        /// Discards the Outlook window and shows the disabled-action message when the parent has
        /// IsFYEO or IsCompose set, returning true so SetupForward stops; otherwise nothing happens
        /// and false is returned.
        /// </summary>
        private bool CloseIfFyeo(_MailItem mailItem, SecureMessageViewModel parent)
        {
            // they cant view the message yet.
            if (parent.Options.IsFYEO || parent.Options.IsCompose)
            {
                mailItem.Close(OlInspectorClose.olDiscard);
                this.disabledActionCommand.OnExecute(null);
                return true;
            }

            return false;
        }

        public void SetupForward(_MailItem mailItem, CE2mItem selretecItem, SecureMessageViewModel message,
            SecureMessageViewModel parent)
        {
            if (!parent.IsRetrieved)
            {
                AwaitReady(parent, () =>
                {
                    SetupForward(mailItem, selretecItem, message, parent);
                });
                return;
            }

            // The extra Outlook events are hooked before the check below, so a window closed by
            // CloseIfFyeo has already had them attached.
            SetupExtraEvents(message);

            if (CloseIfFyeo(mailItem, parent))
            {
                return;
            }

            using (message.LockSend())
            {
                ReplaceRecipients(mailItem, selretecItem, EInspectorAction.iaForwardMail, parent);

                message.SetEditing(true);
                message.State = PelleMexState.create;
                // The modules start NotActivated here and are set to Activated only after
                // pre-creation completes in the background task.
                message.OverviewState = SecureMessageModuleState.NotActivated;
                message.EsigDocumentsState = SecureMessageModuleState.NotActivated;
                message.SecurePoliciesState = SecureMessageModuleState.NotActivated;
                message.SecureFilesState = SecureMessageModuleState.NotActivated;
                message.TrackingState = SecureMessageModuleState.NotActivated;
                message.PenInfo = new PenInformation();
                parent.PenInfo.CopyTo(message.PenInfo);
                message.Binding = parent.Binding; // Used in generating the reply flags in the service
                message.PenInfo.Binding = message.PenInfo.Binding ?? parent.Binding; // Used in generating the reply flags in the service

                message.TrackingInfo.Method = parent.TrackingInfo.Method;
                message.TrackingInfo.StatusEnum = MessageStatusEnum.N;
                message.TrackingInfo.DateCreated = DateTime.Now;

                message.NewMessageDetails.ParentMessageGuid = parent.MessageGuid;
                message.NewMessageDetails.Action = NewMessageDetailsViewModel.MessageAction.Forward;

                Debug.Assert(parent != null);
                ((ViewModelBase) parent.Options).CopyTo(message.Options);
                message.Options.IsCompose = true;
                message.CanUserChangeActivation = false;
                logger.Debug("Options set to read-only because message is forward.");
                message.CanUserModifyOptions = false;

                if (!string.IsNullOrEmpty(parent?.Options?.FyeoUnlockPassword))
                {
                    message.Options.FyeoUnlockPassword = parent.Options.FyeoUnlockPassword;
                }

                // Forward copies of the parent's attachments are marked linked and included and
                // keep the parent's downloading and downloaded states.
                foreach (var attachment in parent.Attachments)
                {
                    var attachmentCopy = new MailAttachment();
                    attachment.CopyTo(attachmentCopy);
                    attachmentCopy.IsLinked = true; // already uploaded in the parent
                    attachmentCopy.IsIncluded = true;
                    attachmentCopy.IsCompose = true;
                    attachmentCopy.IsActive = true;
                    attachmentCopy.IsDownloading = attachment.IsDownloading;
                    attachmentCopy.IsDownloaded = attachment.IsDownloaded;

                    PelleMexVMFactory.AssignAttachmentCommands(message, attachmentCopy);
                    message.Attachments.Add(attachmentCopy);
                }

                foreach (var attachment in parent.ESignatureDocuments)
                {
                    var attachmentCopy = new ESignatureAttachmentViewModel();
                    attachment.CopyTo(attachmentCopy);
                    attachmentCopy.IsLinked = true; // already uploaded in the parent
                    attachmentCopy.IsIncluded = true;
                    attachmentCopy.IsCompose = true;
                    attachmentCopy.IsActive = true;
                    attachmentCopy.IsDownloading = attachment.IsDownloading;
                    attachmentCopy.IsDownloaded = attachment.IsDownloaded;
                    attachmentCopy.IsSignatureRequired = false; // cant add the same doc twice to the DB

                    PelleMexVMFactory.AssignAttachmentCommands(message, attachmentCopy);
                    message.ESignatureDocuments.Add(attachmentCopy);
                }
            }

            // This background task runs outside the send lock taken above. Pre-creation with
            // action F and the parent guid runs first; only when it completes are the modules
            // activated, the draft saved and the message marked ready, and any failure goes to the
            // error handling below.
            AddinModule.CurrentInstance.Runner.RunTaskInBackground(async mi =>
            {
                try
                {
                    await StartPreCreateWithLogin(message, MessageActionEnum.F,
                        message.Options.FyeoUnlockPassword, parent.MessageGuid);
                    AttachChangeHandler(message);
                    await AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        using (message.LockSend())
                        {
                            SetModuleExpandedness(message);
                            message.OverviewState = SecureMessageModuleState.Activated;
                            message.EsigDocumentsState = SecureMessageModuleState.Activated;
                            message.SecurePoliciesState = SecureMessageModuleState.Activated;
                            message.SecureFilesState = SecureMessageModuleState.Activated;
                            message.TrackingState = SecureMessageModuleState.Activated;
                            SaveDraft(mi, message);
                            message.IsReady = true;
                        }
                    });
                }
                catch (Exception ex)
                {
                    // The first service exception found among the inner exceptions decides which
                    // message is shown; when none is found the general error is shown.
                    var smsex = ex.GetInnerExceptions().ToList().TakeFirst<ZendaVoServicesException>();
                    var generalTitle = MelraRiaResources.Instance["PelleMex.Errors.GeneralErrorTitle"];
                    var generalBody = MelraRiaResources.Instance["*PelleMex.Errors.GeneralErrorBody"];
                    var generalOk = MelraRiaResources.Instance["PelleMex.Errors.Ok"];

                    await AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        // DiscardOnClose stays set while the error is on screen; closeMessage
                        // resets it just before discarding the item itself.
                        var pane = MessageContentPaneForm.FindContentPane(message);
                        message.DiscardOnClose = true;

                        Action closeMessage = () =>
                        {
                            using (var container = new CComContainer())
                            {
                                var item = message.GetMailItem(container);
                                message.DiscardOnClose = false;
                                item.Close(OlInspectorClose.olDiscard);
                            }
                        };

                        Action showGeneralError = () =>
                        {
                            ToolbarMessage.ShowErrorMessageOk(pane, generalTitle, generalBody, generalOk, closeMessage);
                            message.SetHidden();
                        };

                        if (smsex == null)
                        {
                            showGeneralError();
                            logger.Error(ex, "Unrecognized error while setting up forward message.");
                            return;
                        }

                        if (smsex.Response == null)
                        {
                            showGeneralError();
                            logger.Error(ex, "Unknown error, no ResponseStatus.");
                            return;
                        }

                        // The service error code is a string: for example "907" parses to 907 and
                        // picks the dialog below, while a value such as "abc" fails to parse and
                        // gets the general error.
                        int errorCode = 0;
                        if (!int.TryParse(smsex.Response.ErrorCode, out errorCode))
                        {
                            showGeneralError();
                            logger.Error(ex,
                                $"Unrecognized error code returned from service while setting up forward message. ErrCode: {smsex?.Response?.ErrorCode} - Message: {smsex?.Response?.Message}.");
                            return;
                        }

                        // Error 907 shows the forward-not-allowed dialog; like the general error
                        // it hides the message and passes closeMessage to the dialog.
                        if (errorCode == 907)
                        {
                            ToolbarMessage.ShowErrorMessageOk(pane,
                                MelraRiaResources.Instance["Composing.ForwardNotAllowed.Title"],
                                MelraRiaResources.Instance["Composing.ForwardNotAllowed.Body"],
                                MelraRiaResources.Instance["Composing.ForwardNotAllowed.Ok"],
                                closeMessage);
                            message.SetHidden();
                            return;
                        }

                        showGeneralError();
                        logger.Error(ex,
                            $"Unrecognized error code returned from service while setting up forward message. ErrCode: {smsex?.Response?.ErrorCode} - Message: {smsex?.Response?.Message}.");
                    });
                }
            }, mailItem);
        }

        /// <summary>
        /// Prepares a new message that starts as a basic, non-secure message with permissive option
        /// defaults. With default-secure compose on and a default account present, it switches to
        /// that account and hands over to SetupNew once the accounts are loaded. Toggling forward
        /// or reply first asks to make the message secure, and a change of pen starts pre-creation
        /// and converts existing Outlook attachments when the message first turns secure.
        /// </summary>
        public void SetupNewBasic(
            _MailItem mailItem,
            SecureMessageViewModel message,
            Action<Exception> errorHandler)
        {
            ((BasicCommand)(object) message.ToggleAllowForwardCommand).BeforeExecuteFunc = () =>
            {
                // When the user doesn't make the message secure, AllowForward is put back to true,
                // and the false result is returned to the command.
                var isSecure = message.MakeSecureWithUi();
                if (isSecure == false)
                {
                    message.Options.AllowForward = true;
                }

                return isSecure;
            };
            ((BasicCommand)(object) message.ToggleAllowReplyCommand).BeforeExecuteFunc = () =>
            {
                var isSecure = message.MakeSecureWithUi();
                if (isSecure == false)
                {
                    message.Options.AllowReply = true;
                }

                return isSecure;
            };
            // Runs whenever PenInfo changes: message.Binding follows the pen's binding, and a
            // non-null binding starts a pre-create with action N that is not awaited.
            message.React(() => message.PenInfo, () =>
            {
                var wasNotSecure = message.Binding == null;
                message.Binding = message.PenInfo.Binding;

                if (message.Binding != null)
                {
                    StartPreCreateWithLogin(message, MessageActionEnum.N);
                }

                // Conversion runs only when the message moves from no binding to a binding, for
                // example from the basic pen to an account pen; switching between two account pens
                // doesn't convert again.
                if (wasNotSecure && message.Binding != null)
                {
                    try
                    {
                        // convert any attachments already there to secure attachments
                        message.ConvertOutlookAttachments();
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "Can't convert basic attachments due to error.");
                    }
                }
            });

            // With default-secure compose on and a default binding, the basic setup below is
            // skipped; SetupNew runs on the Outlook thread after PopulateAccounts completes, and
            // then the account choice and the switch back to basic are locked.
            if (DefaultSecure.CheckDefaultSecureCompose())
            {
                var defaultBinding =
                    SecureAccountBinding.All.FirstOrDefault(b => b.IsDefault);
                if (defaultBinding != null)
                {
                    message.Binding = defaultBinding;
                    PopulateAccounts(message, errorHandler).ContinueInOutlook(() =>
                    {
                        using (var container = new CComContainer())
                        {
                            var item = message.GetMailItem(container);
                            SetupNew(item, null, message, errorHandler);
                            message.CanUserChangeActivation = false; // allows options/esorules etc to be changed but not the implicit usage of a different platform account
                            message.AllowSwitchToBasic = false;
                            message.SetEditing(true);
                        }
                    });
                    return;
                }
            }

            // Basic path: all modules are activated, the accounts are loaded without awaiting, and
            // the user may change options, pick an account or stay basic.
            SetupExtraEvents(message);

            message.OverviewState = SecureMessageModuleState.Activated;
            message.EsigDocumentsState = SecureMessageModuleState.Activated;
            message.SecurePoliciesState = SecureMessageModuleState.Activated;
            message.SecureFilesState = SecureMessageModuleState.Activated;
            message.TrackingState = SecureMessageModuleState.Activated;
            PopulateAccounts(message, errorHandler);
            // Assigning PenInfo raises the pen reaction registered above, which sets
            // message.Binding from this pen.
            message.PenInfo = PenInformation.BasicNonSecure;
            message.CanUserModifyOptions = true;
            logger.Debug("Options set to changable because message is new basic.");
            message.CanUserChangeActivation = true;
            message.AllowSwitchToBasic = true;
            // defaults
            message.Options.AllowForward = true;
            message.Options.AllowReply = true;
            // Basic defaults switch tracking and shared tracking off, while SetupNew switches them
            // on.
            message.Options.ShareTracking = false;
            message.Options.AllowTracking = false;
            message.Options.AllowReplyAll = true;
            message.Options.IsCompose = true;
            SetModuleExpandedness(message);
            message.TrackingInfo.Method = "Secure Message";
            message.TrackingInfo.StatusEnum = MessageStatusEnum.N;
            message.TrackingInfo.DateCreated = DateTime.Now;

            message.SetBasic();

            // The hidePaneForNewE1M setting decides whether the pane of a new basic message starts
            // minimized or maximized.
            if (CConfig.settings.hidePaneForNewE1M)
            {
                logger.Info(
                    "Minimizing D/S because message is basic and hidePaneForNewE1M is on.");
                message.Minimize();
            }
            else
            {
                message.Maximize();
            }

            message.IsReady = true;
        }

        /// <summary>
        /// Sets up a new secure message and returns the background tasks it started, so callers can
        /// wait for them. One task reads the user group and makes options editable only for
        /// Professional users; the other logs in when there is no binding, wires auto-save, saves
        /// the draft, applies branding and runs the event hook. Accounts are loaded only when the
        /// message has none yet.
        /// </summary>
        public List<System.Threading.Tasks.Task> SetupNew(
            _MailItem mailItem,
            CE2mItem selretecItem,
            SecureMessageViewModel message,
            Action<Exception> errorHandler)
        {
            var tasks = new List<System.Threading.Tasks.Task>();
            using (message.LockSend())
            {
                SetupExtraEvents(message);


                message.OverviewState = SecureMessageModuleState.Activated;
                message.EsigDocumentsState = SecureMessageModuleState.Activated;
                message.SecurePoliciesState = SecureMessageModuleState.Activated;
                message.SecureFilesState = SecureMessageModuleState.Activated;
                message.TrackingState = SecureMessageModuleState.Activated;

                var binding = message.Binding;
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                // popTask stays null when activations already exist; the background task awaits it
                // only when it was started.
                Task popTask = null;
                if (message.UserActivations.Count > 0)
                {
                    logger.Debug("Message already has accounts, don't need to load.");
                }
                else
                {
                    popTask = PopulateAccounts(message, errorHandler);
                }

                message.AllowSwitchToBasic = false;

                // ug starts as Guest. The assignment after this block reads it while the settings
                // task may still be running, so options can start read-only; the task sets
                // CanUserModifyOptions again on the UI thread once the group is known.
                var ug = UserGroupEnum.Guest;
                if (session != null)
                {
                    tasks.Add(Task.Run(async () =>
                    {
                        var settings = await session.GetUserSettingsAsync(CancellationToken.None);
                        // A user group type that doesn't parse is treated as Guest.
                        if (!MelraRia.ClientLib.Extensions.EnumConverter.EnumTryParse(settings.UserGroup.Type, out ug)) // only on message create, no one can change this from web portal.
                        {
                            ug = UserGroupEnum.Guest;
                        }

                        await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                        {
                            message.CanUserModifyOptions = ug == UserGroupEnum.Professional;

                            if (message.CanUserModifyOptions)
                            {
                                logger.Debug("Options set to modifiable because message is new secure and user is professional.");
                            }
                            else
                            {
                                logger.Debug("Options set to read-only because message is new secure but user is guest.");
                            }
                        });
                    }));
                }

                message.CanUserModifyOptions = ug == UserGroupEnum.Professional;

                message.Options.AllowForward = true;
                message.Options.AllowReply = true;
                message.Options.ShareTracking = true;
                message.Options.AllowTracking = true;
                message.Options.AllowReplyAll = true;

                message.Options.IsCompose = true;
                SetModuleExpandedness(message);
                message.TrackingInfo.Method = "Secure Message";
                message.TrackingInfo.StatusEnum = MessageStatusEnum.N;
                message.TrackingInfo.DateCreated = DateTime.Now;

                // only setting this if our original binding was null! (happens when recipients couldnt be found)
                SecureAccountBinding newBinding = null;
                if (binding == null)
                {
                    // figure out pen details based on recipients
                    newBinding = SecureAccountBinding.FromMailItem(mailItem, Guid.Empty);
                }

                // The background task takes the send lock, logs in with newBinding when there was
                // no binding, and returns false when login fails or leaves no portal guid. A false
                // result is not reported to errorHandler; only a faulted task is.
                tasks.Add(AddinModule.CurrentInstance.Runner.RunTaskInBackground<_MailItem, bool>(async mi =>
                {
                    using (message.LockSend())
                    {
                        // Settings are read from the binding held before any login; after a login
                        // they stay null, so e-signature documents are disabled and no branding is
                        // applied on that path.
                        var settings = binding?.ServiceSettings;
                        if (binding == null)
                        {
                            logger.Info("User doesn't have an account for new secure action. Going to auth-ui.");
                            var pane = MessageContentPaneForm.FindContentPane(message);
                            message.Binding = newBinding;
                            if (!await AccountAuthentication.AuthenticateUser(message, newBinding, message.Token, pane))
                            {
                                return false;
                            }

                            if (message.Binding == null || message.Binding.PortalGuid == default(Guid))
                            {
                                return false;
                            }

                            binding = message.Binding;
                            session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                        }

                        var esignatureCompose = settings?.ESignatureCompose;
                        var esigEnabled = esignatureCompose != null && esignatureCompose.Enabled;

                        if (session != null)
                        {
                            // The session's client is fetched and its result discarded before
                            // auto-save is wired and the draft is saved.
                            await session.GetClient();
                        }

                        SetupAutoSaveMessageOptions(message);

                        if (popTask != null)
                        {
                            await popTask;
                        }

                        await AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            if (!esigEnabled)
                            {
                                message.EsigDocumentsState = SecureMessageModuleState.Disabled;
                            }

                            if (settings != null && settings.Branding != null && settings.Branding.PoweredBy.Enabled)
                            {
                                message.PenInfo.PoweredByImageUrl = settings?.Branding?.PoweredBy?.ImageLink;
                            }

                            SaveDraft(mi, message);
                        });

                        // When the message carries a PreCreateTaskId, the event hook is triggered
                        // with it after the draft save; without one only an info line is logged.
                        if (message.PreCreateTaskId != null)
                        {
                            logger.Info("Calling TriggerHook (share file/e-sig doc).");
                            ZendaVoEventHook.TriggerHook(message.PreCreateTaskId, message);
                        }
                        else
                        {
                            logger.Info("There's no PreCreateTaskId. (share file/e-sig doc)");
                        }
                    }

                    // PopulateAccounts always puts the basic pen first, so a single activation
                    // means no account pen is listed; the list is reloaded in that case.
                    if (message.UserActivations.Count == 1)
                    {
                        logger.Info("Reloading accounts after discovery action.");
                        await PopulateAccounts(message, errorHandler);
                    }

                    return true;
                }, mailItem).ContinueWith(t =>
                {
                    // Only a faulted task reaches errorHandler, which receives the task's
                    // AggregateException.
                    if (t.IsFaulted)
                    {
                        errorHandler(t.Exception);
                    }
                }));
            }

            // The change handler is attached and IsReady set before the returned tasks complete.
            AttachChangeHandler(message);

            message.IsReady = true;

            return tasks;
        }

        /// <summary>
        /// Pre-creates the message, logging in and retrying whenever the service returns error 811
        /// (not logged in). Any other service error is rethrown. The loop ends on success, on
        /// another error, when the login is cancelled or fails, or when message.Token is cancelled.
        /// </summary>
        public async Task StartPreCreateWithLogin(SecureMessageViewModel message, MessageActionEnum action,
            string password = null, Guid? parentMessageGuid = null)
        {
            // Expiry becomes settable only when the binding's service settings have MessageExpiry
            // enabled.
            message.Options.CanUserSetExpiry = message.Binding.ServiceSettings?.MessageExpiry?.Enabled == true;

            using (message.LockSend())
            {
                var keepGoing = true;
                while (keepGoing)
                {
                    try
                    {
                        // message.Token is checked at the top of each pass, so cancelling the
                        // message stops the retry loop with OperationCanceledException.
                        message.Token.ThrowIfCancellationRequested();
                        logger.Info("Precreating message.");
                        await StartPreCreate(message, action, password, parentMessageGuid);
                        logger.Info("PreCreate done.");

                        // exit the loop
                        keepGoing = false;
                    }
                    catch (ZendaVoServicesException ex)
                    {
                        // Any other error code is rethrown to the caller: "811" leads to login and
                        // another pass, while for example "907" ends the loop and reaches
                        // SetupForward's error handling.
                        if (ex.Response.ErrorCode != "811")
                        {
                            logger.Info($"PreCreate failed unexpectantly with error code: {ex.Response?.ErrorCode}.");
                            throw;
                        }

                        logger.Info(
                            "Tried PreCreate but user isn't logged in. Trying to log in now.");
                        // No binding is passed to the login here; its result decides whether
                        // another pre-create attempt is made.
                        keepGoing = await AccountAuthentication.AuthenticateUser(message, null, message.Token);
                        logger.Info($"Authenticate result {keepGoing}.");
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes the message's property, attachment and e-signature change events to
        /// MsgPropertyChanged. Each call adds another set of subscriptions, so one change is
        /// handled once per call made; the collection events pass no property name.
        /// </summary>
        private void AttachChangeHandler(SecureMessageViewModel message)
        {
            message.PropertyChanged += (s, e) => MsgPropertyChanged(s as SecureMessageViewModel, e.PropertyName);
            message.AttachmentsChanged += (s, e) => MsgPropertyChanged(s as SecureMessageViewModel);
            message.EsigDocumentsChanged += (s, e) => MsgPropertyChanged(s as SecureMessageViewModel);
        }

        /// <summary>
        /// Saves the draft on change. Property changes count only when the property is marked
        /// TriggersSave; collection changes arrive with a null name and always save. Nothing is
        /// saved once the notification has been sent. Secure messages are also stored in the
        /// session under the mail item's draft key.
        /// </summary>
        private void MsgPropertyChanged(SecureMessageViewModel msg, string propertyName = null)
        {
            if (msg.IsNotificationSent)
            {
                return;
            }

            if (propertyName != null)
            {
                // The property is looked up by name on the message's runtime type; a name with no
                // matching property saves nothing.
                PropertyInfo pinfo =  msg.GetType().Property(propertyName);
                if (pinfo == null)
                {
                    return;
                }

                if (!pinfo.HasAttribute<TriggersSaveAttribute>())
                    return;
            }
            
            // The mail item is fetched through a COM container that is disposed right after the
            // save.
            using (var container = new CComContainer())
            {
                var item = msg.GetMailItem(container);
                SaveDraft(item, msg);
            }

            // Basic pens are saved to the draft cache and the service only; secure pens also have
            // the extracted draft info stored in the account's session.
            if (msg.PenInfo.IsBasic == false)
            {
                IAccountBinding account = null;
                account = msg.PenInfo.Binding ?? msg.Binding;
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(account);
                var info = new SecureMessageDraftInfo(msg.NewMessageDetails.ParentMessageGuid);
                info.Extract(msg);
                // The draft is stored under the key kept on the mail item (see DraftKey.LoadDraft).
                // For a secure pen a null session here would throw.
                session.Store(DraftKey.FromMessage(msg, false), info);
            }
        }

        /// <summary>
        /// Rebuilds message.UserActivations: the basic pen first, then one pen per available
        /// account, each added on the UI thread after that account's portal discovery ends. The pen
        /// whose binding equals message.Binding becomes the current pen. Accounts whose portal is
        /// suspended are left out and the current pen moves off them; other discovery errors go to
        /// errorHandler, yet the pen is still added. The task completes after all discoveries and
        /// their UI steps.
        /// </summary>
        private async Task PopulateAccounts(SecureMessageViewModel message, Action<Exception> errorHandler)
        {
            var basic = ViewModelBase.Clone(PenInformation.BasicNonSecure);
            var binding = message.Binding;
            var bindings = SecureAccountBinding.Available.ToList();
            message.UserActivations.Clear();
            // Each tuple holds the binding, a pen built from its portal guid (in D format), portal
            // user and service guid, and the session for that binding.
            var bindingPenInfos = bindings.Select(b => Tuple.Create(b, new PenInformation
            {
                Binding = b,
                PenGuid = b.PortalGuid.ToString("D"),
                AccountEmailAddress = b.PortalUser,
                PortalUserServiceGuid = b.PortalUserServiceGuid
            }, AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(b))).ToList();
            message.UserActivations.Clear();
            message.UserActivations.Add(basic);
            var bindingFound = false;
            var discoveryTasks = new List<Task>();
            // The loop walks a snapshot because the discovery tasks remove suspended entries from
            // bindingPenInfos while it runs.
            foreach (var bpi in bindingPenInfos.ToArray())
            {
                // Captured per account and read by that account's continuation, which then skips
                // adding the pen.
                var suspended = false;
                var discoveryTask = Task.Run(async () =>
                    {
                        try
                        {
                            var client = await bpi.Item3.GetClient();
                            await PortalInformationRetriever.RetrievePortalInfo(bpi.Item2, client, bpi.Item1,
                                bpi.Item3, CancellationToken.None);
                        }
                        catch (Exception ex)
                        {
                            var portalSuspendedException = ex.GetInnerExceptions()
                                .ToList()
                                .GetFirst<PortalSuspendedException>();
                            if (portalSuspendedException != null)
                            {
                                suspended = true;
                                var suspendedEx = ex.InnerException as PortalSuspendedException;
                                logger.Error(
                                    $"Portal {bpi.Item1.PortalGuid} has status {suspendedEx.Status}. Removing from list.");
                                bindingPenInfos.Remove(bpi);
                                await AddinModule.CurrentInstance.Runner.Run(() =>
                                {
                                    message.UserActivations.Remove(bpi.Item2);
                                    // If the suspended pen was current, the replacement is the
                                    // first default pen, else the first non-basic pen, else the
                                    // first entry, which is the basic pen when no account pen is
                                    // left.
                                    if (message.PenInfo == bpi.Item2)
                                    {
                                        var newActivation = message.UserActivations.FirstOrDefault(p => p.IsDefault) ??
                                                            message.UserActivations.FirstOrDefault(p => !p.IsBasic) ??
                                                            message.UserActivations.FirstOrDefault();
                                        message.PenInfo = newActivation;
                                    }
                                });
                            }
                            else
                            {
                                errorHandler(ex);
                            }
                        }
                    });

                // The continuation runs even when discovery failed, so a pen is still added,
                // unless its portal was found suspended.
                discoveryTasks.Add(discoveryTask.ContinueInUI(t =>
                {
                    if (suspended)
                    {
                        return;
                    }

                    message.UserActivations.Add(bpi.Item2);
                    // The pen whose binding equals the message's binding at the start becomes the
                    // current pen; when the message had no binding, no account pen matches.
                    if (bpi.Item1 == binding)
                    {
                        message.PenInfo = bpi.Item2;
                        bindingFound = true;
                    }
                }));
            }

            await Task.WhenAll(discoveryTasks);

            // A pen already set is kept; only a null PenInfo falls back to the basic pen.
            if (message.PenInfo == null)
            {
                message.PenInfo = basic;
            }

            if (message.NewMessageDetails != null)
            {
                // A parent guid, as set by the reply, reply-all and forward setups, locks both the
                // account choice and the options.
                if (message.NewMessageDetails.ParentMessageGuid != default(Guid))
                {
                    logger.Debug(
                        "Options set to read-only because message has parent (reply/forward/replyall).");
                    message.CanUserChangeActivation = false;
                    message.CanUserModifyOptions = false;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as SetupReply with action S, except that the modules start
        /// NotActivated and are activated after pre-creation, and the background task holds the
        /// send lock across pre-creation and the Outlook-thread step.
        /// </summary>
        internal void SetupReplyAll(_MailItem mailItem, CE2mItem selretecItem, SecureMessageViewModel message,
            SecureMessageViewModel parent)
        {
            if (!parent.IsRetrieved)
            {
                AwaitReady(parent, () =>
                {
                    SetupReplyAll(mailItem, selretecItem, message, parent);
                });
                return;
            }

            SetupExtraEvents(message);

            using (message.LockSend())
            {
                // Recipients are rebuilt from the parent's To and Cc, with the user's own address
                // removed and the original sender added; see ReplaceRecipients.
                ReplaceRecipients(mailItem, selretecItem, EInspectorAction.iaReplyAllMail, parent);
                message.SetEditing(true);
                message.State = PelleMexState.create;
                message.OverviewState = SecureMessageModuleState.NotActivated;
                message.EsigDocumentsState = SecureMessageModuleState.NotActivated;
                message.SecurePoliciesState = SecureMessageModuleState.NotActivated;
                message.SecureFilesState = SecureMessageModuleState.NotActivated;
                message.TrackingState = SecureMessageModuleState.NotActivated;
                message.PenInfo = new PenInformation();
                parent.PenInfo.CopyTo(message.PenInfo);
                message.Binding = parent.Binding; // Used in generating the reply flags in the service
                message.PenInfo.Binding = message.PenInfo.Binding ?? parent.Binding; // Used in generating the reply flags in the service

                message.NewMessageDetails.ParentMessageGuid = parent.MessageGuid;
                message.NewMessageDetails.Action = NewMessageDetailsViewModel.MessageAction.ReplyAll;

                Debug.Assert(parent != null);
                ((ViewModelBase) parent.Options).CopyTo(message.Options);
                message.CanUserModifyOptions = false; // make it readonly, service will continue to use parent message settings
                message.CanUserChangeActivation = false; // do not allow to change account/activation guid
                if (!string.IsNullOrEmpty(parent?.Options?.FyeoUnlockPassword))
                {
                    message.Options.FyeoUnlockPassword = parent.Options.FyeoUnlockPassword;
                }

                // Reply-all copies of the parent's attachments are marked linked and not included
                // and keep the parent's downloading and downloaded states.
                foreach (var attachment in parent.Attachments)
                {
                    var attachmentCopy = new MailAttachment();
                    attachment.CopyTo(attachmentCopy);
                    attachmentCopy.IsLinked = true; // already uploaded in parent
                    attachmentCopy.IsIncluded = false;
                    attachmentCopy.IsCompose = true;
                    attachmentCopy.IsDownloading = attachment.IsDownloading;
                    attachmentCopy.IsDownloaded = attachment.IsDownloaded;

                    PelleMexVMFactory.AssignAttachmentCommands(message, attachmentCopy);

                    message.Attachments.Add(attachmentCopy);
                }

                foreach (var attachment in parent.ESignatureDocuments)
                {
                    var attachmentCopy = new ESignatureAttachmentViewModel();
                    attachment.CopyTo(attachmentCopy);
                    attachmentCopy.IsLinked = true; // already uploaded in parent 
                    attachmentCopy.IsIncluded = false;
                    attachmentCopy.IsCompose = true;
                    attachmentCopy.IsDownloading = attachment.IsDownloading;
                    attachmentCopy.IsDownloaded = attachment.IsDownloaded;
                    PelleMexVMFactory.AssignAttachmentCommands(message, attachmentCopy);
                    message.ESignatureDocuments.Add(attachmentCopy);
                }

                AddinModule.CurrentInstance.Runner.RunTaskInBackground(async mi =>
                {
                    using (message.LockSend())
                    {
                        await StartPreCreateWithLogin(message, MessageActionEnum.S,
                            message.Options.FyeoUnlockPassword, parent.MessageGuid);

                        await AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            SetModuleExpandedness(message);
                            message.OverviewState = SecureMessageModuleState.Activated;
                            message.EsigDocumentsState = SecureMessageModuleState.Activated;
                            message.SecurePoliciesState = SecureMessageModuleState.Activated;
                            message.SecureFilesState = SecureMessageModuleState.Activated;
                            message.TrackingState = SecureMessageModuleState.Activated;
                            SaveDraft(mi, message);
                            message.IsReady = true;
                        });
                    }
                }, mailItem);
            }
        }

        /// <summary>
        /// Chooses which pane sections start expanded from NewMessageDetails.Action. Without
        /// NewMessageDetails, details, attachments and ESO sections open and tracking closes.
        /// Reply, reply-all and forward collapse details and tracking, open attachments, and open
        /// e-signature documents only when the message has any; New and NoChange open details, ESO
        /// and attachments. Reply and reply-all leave IsESOExpanded unchanged.
        /// </summary>
        private void SetModuleExpandedness(SecureMessageViewModel msg)
        {
            var actionType =
                msg.NewMessageDetails?.Action ?? NewMessageDetailsViewModel.MessageAction.NoChange;
            if (msg.NewMessageDetails == null)
            {
                msg.IsAttachmentsExpanded = true;
                msg.IsDetailsExpanded = true;
                msg.IsTrackingExpanded = false;
                msg.IsESOExpanded = true;
                return;
            }

            switch (actionType)
            {
                case NewMessageDetailsViewModel.MessageAction.Forward:
                    msg.IsDetailsExpanded = false;
                    msg.IsTrackingExpanded = false;
                    msg.IsAttachmentsExpanded = true;
                    msg.IsEsignatureDocsExpanded = msg.ESignatureDocuments.Any();
                    msg.IsESOExpanded = false;
                    break;
                case NewMessageDetailsViewModel.MessageAction.Reply:
                    msg.IsDetailsExpanded = false;
                    msg.IsTrackingExpanded = false;
                    msg.IsAttachmentsExpanded = true;
                    msg.IsEsignatureDocsExpanded = msg.ESignatureDocuments.Any();
                    break;
                case NewMessageDetailsViewModel.MessageAction.ReplyAll:
                    msg.IsDetailsExpanded = false;
                    msg.IsTrackingExpanded = false;
                    msg.IsAttachmentsExpanded = true;
                    msg.IsEsignatureDocsExpanded = msg.ESignatureDocuments.Any();
                    break;
                case NewMessageDetailsViewModel.MessageAction.New:
                    msg.IsDetailsExpanded = true;
                    msg.IsESOExpanded = true;
                    msg.IsAttachmentsExpanded = true;
                    msg.IsEsignatureDocsExpanded = false;
                    msg.IsTrackingExpanded = false;
                    break;
                case NewMessageDetailsViewModel.MessageAction.NoChange:
                    msg.IsDetailsExpanded = true;
                    msg.IsESOExpanded = true;
                    msg.IsAttachmentsExpanded = true;
                    msg.IsEsignatureDocsExpanded = false;
                    msg.IsTrackingExpanded = false;
                    break;
            }
        }

        /// <summary>
        /// Puts the message's extracted draft info into the draft cache under the mail item's id,
        /// then saves the message to the service in a task that nobody awaits. The session comes
        /// from the account matching the draft's portal guid and user, falling back to the pen's
        /// binding and then to message.Binding.
        /// </summary>
        private void SaveDraft(_MailItem mailItem, SecureMessageViewModel message)
        {
            var itemId = mailItem.GetTorveliaItemId();
            var info = new SecureMessageDraftInfo(message.NewMessageDetails.ParentMessageGuid);
            info.Extract(message);
            AddinModule.CurrentInstance.DraftCache.Insert(itemId, info);

            IAccountBinding binding = SecureAccountBinding.Get(info.PortalGuid, info.PortalUser) ??
                                      message?.PenInfo?.Binding ?? message.Binding;
            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

            // Failures of the service save stay inside this task and are not seen by the caller.
            Task.Run(async () =>
            {
                var client = await session.GetClient();
                await client.SaveMessage(message);
            });
        }

        /// <summary>
        /// Rewrites the Outlook recipients of a reply, reply-all or forward window from the parent
        /// message. A contact-form rule on selretecItem (non-forward action, secure parent,
        /// non-empty email) replaces every recipient with that one address. Otherwise forward
        /// clears all recipients, reply and reply-all add the original sender to an empty list, and
        /// a non-empty list is rewritten through OutlookRecipientReplacer from the parent's
        /// participants.
        /// </summary>
        private void ReplaceRecipients(_MailItem mailItem, CE2mItem selretecItem, EInspectorAction action,
            SecureMessageViewModel parent)
        {
            using (var container = new CComContainer())
            {
                var parentGuid = parent.MessageGuid.ToString();
                var recipients = container.Add(mailItem.Recipients);
                var binding = parent.PenInfo?.Binding ?? parent.Binding;

                if (action != EInspectorAction.iaForwardMail && parent.IsSecure && selretecItem != null &&
                    selretecItem.hasExtraInfo && selretecItem.contactTagForm != null &&
                    !string.IsNullOrEmpty(selretecItem.contactTagForm.email))
                {
                    logger.Info("InspectorDS.ConfigureDS :: Found reply-to-contact-form rule for msg id '{0}'",
                        selretecItem.msgGUID);
                    // Removal counts down from Count to 1 because Outlook's Recipients collection
                    // is 1-based and removing an entry shifts the ones after it.
                    for (int i = recipients.Count; i > 0; i--)
                    {
                        recipients.Remove(i);
                    }

                    container.Add(recipients.Add(selretecItem.contactTagForm.email));
                    return;
                }

                // The sender is the first participant of type "FR:"; First throws when the parent
                // has no such participant.
                var sender = parent.Participants.First(p => p.RecipientType == "FR:").EmailAddress;
                if (action == EInspectorAction.iaReplayMail || action == EInspectorAction.iaReplyAllMail)
                {
                    // A reply or reply-all with no recipients gets only the original sender and
                    // returns before the replacement steps below.
                    if (recipients.Count == 0)
                    {
                        if (container.Add(recipients.Add(sender)) != null)
                        {
                            logger.Info(
                                $"InspectorDS.ConfigureDS :: Found empty TO for msg id '{parent.MessageGuid}', added original sender '{sender}'");
                        }

                        return;
                    }
                }

                if (action == EInspectorAction.iaForwardMail)
                {
                    // Forward removes the last recipient until none are left, so the forward
                    // starts with no recipients.
                    while (recipients.Count > 0)
                    {
                        recipients.Remove(recipients.Count);
                    }

                    return;
                }

                if (action == EInspectorAction.iaReplayMail)
                {
                    OutlookRecipientReplacer.ReplaceRecipients("replyCheck", recipients, parentGuid, sender,
                        string.Empty);
                    return;
                }

                if (action == EInspectorAction.iaReplyAllMail)
                {
                    // To and Cc are the parent's "TO:" and "CC:" participant addresses joined with
                    // semicolons.
                    var to = string.Join(";",
                        parent.Participants.Where(p => p.RecipientType == "TO:").Select(p => p.EmailAddress).ToArray());
                    var cc = string.Join(";",
                        parent.Participants.Where(p => p.RecipientType == "CC:").Select(p => p.EmailAddress).ToArray());

                    // With no To or Cc, the parent's BCC addresses become the To list. Without BCC
                    // either, no-reply addresses are removed and the method returns when that call
                    // reports true; otherwise it goes on to the replacement with both lists empty.
                    if (string.IsNullOrEmpty(to) && string.IsNullOrEmpty(cc))
                    {
                        var bcc = parent.Participants.Where(p => p.RecipientType == "BCC:")
                            .Select(p => p.EmailAddress).ToArray();
                        if (bcc.Any())
                        {
                            to = string.Join(";", bcc);
                        }
                        else if (OutlookRecipientReplacer.RemoveNoReplyEmailAddresses("replyAllWithoutParentToCc",
                                     binding.ServiceSettings.DoNotReplyEmail, recipients))
                        {
                            return;
                        }
                    }
                    else if (binding != null && !string.IsNullOrEmpty(binding.PortalUser))
                    {
                        // remove our own address and add the original sender
                        int index = -1;
                        if (!string.IsNullOrEmpty(to))
                        {
                            // The first case-insensitive match of the user's own address is cut
                            // out and the list normalized; for example To "A;U" with PortalUser
                            // "U" becomes "A;" before NormalizeCSVList runs. Cc below is handled
                            // the same way.
                            if ((index = to.ToLower().IndexOf(binding.PortalUser.ToLower())) >= 0)
                            {
                                to = to.Remove(index, binding.PortalUser.Length);
                                CUtils.NormalizeCSVList(ref to);
                            }
                        }

                        if (!string.IsNullOrEmpty(cc))
                        {
                            if ((index = cc.ToLower().IndexOf(binding.PortalUser.ToLower())) >= 0)
                            {
                                cc = cc.Remove(index, binding.PortalUser.Length);
                                CUtils.NormalizeCSVList(ref cc);
                            }
                        }

                        // The original sender is always added to To here: alone when To is empty
                        // after the removal, otherwise appended and the list normalized again.
                        if (string.IsNullOrEmpty(to))
                        {
                            to = sender;
                        }
                        else
                        {
                            to = $"{to};{sender}";
                            CUtils.NormalizeCSVList(ref to);
                        }
                    }

                    OutlookRecipientReplacer.ReplaceRecipients("replyAllCheck", recipients, parentGuid, to, cc);
                    return;
                }

                // Reached only for actions other than reply, reply-all and forward; for those,
                // only no-reply addresses are removed from the recipients.
                if (OutlookRecipientReplacer.RemoveNoReplyEmailAddresses("replyAllWithoutParentToCc",
                        binding.ServiceSettings.DoNotReplyEmail, recipients))
                {
                    logger.Warn("RecipientReplaced.RemoveNoReplyEmailAddresses returned true.");
                }
            }
        }
    }
}
