/*
 * Opens a preview of a mail attachment, either as a review-and-sign page inside the message
 * content pane or, for older servers, in the external browser. Execution first checks
 * availability, then on the add-in runner saves the message state, sets it to Previewing and finds
 * the content pane. It then gets a session GUID and a client from the account binding. On API 6.5
 * or later, FYEO or confidential messages first request a download token, and the page's sign and
 * decline callbacks refresh signatures through SignatureUpdater before completing the pane's
 * result. The saved state is put back once either path finishes normally.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.SecureAttachments;
using galvadex.Client.COMAddin.OL.Panes;
using torvelia.Client.ToolbarUi;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using RestSharp;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using System.Windows;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;
using torvelia.Client.ToolbarUi.Resources;

namespace galvadex.Client.COMAddin.OL.Implementation.ESignature
{
    public class ShowPreview2Command : AsyncCommand
    {

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly MailAttachment vm;
        private readonly SecureMessageViewModel msg;
        private readonly SecureAccountBinding binding;
        /// <summary>
        /// A single updater instance serves both the sign and the decline callbacks.
        /// </summary>
        private SignatureUpdater sigUpdater = new SignatureUpdater();

        public ShowPreview2Command(SecureMessageViewModel message, MailAttachment viewModel)
        {
            vm = viewModel;
            msg = message;

            // Prefers the message's own binding when it is a SecureAccountBinding and otherwise
            // builds one from the attachment's BindingKey.
            binding = (message.Binding as SecureAccountBinding) ?? SecureAccountBinding.FromKey(viewModel.BindingKey);
            // Because && binds tighter than ||, this reads as (not expired and deadline not
            // passed) or sender is the portal user, so the sender keeps access after expiry.
            IsAvailable = !msg.IsExpired && !vm.IsDeadlinePassed || msg?.Details.Sender == msg.Binding?.PortalUser;
        }


        /// <summary>
        /// Builds the command from a binding alone, leaving msg null.
        /// </summary>
        public ShowPreview2Command(
            SecureAccountBinding binding,
            MailAttachment viewModel)
        {
            vm = viewModel;
            msg = null;
            this.binding = binding;
        }


        public override async Task OnExecuteAsync(object arg)
        {

            // Unavailable commands show the no-access notice in place of any preview.
            if (!IsAvailable)
            {
                AbstractDownloadAttachmentCommand.ShowNoAccess(msg, vm);
                return;
            }

            var initialState = PelleMexState.Default;

            try
            {
                MessageContentPaneForm contentPane = null;

                // The state read, the state change and the pane lookup run in one runner call, so
                // the previous state is captured before it becomes Previewing.
                await AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    initialState = msg.State;
                    msg.State = PelleMexState.Previewing;
                    contentPane = MessageContentPaneForm.FindContentPane(msg);
                });

                string uri;

                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                // A fresh session GUID in "D" format (hyphenated) becomes part of the preview URI.
                var id = (await session.GetNewSessionGuid(CancellationToken.None)).ToString("D");

                // Uses the message's client when there is a message, otherwise asks the session
                // for one.
                var client = await msg?.GetClient() ?? await session.GetClient(true, false);


                //In 6.5, download token is required for confidential attachments
                //Motive is to protect the action
                if (client.Status.TestApiVersion(6, 5, 0))
                {
                    // A token is requested only when IsFYEO or IsConfidential is exactly true;
                    // missing options count as neither.
                    if (msg?.Options?.IsFYEO == true || msg?.Options?.IsConfidential == true)
                    {
                        // The stored unlock password is decrypted and sent with the attachment
                        // GUID in a POST, and the returned token goes into the URI.
                        var task = await client.ExecuteTaskAsync(new CreateAttachmentDownloadToken { AttachmentGuid = vm.AttachmentGuid, Password = CCryptoEngine.Decrypt(msg.Options.FyeoUnlockPassword.ToString()) }, Method.POST, CancellationToken.None, null);

                        uri = vm.GetPreviewUri65(id, true, task.Response.DownloadToken.ToString("D"));
                    }
                    else
                    {
                        uri = vm.GetPreviewUri65(id, true, null);
                    }

                    // The page id is the message GUID in "N" format (32 hex digits), or else the
                    // portal and attachment GUIDs joined by an underscore, giving 65 characters.
                    var pageId = msg != null
                        ? msg.MessageGuid.ToString("N")
                        : string.Format("{0:N}_{1:N}", binding.PortalGuid, vm.AttachmentGuid);

                    var page = new ReviewAndSignPage();
                    // esig is null for attachments that are not e-signature attachments, so
                    // IsSigned is passed as null.
                    var esig = vm as ESignatureAttachmentViewModel;

                    // Show completes only when a callback sets the result on source; closing the
                    // page sets true.
                    await contentPane.Show<bool>((source) =>
                    {

                        page.CloseCommand = new SimpleCommand(() =>
                        {
                            source.SetResult(true);
                        });

                        page.Start(uri, pageId, "Preview", esig?.IsSigned, async () =>
                        {
                            logger.Debug("Document signed");

                            // After signing, signatures are fetched again; a null Response
                            // completes the pane with false and leaves the view model unchanged.
                            var response = await sigUpdater.UpdateSignatures(client, vm.AttachmentGuid, CancellationToken.None);
                            if(response.Response == null)
                            {
                                source.SetResult(false);
                                return;
                            }

                            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                            {
                                // The view model is updated through RunInUIThread before the pane
                                // result is set.
                                sigUpdater.PopulateDocumentSignatures(msg, (ESignatureAttachmentViewModel)vm, response.Response);
                            });
                            source.SetResult(true);
                        }, async () =>
                        {
                            logger.Debug("Document declined");
                            // Declining follows the same refresh path as signing.
                            var response = await sigUpdater.UpdateSignatures(client, vm.AttachmentGuid, CancellationToken.None);
                            if (response.Response == null)
                            {
                                source.SetResult(false);
                                return;
                            }
                            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                            {
                                sigUpdater.PopulateDocumentSignatures(msg, (ESignatureAttachmentViewModel)vm, response.Response);
                            });
                            source.SetResult(true);
                        });


                        return page;
                    }, false, msg.Token);

                    // Restoring the state waits until the pane's Show has returned.
                    await AddinModule.CurrentInstance.Runner.Run(() =>
                   {
                       msg.State = initialState;
                   });

                }
                else
                {
                    // Servers below 6.5 get a plain preview URI opened in the browser, with no
                    // token and no signing page.
                    uri = vm.GetPreviewUri(id);

                    COlUtils.OpenBrowser(uri, null);

                    await AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        msg.State = initialState;
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown, so the caller never sees them.
                logger.Error(ex, "Show preview failed.");
            }
        }
    }
}
