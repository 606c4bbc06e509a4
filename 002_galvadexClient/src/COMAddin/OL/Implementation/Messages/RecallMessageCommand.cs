/*
 * Recalls a secure message from a toolbar command. It resolves the account binding, asks for a
 * recall reason, and posts a recall request through the session's client. It then marks the view
 * model as recalled and patches the client's cached GetMessage response, so later cached reads
 * show the recall status, date and reason. Exceptions are logged and not rethrown, because an
 * async void handler has no caller to receive them.
 */
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using NLog;
using RestSharp;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public class RecallMessageCommand : galvadex.client.OL.OutlookToolbar.Wpf.BasicCommand
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private torvelia.Client.ToolbarUi.SecureMessageViewModel message;
        
        public RecallMessageCommand(SecureMessageViewModel message)
        {
            this.message = message;
        }

        public override async void OnExecute(object parameter)
        {
            try
            {
                COlState.DisableSecWarning();
                // The pen info's binding takes precedence over the message's own. When both are
                // null, the command ends with only a log entry.
                var binding = message.PenInfo?.Binding ?? message.Binding;
                if (binding == null)
                {
                    logger.Error("Cannot find binding for message. Recall failed.");
                    return;
                }
                string sReason;

                // A false result ends the command before any request is sent, so the message and
                // cache stay unchanged.
                if (!MessageRecall.GetRecallReason(out sReason))
                {
                    return;
                }

                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                var client = await session.GetClient();
                var res = await client.ExecuteTaskAsync(new RecallMessage
                {
                    MessageGuid = message.MessageGuid,
                    RecallReason = sReason
                }, Method.POST, System.Threading.CancellationToken.None);
                // The view model is updated once the POST completes without throwing; the recall
                // reason is shown through ErrorMessage.
                message.IsRecalled = true;
                message.ErrorMessage = sReason;
                message.ParticipantsChanged();
                // The cache is keyed by request content, so a fresh GetMessage with the same guid
                // finds the entry, and the modified response is stored back under an equivalent
                // key.
                var cachedResp = client.LookInCache(new GetMessage { MessageGuid = message.MessageGuid });
                cachedResp.RecallDate = DateTime.Now;
                cachedResp.RecallReason = sReason;
                cachedResp.Status = MessageStatusEnum.RECALLED.ToString();
                client.StoreInCache(new GetMessage { MessageGuid = message.MessageGuid }, cachedResp);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Can't recall message. Please try again...");
            }
        }


    }
}
