/*
 * Opens an e-signature design page for a secure message's attachment inside the message's content
 * pane, then reloads that attachment's in-place signatures from the server once the page closes.
 * Through the add-in's runner it switches the message to the Override state and locates the pane;
 * it then checks that design is possible, saves the message with a time limit, requires
 * recipients, and builds the design address from a new session guid. Every failure is logged
 * rather than rethrown, and the message's earlier state is always restored at the end.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using RestSharp;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Services;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Panes;

namespace galvadex.Client.COMAddin.OL.Implementation.ESignature
{
    internal class EsigDesignCommand : AsyncCommand
    {
        private readonly MailAttachment attachment;
        private SecureMessageViewModel message;
        private readonly CActivation activation;
        /// <summary>
        /// Decided once in the constructor: any attachment that is not an
        /// ESignatureAttachmentViewModel can never be designed.
        /// </summary>
        private bool isDesignAvailable = true;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public EsigDesignCommand(SecureMessageViewModel message, MailAttachment attachment, CActivation activation)
        {
            this.message = message;
            this.attachment = attachment;
            this.activation = activation;

            ESignatureAttachmentViewModel esigViewModel = attachment as ESignatureAttachmentViewModel;
            if (esigViewModel != null)
            {
                isDesignAvailable = esigViewModel.IsDesignAvailable;
            }
            else
            {
                isDesignAvailable = false;
            }
        }

        public override async Task OnExecuteAsync(object arg)
        {
            // Kept so the finally block can put the state back; it stays Undefined if the first
            // runner call fails before reading it.
            var initialState = PelleMexState.Undefined;
            try
            {
                MessageContentPaneForm contentPane = null;

                await AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    initialState = this.message.State;
                    this.message.State = PelleMexState.Override;
                    contentPane = MessageContentPaneForm.FindContentPane(this.message);
                });

                string fileExtension;

                // Returning here still runs the finally block, so the Override state is undone.
                if (!isDesignAvailable)
                {
                    // For "Report.PDF" this gives ".pdf"; "unknown" is used only when GetExtension
                    // yields null. The resource texts are joined without spaces here.
                    fileExtension = Path.GetExtension(attachment.FullPath)?.ToLower() ?? "unknown";
                    Dialogs.ToolbarMessage.ShowOk($"{MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.PREFIX_CONTENT]}{fileExtension}{MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.POSTFIX_CONTENT]}",
                        MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.TITLE]);
                    return;
                }

                // The save is cancelled if it takes longer than 30 seconds.
                var token = new CancellationTokenSource(TimeSpan.FromSeconds(30));
                await this.message.ExtractAndSave(token.Token);

                // Reaching this point means isDesignAvailable was true, which the constructor sets
                // only for this type, so the cast is not null.
                var esigViewModel = attachment as ESignatureAttachmentViewModel;

                if (!esigViewModel.IsDesignable)
                {
                    // Substring(1) drops the dot, so "contract.docx" becomes "DOCX", and this text
                    // is padded with spaces.
                    fileExtension = Path.GetExtension(esigViewModel.FullPath).Substring(1).ToUpper();
                    Dialogs.ToolbarMessage.ShowOk($"{MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.PREFIX_CONTENT]} {fileExtension} {MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.POSTFIX_CONTENT]}",
                        MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.TITLE]);
                    return;
                }

                // Design needs at least one To recipient.
                if (message.NewMessageDetails.To.Count == 0)
                {
                    Dialogs.ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.NO_RECIPIENTS_ERROR.MESSAGE],
                        MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DESIGN.NO_RECIPIENTS_ERROR.TITLE]);
                    return;
                }

                // The pen info's binding takes priority over the message's own binding.
                var binding = this.message.PenInfo?.Binding ?? this.message.Binding;
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                // A fresh session guid is placed into the design address for this page only.
                Guid sessionGuid = await session.GetNewSessionGuid(CancellationToken.None);
                var serviceSettings = binding.ServiceSettings;
                var serviceUrl = serviceSettings.WebAppLink;
                var designPage = new DesignEsignaturePage();

                // The await lasts until the page's close command sets the result, so the
                // signatures below are fetched only after the user leaves the designer.
                await contentPane.Show<bool>(source =>
                {
                    designPage.Start(attachment.GetEsigDesignUri(serviceUrl, message.NewMessageDetails.MessageGuid, sessionGuid),((SecureAccountBinding)binding).GetKey(), attachment.DisplayName);
                    designPage.CloseCommand = new SimpleCommand(() =>
                    {
                        source.SetResult(true);
                    });
                    return designPage;
                }, false, message.Token);

                // The message's own client is preferred, with the session's client as the
                // fallback.
                var client = (await message.GetClient() ?? await session.GetClient());

                var response = await client.ExecuteTaskAsync<GetDraftESignaturesResponse>(new GetDraftESignatures
                {
                    AttachmentGuid = attachment.AttachmentGuid
                }, Method.GET, System.Threading.CancellationToken.None);

                // The server's list replaces the attachment's signatures as a whole.
                attachment.InPlaceSignatures = response.Response.Signatures;
            }
            catch (Exception ex)
            {
                // Errors, including a timed-out save, end here; the command finishes without
                // throwing.
                logger.Error(ex, "EsigDesign failed.");
            }
            finally
            {
                // Restored through the runner, matching how the state was changed at the start.
                await AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    if (message != null)
                    {
                        message.State = initialState;
                    }
                });
            }
        }
    }
}
