/*
 * Runs retrieval of one secure message and turns zendavo service failures into user-facing error
 * handling. Each execution uses a new MessageRetriever. When it throws, the exception tree is
 * searched for the first ZendaVoServicesException. The activation matching the message's pen info
 * is then looked up, so the error handler gets the message, the error and the account context
 * together.
 */
using torvelia.Client.ToolbarUi;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Panes;
using Microsoft.Office.Interop.Outlook;
using RestSharp;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public class RetrieveMessageCommand : AsyncCommand
    {
        readonly SecureMessageViewModel message;
        /// <summary>
        /// A single handler instance is created per command and reused across every execution of
        /// it.
        /// </summary>
        private WpfPelleMexControlErrorHandler errorHandler = new WpfPelleMexControlErrorHandler();
        public RetrieveMessageCommand(SecureMessageViewModel message)
        {
            this.message = message;
        }

        public override async Task OnExecuteAsync(object parameter)
        {
            try
            {
                var retriever = new MessageRetriever();
                // Any exception here, including one wrapped inside an aggregate, reaches the catch
                // below, which looks through the inner exceptions.
                await retriever.RetrieveMessage(message);
            }
            catch (Exception ex)
            {
                // Only zendavo service errors are turned into UI handling; anything else
                // is rethrown to the caller.
                var smsEx = ex.GetInnerExceptions().ToList().TakeFirst<ZendaVoServicesException>();
                if (smsEx == null)
                {
                    throw;
                }


                // Null-conditional access lets a missing message or pen info yield a null
                // activation, which HandleError then receives as is.
                string activationGuid = message?.PenInfo?.ActivationGuid;
                CActivation activation = null;
                if (activationGuid != null)
                    activation = CConfig.GetActivationByGUID(activationGuid);
                // The service reports the error code as a string; a non-numeric code is handled
                // as the general error 0.
                errorHandler.HandleError(int.TryParse(smsEx.Response.ErrorCode, out var serviceErrorCode) ? serviceErrorCode : 0,
                    new WpfPelleMexControlErrorHandler.ErrorData { Error = smsEx, Message = message, Activation =activation});
            }
        }
    }
}
