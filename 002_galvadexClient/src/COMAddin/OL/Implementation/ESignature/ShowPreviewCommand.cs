/*
 * Opens a preview of a secure-message attachment, either for a given message or for just an
 * account binding and an attachment. Viewers other than the sender are refused once the message
 * has expired or the document deadline has passed. Servers that pass TestApiVersion(6,5,0) get an
 * in-app review-and-sign window; for other servers the older preview URI opens in the browser.
 * When a document is signed, its signatures are fetched again and applied to the attachment view
 * model on the UI thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.SecureAttachments;
using galvadex.client.OL.OutlookToolbar.Wpf;
using RestSharp;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Services;
using galvadex.Client.COMAddin.OL.Legacy.Security;

namespace galvadex.Client.COMAddin.OL.Implementation.ESignature
{
	class ShowPreviewCommand : AsyncCommand
	{
		public ShowPreviewCommand(SecureMessageViewModel message, MailAttachment viewModel)
		{
			vm = viewModel;
			msg = message;

            // A message binding that is not a SecureAccountBinding falls back to the binding
            // stored under the attachment's BindingKey.
            binding = message.Binding as SecureAccountBinding ??
			          SecureAccountBinding.FromKey(viewModel.BindingKey);
		}
        public ShowPreviewCommand(SecureAccountBinding binding, MailAttachment viewModel)
        {
            vm = viewModel;
            msg = null;

            this.binding = binding;
        }

        public async override Task OnExecuteAsync(object arg)
		{
			// With no message, both sides of the sender comparison are null and therefore equal,
			// so a passed deadline does not block the preview in that case.
			if ((msg?.IsExpired == true || vm.IsDeadlinePassed) &&
				msg?.Details.Sender != msg?.Binding?.PortalUser)
			{
				AbstractDownloadAttachmentCommand.ShowNoAccess(msg, vm);
				return;
			}

            try
			{
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                var sessionGuid = await session.GetNewSessionGuid(System.Threading.CancellationToken.None);
				var client = await session.GetClient();
			    string uriStr;

				if(client.Status.TestApiVersion(6,5,0))
				{

					// For FYEO or confidential messages, a one-time download token is created with
					// the decrypted unlock password, and the token is added to the preview URI.
					if (msg?.Options?.IsFYEO == true || msg?.Options?.IsConfidential == true)
					{
						var downloadToken =
							await client.ExecuteTaskAsync(new CreateAttachmentDownloadToken
							{
								AttachmentGuid = vm.AttachmentGuid,
								Password = CCryptoEngine.Decrypt(msg.Options.FyeoUnlockPassword.ToString())
							}, System.Threading.CancellationToken.None);
						uriStr = vm.GetPreviewUri65(sessionGuid.ToString("D"), true, downloadToken.Response.DownloadToken.ToString("D"));
					}
					else
					{
						uriStr = vm.GetPreviewUri65(sessionGuid.ToString("D"), true);
					}

					// Identifies the window state by the message GUID, or by portal and attachment
					// GUIDs joined with an underscore when there is no message.
					string stateId = msg?.MessageGuid.ToString("N") ??
									 string.Format("{0:N}_{1:N}", binding.PortalGuid, vm.AttachmentGuid);

					ReviewAndSignForm.ShowModal(uriStr, stateId,
												Path.GetFileName(vm.FullPath), (vm as ESignatureAttachmentViewModel)?.IsSigned,
												async () =>
												{
													logger.Debug("Document signed");
													 
													// Runs after signing: the attachment's signatures
													// are requested again, and nothing happens if the
													// server returns no response.
													var result = await sigUpdater.UpdateSignatures(client, vm.AttachmentGuid, CancellationToken.None);
													if (result.Response == null)
													{
														return;
													}
													await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
														sigUpdater.PopulateDocumentSignatures(msg, (ESignatureAttachmentViewModel)vm, result.Response));
												});
				}
				else
				{
					uriStr = vm.GetPreviewUri(sessionGuid.ToString("D"));
					COlUtils.OpenBrowser(uriStr);
				}
			}
			catch (Exception e)
			{
				// Errors are logged and swallowed, so a failed preview never reaches the caller.
				logger.Error(e, "Show preview failed.");
			}
		}

		static NLog.ILogger logger = NLog.LogManager.GetCurrentClassLogger();
		readonly MailAttachment vm;
        readonly SecureMessageViewModel msg;
        readonly SecureAccountBinding binding;
		readonly SignatureUpdater sigUpdater = new SignatureUpdater();
	}
}
