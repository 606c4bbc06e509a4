/*
 * Retrieves secure messages from the portal through the session client of the message's bound
 * account and fills the pane's SecureMessageViewModel. RetrieveMessage resolves the binding and
 * client, chooses the password, sends GetMessage, then in one UI-thread step Fill copies the
 * response into the model and WriteToMailItem puts the body into the Outlook item, after which
 * UpdateTrackingAsync can mark the participants' actions. Static helpers find which account can
 * read a message, retrieve again every open message of an account, and copy one retrieval to the
 * other open windows of the same message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using galvadex.Client.COMAddin.OL.Implementation.Reading;
using galvadex.Client.COMAddin.OL.Implementation.SecureAttachments;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.Client.COMAddin.OL.ViewModels;
using Microsoft.Office.Interop.Outlook;
using NLog;
using RestSharp;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// Fetches a secure message from the portal of its account (GET /v1/messages/{guid}) and fills
    /// the pane's view model with it (sender and recipients, body, options, tracking and attachments),
    /// then writes the body into the message's Outlook item and marks the model ready.
    /// FYEO and confidential messages need the unlock password, sent as the x-sm-password header;
    /// a missing or wrong password comes back as the service's error and is thrown to the caller.
    /// </summary>
    public class MessageRetriever
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Retrieves the message <paramref name="msg"/>.MessageGuid and fills <paramref name="msg"/>.
        /// </summary>
        /// <param name="msg">View model with MessageGuid and Binding (or PenInfo.Binding) set.</param>
        /// <param name="password">FYEO/confidential password typed by the user; null uses the one
        /// already unlocked for this message, if any.</param>
        /// <param name="token">Cancels the retrieval (e.g. the user selected another item).</param>
        /// <param name="bypassCache">Ask the portal even when a cached copy exists.</param>
        /// <param name="updateTracking">Also load the recipients' tracking.</param>
        /// <param name="client">Client to use; null takes the binding's session client.</param>
        /// <returns>True when the message was retrieved.</returns>
        public async Task<bool> RetrieveMessage(SecureMessageViewModel msg, string password = null, CancellationToken token = default(CancellationToken),
            bool bypassCache = false, bool updateTracking = true, ZendaVoClient client = null)
        {
            // An item without a guid returns false before the binding or session is looked up, so
            // it never reaches the blocked-account or missing-session exceptions.
            if (msg.MessageGuid == Guid.Empty)
            {
                logger.Warn("Message has no message guid; nothing to retrieve.");
                return false;
            }

            // GetBinding throws for a blocked account and GetClient for an account without a
            // session; both exceptions reach the caller before any request is sent.
            var binding = GetBinding(msg);
            client = client ?? await GetClient(binding);
            // Checked after awaiting the client, so a retrieval cancelled meanwhile stops before
            // the request goes out.
            token.ThrowIfCancellationRequested();

            // The stored unlock password is kept encrypted and is only decrypted when no password
            // was typed, so a typed password always takes precedence.
            if (string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(msg.Options?.FyeoUnlockPassword))
            {
                password = CCryptoEngine.Decrypt(msg.Options.FyeoUnlockPassword);
            }

            if (!string.IsNullOrEmpty(password))
            {
                // This assignment comes before the request below is built, so
                // UnlockPasswordIfNeeded(msg) is evaluated after the password is on the options.
                msg.Options.FYEOUniquePassword = password;
            }

            logger.Info($"Retrieving message {msg.MessageGuid}.");
            var result = await client.ExecuteTaskAsync(new GetMessage
            {
                MessageGuid = msg.MessageGuid
            }, Method.GET, token, bypassCache, AttachmentRetriever.UnlockPasswordIfNeeded(msg));
            token.ThrowIfCancellationRequested();

            // A null response returns false with the model unchanged, IsReady included.
            var response = result.Response;
            if (response == null)
            {
                return false;
            }

            await MessageComposer.CopyLoadedMessage(msg, response);
            // Fill, the mail-item write and IsReady run in one UI-thread call, so IsReady turns
            // true only after the model and the item are both filled.
            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
            {
                Fill(msg, response, binding);
                if (msg.HasMailItem())
                {
                    using (var cc = new CComContainer())
                    {
                        var mailItem = msg.GetMailItem(cc);
                        // The item is registered with its model before the body is written into
                        // it.
                        AddinModule.CurrentInstance.RetrievedMessages.Add(mailItem, msg);
                        WriteToMailItem(msg, mailItem, binding);
                    }
                }

                // IsReady is set even when the model has no Outlook item.
                msg.IsReady = true;
            });

            // Only a value of true loads tracking; unlike UpdateTracking, any failure here
            // propagates to the caller after the message is already shown.
            if (updateTracking && msg.Options.AllowTracking == true)
            {
                await UpdateTrackingAsync(msg, client, bypassCache, token);
            }

            logger.Info($"Retrieved message {msg.MessageGuid}.");
            return true;
        }

        /// <summary>
        /// Loads the recipients' tracking (retrieved, opened, replied, forwarded, printed, deleted)
        /// into the participants of an already filled message. Failures are logged only: the
        /// message itself stays shown.
        /// </summary>
        public void UpdateTracking(SecureMessageViewModel msg, bool bypassCache)
        {
            // Runs in the background and returns at once; errors, including cancellation through
            // msg.Token, are logged and never thrown.
            Task.Run(async () =>
            {
                try
                {
                    var client = await GetClient(GetBinding(msg));
                    await UpdateTrackingAsync(msg, client, bypassCache, msg.Token);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, $"Cannot load tracking of message {msg.MessageGuid}.");
                }
            });
        }

        /// <summary>
        /// Checks the secure-message X-headers of the message's mail item (or of <paramref name="mailItem"/>):
        /// fills a missing MessageGuid from X-Secure-Message-Id and a missing account from
        /// X-Secure-Message-PortalId/-PortalUser, when such an account is bound here.
        /// </summary>
        public void CheckMessageHeader(SecureMessageViewModel msg, _MailItem mailItem, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            using (var cc = new CComContainer())
            {
                // An item taken from the model is added to cc and released at the end of the using
                // block; an item passed in by the caller is not.
                mailItem = mailItem ?? msg.GetMailItem(cc);
                if (mailItem == null)
                {
                    return;
                }

                var headers = mailItem.GetXHeaders("X-Secure-Message-Id", "X-Secure-Message-PortalId", "X-Secure-Message-PortalUser");
                headers.TryGetValue("X-Secure-Message-Id", out var messageId);
                headers.TryGetValue("X-Secure-Message-PortalId", out var portalId);
                headers.TryGetValue("X-Secure-Message-PortalUser", out var portalUser);

                // A guid already on the model is never overwritten; a missing header gives null,
                // which TryParse rejects, so the guid stays empty.
                if (msg.MessageGuid == Guid.Empty && Guid.TryParse(messageId, out var messageGuid))
                {
                    msg.MessageGuid = messageGuid;
                }

                // The account is replaced only when the model has no pen info, a basic one or no
                // binding, and both headers are valid; Get returning null leaves the model's
                // account as it was.
                if ((msg.PenInfo == null || msg.PenInfo.IsBasic || msg.PenInfo.Binding == null)
                    && Guid.TryParse(portalId, out var portalGuid) && !string.IsNullOrEmpty(portalUser))
                {
                    var binding = SecureAccountBinding.Get(portalGuid, portalUser);
                    if (binding != null)
                    {
                        msg.Binding = binding;
                        msg.PenInfo = binding.ToViewModel();
                    }
                }
            }
        }

        /// <summary>
        /// Shows a plain (non-secure) message: basic account, reading state, participants from the item.
        /// </summary>
        public void SetupBasicRead(SecureMessageViewModel msg)
        {
            msg.SetBasic();
            msg.IsReading = true;
            msg.IsRetrieved = false;
            msg.SetReading();
            using (var cc = new CComContainer())
            {
                var mailItem = msg.GetMailItem(cc);
                if (mailItem != null)
                {
                    msg.Subject = mailItem.Subject;
                    PrepopulateParticipants(mailItem, msg);
                }
            }
        }

        /// <summary>
        /// Retrieves again every open message (not being composed) of the account, after the
        /// account was unblocked or logged in.
        /// </summary>
        public static async Task RetrieveAll(string portalUser, string portalGuid)
        {
            // ToList takes a snapshot, so messages opened or closed during the awaits below do not
            // change the loop; matches on account address and portal guid ignore case.
            var messages = SecureMessageViewModel.All
                .Where(m => m.MessageGuid != Guid.Empty && !m.IsEditing)
                .Where(m => string.Equals(m.PenInfo?.AccountEmailAddress, portalUser, StringComparison.OrdinalIgnoreCase)
                            && string.Equals(m.PenInfo?.PenGuid, portalGuid, StringComparison.OrdinalIgnoreCase))
                .ToList();

            var retriever = new MessageRetriever();
            foreach (var message in messages)
            {
                try
                {
                    // Messages are retrieved one after another with the cache bypassed; a failure,
                    // including a cancelled token, is logged and the loop moves on.
                    await retriever.RetrieveMessage(message, null, message.Token, true, true, null);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, $"Cannot retrieve message {message.MessageGuid} again.");
                }
            }
        }

        /// <summary>
        /// Finds which bound account can read the message: asks each activated, unblocked account's
        /// portal for its summary. Null when none can.
        /// </summary>
        public static async Task<Tuple<MessageSummary, SecureAccountBinding>> FindMessageSummary(Guid messageGuid)
        {
            // Accounts are asked in the order of All, and the first one that returns a response
            // wins.
            foreach (var binding in SecureAccountBinding.All.Where(b => b.IsActivated && !b.IsBlocked).ToList())
            {
                try
                {
                    var client = await GetClient(binding);
                    // RetrieveBody false asks only for the summary, which is why the response is
                    // cast to MessageSummary.
                    var result = await client.ExecuteTaskAsync(new GetMessage
                    {
                        MessageGuid = messageGuid,
                        RetrieveBody = false
                    }, Method.GET, CancellationToken.None);
                    if (result?.Response != null)
                    {
                        return Tuple.Create((MessageSummary)result.Response, binding);
                    }
                }
                catch (Exception ex)
                {
                    // Logged at Debug only, since most accounts are expected to have no access to
                    // a given message.
                    logger.Debug(ex, $"Message {messageGuid} not found through {binding.PortalUser}.");
                }
            }

            return null;
        }

        /// <summary>
        /// The other open view models of the same message (in other windows).
        /// </summary>
        public static IEnumerable<SecureMessageViewModel> GetOtherInstances(SecureMessageViewModel msg)
        {
            // ReferenceEquals leaves out the model itself; the list is materialised so later
            // changes to the open set do not affect it.
            return msg.FindOthersOpen().Where(other => !ReferenceEquals(other, msg)).ToList();
        }

        /// <summary>
        /// Copies what the retrieval of <paramref name="msg"/> brought (content, options, unlock
        /// state) to the other open instances of the same message.
        /// </summary>
        public static void UpdateOtherInstances(SecureMessageViewModel msg, IEnumerable<SecureMessageViewModel> others)
        {
            foreach (var other in others)
            {
                other.Details.Sender = msg.Details.Sender;
                other.Details.Body = msg.Details.Body;
                other.Details.BodyFormat = msg.Details.BodyFormat;
                other.Options.FyeoUnlockPassword = msg.Options.FyeoUnlockPassword;
                other.Options.FYEOUniquePassword = msg.Options.FYEOUniquePassword;
                other.Options.FYEOStatus = msg.Options.FYEOStatus;
                other.IsRetrieved = msg.IsRetrieved;
                other.IsRecalled = msg.IsRecalled;
                other.RecallReason = msg.RecallReason;

                // The participant objects are added as they are, so the instances share them, and
                // a tracking mark set on one shows in every window.
                other.ClearParticipants();
                foreach (var p in msg.Participants)
                {
                    other.Participants.Add(p);
                }

                // Attachments, unlike participants, are copied into new objects so each one gets
                // commands bound to its own model.
                other.Attachments.Clear();
                foreach (var a in msg.Attachments)
                {
                    var copy = new MailAttachment();
                    a.CopyTo(copy);
                    PelleMexVMFactory.AssignAttachmentCommands(other, copy, null);
                    other.Attachments.Add(copy);
                }

                other.ESignatureDocuments.Clear();
                foreach (var d in msg.ESignatureDocuments)
                {
                    var copy = new ESignatureAttachmentViewModel();
                    d.CopyTo(copy);
                    PelleMexVMFactory.AssignAttachmentCommands(other, copy, null);
                    other.ESignatureDocuments.Add(copy);
                }

                // An unlock is only spread when true; a locked source never locks the others
                // again.
                if (msg.IsFyeoUnlocked == true)
                {
                    other.UnlockFyeo();
                }
            }
        }

        /// <summary>
        /// Fills the participants from the Outlook item alone (sender as "FR:", then its To, Cc and
        /// Bcc recipients), so they show before or without a retrieval.
        /// </summary>
        public static void PrepopulateParticipants(_MailItem mailItem, SecureMessageViewModel message)
        {
            message.ClearParticipants();
            // The sender goes first with "FR:", the type that UpdateTrackingAsync skips.
            message.Participants.Add(new PelleMexParticipant
            {
                RecipientType = "FR:",
                Name = mailItem.SenderName,
                EmailAddress = mailItem.SenderEmailAddress
            });

            using (var cc = new CComContainer())
            {
                var recipients = cc.Add(mailItem.Recipients);
                // Outlook's Recipients collection is 1-based, so i runs from 1 to Count inclusive;
                // each recipient is added to cc so it is released with the collection.
                for (var i = 1; i <= recipients.Count; i++)
                {
                    var recipient = cc.Add(recipients[i]);
                    message.Participants.Add(new PelleMexParticipant
                    {
                        RecipientType = ExtraMailItemEvents.OlToRecipientType((OlMailRecipientType)recipient.Type),
                        Name = recipient.Name,
                        EmailAddress = recipient.Address
                    });
                }
            }

            // Raised once after all participants are added rather than for each one.
            message.ParticipantsChanged();
        }

        private static SecureAccountBinding GetBinding(SecureMessageViewModel msg)
        {
            // The model's own binding is preferred over the pen info's; the blocked check then
            // runs on whatever CheckBinding returns.
            var binding = WpfPelleMexControl.CheckBinding((msg.Binding ?? msg.PenInfo?.Binding) as SecureAccountBinding);
            if (binding.IsBlocked)
            {
                throw new MessageRetrieverException(ToolbarErrorCodes.CannotRetrieveBlockedActivation);
            }

            return binding;
        }

        private static async Task<ZendaVoClient> GetClient(SecureAccountBinding binding)
        {
            // Without a session for the account, retrieval is refused with
            // CannotRetrievePreActivation before any client is created.
            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
            if (session == null)
            {
                throw new MessageRetrieverException(ToolbarErrorCodes.CannotRetrievePreActivation);
            }

            return await session.GetClient();
        }

        /// <summary>
        /// Writes the retrieved body into the Outlook item under the notification's signature, keeping
        /// that notification in the session for StoreKeeper and MessageHiding; an item without one
        /// (a synced sent item) gets a signature made for the message. Marks the retrieval date.
        /// </summary>
        private static void WriteToMailItem(SecureMessageViewModel msg, _MailItem mailItem, SecureAccountBinding binding)
        {
            // The format and notification body are captured only the first time; later calls keep
            // them even after the item's body has been replaced with the secure content, so the
            // notification is never overwritten by the retrieved body.
            var html = msg.IsNotificationHtml ?? mailItem.BodyFormat == OlBodyFormat.olFormatHTML;
            msg.IsNotificationHtml = html;
            msg.NotificationBody = msg.NotificationBody ?? (html ? mailItem.HTMLBody : mailItem.Body);
            // An item still carrying the notification's data hands the notification text and
            // participants to the session; an item without it gets a new signature from MakeE2k
            // instead.
            if (msg.GetOriginalE2k() != null)
            {
                AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding)?.SetNotificationText(msg.MessageGuid, msg.NotificationBody,
                    html ? NotificationFormat.Html : NotificationFormat.Text,
                    msg.Participants.Select(p => new MessageParticipant { ParticipantType = p.RecipientType, Name = p.Name, EmailAddress = p.EmailAddress }));
                // The item's body is only changed when the portal returned a body.
                if (msg.Details.Body != null)
                {
                    msg.UpdateMailItem(mailItem);
                }
            }
            else if (msg.Details.Body != null)
            {
                COlUIHandler.UpdateMailItemBody(mailItem, null, msg.Details.Body,
                    msg.Details.BodyFormat == MessageBodyFormatEnum.Html ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain,
                    msg.MakeE2k(Ee2mRetrievalStatus.rsRetrieved));
            }

            // The retrieval date is stamped on every write, in UTC with the round-trip "o" format.
            msg.SetXHeader(mailItem, XHeaders.RetrievedDate, DateTime.UtcNow.ToString("o"));
        }

        /// <summary>
        /// Copies the portal's answer into the view model (UI thread).
        /// </summary>
        private static void Fill(SecureMessageViewModel msg, GetMessageResponse resp, SecureAccountBinding binding)
        {
            // An existing binding on the model is kept; the one used for this retrieval only fills
            // a gap.
            msg.Binding = msg.Binding ?? binding;
            msg.Subject = resp.Subject;
            msg.Details.Sender = resp.Sender?.Email;
            msg.Details.Body = resp.Body;
            // A format text that does not parse leaves the model's earlier body format in place.
            if (EnumConverter.EnumTryParse(resp.BodyFormat, out MessageBodyFormatEnum bodyFormat))
            {
                msg.Details.BodyFormat = bodyFormat;
            }

            // A null expiry date is never expired; the date is compared against UTC time.
            msg.IsExpired = resp.ExpiryDate != null && resp.ExpiryDate < DateTime.UtcNow;
            msg.HasAccess = resp.HasAccess;

            msg.TrackingInfo.MessageId = resp.Guid.ToString();
            // Either a recall date or a tracking status already showing a recall marks the message
            // recalled; the reason becomes an empty string rather than null.
            msg.IsRecalled = resp.RecallDate != null || msg.TrackingInfo.StatusEnum == MessageStatusEnum.RECALLED;
            msg.RecallReason = resp.RecallReason ?? string.Empty;

            // Participants are rebuilt in the order sender, To, Cc, Bcc, and a null list adds
            // nobody.
            msg.ClearParticipants();
            if (resp.Sender != null)
            {
                msg.Participants.Add(ToParticipant(resp.Sender, "FR:"));
            }
            foreach (var user in resp.To ?? new List<User>())
            {
                msg.Participants.Add(ToParticipant(user, "TO:"));
            }
            foreach (var user in resp.Cc ?? new List<User>())
            {
                msg.Participants.Add(ToParticipant(user, "CC:"));
            }
            foreach (var user in resp.Bcc ?? new List<User>())
            {
                msg.Participants.Add(ToParticipant(user, "BCC:"));
            }
            msg.ParticipantsChanged();

            // With no binding or settings the URL is null, and every attachment below gets that
            // null URL.
            var serviceUrl = binding?.ServiceSettings?.WebAppLink;
            msg.Attachments.Clear();
            msg.ESignatureDocuments.Clear();
            foreach (var summary in resp.Attachments ?? new List<AttachmentSummary>())
            {
                // Attachments needing an e-signature become e-signature models and go to
                // ESignatureDocuments; all others go to Attachments.
                MailAttachment attachment = summary.ESignatureRequired
                    ? new ESignatureAttachmentViewModel(serviceUrl)
                    : new MailAttachment { ServiceUrl = serviceUrl };
                attachment.AttachmentGuid = summary.Guid;
                attachment.MessageGuid = resp.Guid;
                attachment.DisplayName = summary.FileName;
                attachment.Size = summary.FileSize;
                attachment.Status = summary.Status;
                attachment.UploadedBy = summary.UploadedBy;
                // Upload dates are shown in local time, while the deadline is copied unchanged.
                attachment.UploadedOn = summary.UploadDate.ToLocalTime();
                attachment.Format = summary.OriginalFileExtension;
                attachment.Deadline = summary.ESignatureDeadline;
                attachment.IsActive = true;
                attachment.IsLinked = true;
                attachment.IsIncluded = true;
                // Each attachment takes the message's recall state, set just above in this same
                // fill.
                attachment.IsRecalled = msg.IsRecalled;
                PelleMexVMFactory.AssignAttachmentCommands(msg, attachment, null);

                if (attachment is ESignatureAttachmentViewModel esig)
                {
                    msg.ESignatureDocuments.Add(esig);
                }
                else
                {
                    msg.Attachments.Add(attachment);
                }
            }

            msg.HasAttachments = msg.Attachments.Any();
            msg.HasEsigDocuments = msg.ESignatureDocuments.Any();
            // Download-all only shows for two or more files: a single attachment gives false.
            msg.ShowDownloadAll = msg.Attachments.Count > 1;
            msg.ShowDownloadAllEsigs = msg.ESignatureDocuments.Count > 1;

            msg.HeaderState = SecureMessageModuleState.Activated;
            msg.SecurePoliciesState = SecureMessageModuleState.Activated;
            // The files and e-signature sections are only activated when they have content; the
            // header and policies always are.
            msg.SecureFilesState = msg.HasAttachments ? SecureMessageModuleState.Activated : SecureMessageModuleState.NotActivated;
            msg.EsigDocumentsState = msg.HasEsigDocuments ? SecureMessageModuleState.Activated : SecureMessageModuleState.NotActivated;

            msg.IsRetrieved = true;
            msg.IsReading = true;
            msg.SetReading();
        }

        private static PelleMexParticipant ToParticipant(User user, string type)
        {
            // Empty first and last names give " ", which Trim turns into an empty string, so the
            // email address is shown as the name.
            var name = $"{user.FirstName} {user.LastName}".Trim();
            return new PelleMexParticipant
            {
                RecipientType = type,
                UserGuid = user.Guid,
                Name = string.IsNullOrEmpty(name) ? user.Email : name,
                EmailAddress = user.Email
            };
        }

        /// <summary>
        /// GET /v1/tracking/message/search for the message and marks each participant's actions.
        /// </summary>
        private static async Task UpdateTrackingAsync(SecureMessageViewModel msg, ZendaVoClient client, bool bypassCache, CancellationToken token)
        {
            var result = await client.ExecuteTaskAsync(new SearchMessageTracking
            {
                Filter = new MessageTrackingFilter { MessageGuids = new List<Guid> { msg.MessageGuid } }
            }, Method.GET, token, bypassCache);
            // A null result or response becomes an empty list, so every recipient is still marked
            // tracked, just with no actions.
            var details = result?.Response?.Results ?? new List<TrackingDetail>();

            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
            {
                // The sender is skipped, and records are matched to a recipient by email address,
                // ignoring case.
                foreach (var participant in msg.Participants.Where(p => p.RecipientType != "FR:"))
                {
                    var mine = details.Where(d => string.Equals(d.ActorUserEmail, participant.EmailAddress, StringComparison.OrdinalIgnoreCase)).ToList();
                    participant.IsTracked = true;
                    // The recipient's retrieval is the open in the pane; a later review keeps its own date.
                    SetAction(mine, "MessageReceived", d => { participant.IsRetrieved = participant.IsOpened = true; participant.ReceivedAt = participant.OpenedAt = d; });
                    // This runs after MessageReceived, so the earliest review date, when one
                    // exists, replaces the opened date set from the retrieval.
                    SetAction(mine, "MessageReviewed", d => { participant.IsOpened = true; participant.OpenedAt = d; });
                    SetAction(mine, "MessageReplied", d => { participant.IsReplied = true; participant.RepliedAt = d; });
                    SetAction(mine, "MessageForwarded", d => { participant.IsForwarded = true; participant.ForwardedAt = d; });
                    SetAction(mine, "MessagePrinted", d => { participant.IsPrinted = true; participant.PrintedAt = d; });
                    SetAction(mine, "MessageDeleted", d => { participant.IsDeleted = true; participant.DeletedAt = d; });
                }
            });
        }

        private static void SetAction(IEnumerable<TrackingDetail> details, string type, Action<DateTime> set)
        {
            // Only the earliest record of the type counts; with none, nothing is set, and flags
            // set by an earlier pass are never cleared to false.
            var first = details.Where(d => d.TrackingType == type).OrderBy(d => d.Date).FirstOrDefault();
            if (first != null)
            {
                set(first.Date.ToLocalTime());
            }
        }
    }
}
