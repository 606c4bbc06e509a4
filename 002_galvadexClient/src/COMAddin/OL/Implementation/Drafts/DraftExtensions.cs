using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System.Threading;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Drafts
{
    /// <summary>
    /// Common extensions for Draft concept.
    /// </summary>
    public static class DraftExtensions
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Saves changes from message to the secure portal
        /// </summary>
        /// <param name="message"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task ExtractAndSave(this SecureMessageViewModel message, CancellationToken token)
        {
            // Without a bound pen binding there is no session to save through, so the call ends
            // quietly with nothing extracted or sent.
            var binding = message.PenInfo?.Binding;

            if (binding != null)
            {
                var serviceClient = await AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding).GetClient(canAskUserForCredentials: false);

                // Body and recipients are copied from the mail item into NewMessageDetails first,
                // because SaveMessage sends those fields; the changed flag is not used here.
                var hasBodyChanged = message.ExtractBodyAndRecipients();

                // A null response means the message had no portal guid yet, but the log line below
                // is written either way.
                var response = await serviceClient.SaveMessage(message, token);
                logger.Info($"Saved changes to message. {message?.NewMessageDetails?.MessageGuid}");
            }
        }

        /// <summary>
        /// Extracts current values from message and saves them on the provided new message details.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool ExtractBodyAndRecipients(this SecureMessageViewModel message)
        {
            bool bodyChanged;
            using (var container = new CComContainer())
            {
                // The mail item is tied to the container, so both extract calls must stay inside
                // this using block.
                var m = message.GetMailItem(container);
                MessageExtractor.ExtractBodyInto(m, message.NewMessageDetails, out bodyChanged);
                MessageExtractor.ExtractRecipientsInto(m, message.NewMessageDetails, dontSave: false);
            }
            return bodyChanged;
        }

        /// <summary>
        /// Saves use inputs changes already added to the message draft.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="message"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task<SaveMessageResponse> SaveMessage(this ZendaVoClient client, SecureMessageViewModel message, CancellationToken token = default(CancellationToken))
        {
            var messageDetails = message.NewMessageDetails;
            var messageOptions = message.Options;

            // The guid is read again after the pre-create task is awaited, so a guid that task sets
            // is seen by the check below.
            var messageGuid = messageDetails.MessageGuid;
            // Pre-created exists and the message was not save on the portal or started to be saved.
            if (messageGuid == default(System.Guid) && messageDetails.PreCreateTask != null)
            {
                // Just saved, no need to save again.
                var preCreateMessageResponse = await messageDetails.PreCreateTask;
                messageGuid = messageDetails.MessageGuid;
            }

            // Nothing can be saved without a portal guid; callers get null rather than an
            // exception.
            if (messageGuid == default(System.Guid))
            {
                return null;
            }

            // PUT sends every field at once, so recipients, body or options left empty in the
            // details are sent as empty.
            var apiResult = await client.ExecuteTaskAsync<SaveMessageResponse>(new SaveMessage
            {
                MessageGuid = messageDetails.MessageGuid,
                To = messageDetails.To,
                Cc = messageDetails.Cc,
                Bcc = messageDetails.Bcc,
                Body = messageDetails.Body,
                BodyFormat = messageDetails.Format.ToString(),
                ExpiryDate = messageOptions.IsExpirySet ? messageOptions.ExpiryDate : null,
                ExpiryGroup = messageOptions.IsExpirySet ? default(MessageExpiryGroupEnum).ToString() : null,
                MessageOptions = new MessageOptions
                {
                    AllowForward = messageOptions.AllowForward,
                    AllowReply = messageOptions.AllowReply,
                    AllowTracking = messageOptions.AllowTracking,
                    FYEOType = messageOptions.IsFYEO ? "UniquePassword" : (messageOptions.IsConfidential ? "AccountPassword" : "Disabled"),
                    ShareTracking = messageOptions.ShareTracking
                },
                Subject = messageDetails.Subject
            }, RestSharp.Method.PUT, token);


            return apiResult.Response;
        }

        /// <summary>
        /// Loads draft. Throws an exception if message was already send.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="message"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        /// <exception cref="ZendaVoServicesException">Message {0} was already sent.</exception>
        public static async Task<GetMessageResponse> LoadDraft(this ZendaVoClient client, SecureMessageViewModel message, CancellationToken token = default(CancellationToken))
        {
            // The body is not fetched, since only the message status is needed.
            var response = await client.ExecuteTaskAsync<GetMessageResponse>(new GetMessage
            {
                MessageGuid = message.NewMessageDetails.MessageGuid,
                RetrieveBody = false
            }, RestSharp.Method.GET, token, bypassCache: true, cacheResult: true, returnCachedOnFail: false, ignoreApiErrors: false, throwAllErrors: false, skipBeforeAndErrorHandlers: false);

            var responseMessage = response.Response;
            // A message that was already sent cannot be loaded as a draft, so the caller gets a
            // service exception with the AlreadySent code.
            if (responseMessage.Status.EnumEquals(MessageStatusEnum.MESSAGE_SENT))
            {
                throw new ZendaVoServicesException(new ServiceStack.ResponseStatus(ToolbarErrorCodes.AlreadySent.ToString("D"), $"Message {message.NewMessageDetails.MessageGuid} was already sent."), null);
            }
            return responseMessage;
        }
    }
}
