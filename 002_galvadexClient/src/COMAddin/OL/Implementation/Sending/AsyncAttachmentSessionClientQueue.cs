/*
 * Background consumer of the attachment return queue that handles two kinds of upload feedback.
 * When an item needs a new session, it gets a fresh session token and service URI for the
 * attachment's account binding. It then sends the item back to the input queue and restarts the
 * queue handler to retry the upload. When an item reports a positive byte position, it updates
 * upload progress on matching attachments of messages being edited, on the UI thread.
 */
using MelraRia.ClientLib.Attachments.Queue;
using ZendaVo.Common.Serialization;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

using NLog;

using ServiceMq;
using Message = ServiceMq.Message;

using MelraRia.ClientLib.Models;

using torvelia.Client.ToolbarUi;

using galvadex.Client.COMAddin.OL.Implementation.Extensions;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending
{
	public class AsyncAttachmentSessionClientQueue
	{
		#region Fields

		private static Logger logger = LogManager.GetCurrentClassLogger();
		private const string ROOT_USER_TOOLBAR_FOLDER = "galvadex\\Toolbar";
		private const string USER_DATA_FOLDER = "data";
		#endregion
		#region variables
		private TimeSpan timeout;

		public AsyncAttachmentSessionClientQueue(TimeSpan timeout) {
			this.timeout = timeout;
		}
		public Task Run(CancellationToken token)
		{
			return Task.Run(async () => {
				AttachmentQueues queues = AddinModule.CurrentInstance.AttachmentQueues;
				Message message;

				while (true)
				{
					// Accept receives the cancellation token; a null result just loops back to
					// wait again.
					message = queues.Accept(QueueNames.ATTACHMENT_INPUT_RETURN_QUEUE, token);
					if (message == null)
						continue;

					var item = message.To<AttachmentQueueMessageData>();
					if (item.NeedsNewSession) {
						//if it needs a new session, change the session
						MelraRiaAttachment data = Serializer.Deserialize<MelraRiaAttachment>(item.UploadFile.Data);
						logger.Debug("Queue received item to reset session for attachment-guid: {0}, binding-key: {1}.", data.AttachmentGuid, data.BindingKey);

						var accountBinding = galvadex.Client.COMAddin.OL.Implementation.Accounts.SecureAccountBinding.FromKey(data.BindingKey);
						var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(accountBinding);
						// No credential prompt is shown from this background loop; only a session
						// token refresh is allowed.
						var client = await session.GetClient(allowRefreshSessionToken: true, canAskUserForCredentials: false);

						String sessionToken = client.SessionToken;
						logger.Debug("Changed session token from {0} to {1}.", item.UploadFile.SessionToken, sessionToken);
						item.UploadFile.SessionToken = sessionToken;
						item.UploadFile.ServiceUri = client.BaseUrl.AbsoluteUri;

						// The item returns to the input queue carrying the new token and URI, and
						// the original return-queue message is acknowledged only after that send.
						queues.Send(QueueNames.ATTACHMENT_INPUT_RETURN_QUEUE, QueueNames.ATTACHMENT_INPUT_QUEUE, item);
						queues.Acknowledge(QueueNames.ATTACHMENT_INPUT_RETURN_QUEUE, message);

						//Run the Queue monitor task
						logger.Debug("Launching the queue monitor to retry it.");
						Utilities.QueueHandlerLauncher.Start (false);
					} else if (item.Position > 0) {
						// The query is deferred. It is evaluated inside the UI-thread callback
						// below and matches by attachment guid across regular attachments and
						// e-signature documents of every secure message still being edited.
						var attachments = SecureMessageViewModel.All
							.Where(sm => sm.IsEditing)
							.Select(sm => sm.Attachments.Concat<MailAttachment>(sm.ESignatureDocuments).Where(a => a.AttachmentGuid == item.AttachmentGuid))
							.SelectMany(e => e);
						// The message is acknowledged before the progress update runs on the UI
						// thread.
						queues.Acknowledge(QueueNames.ATTACHMENT_INPUT_RETURN_QUEUE, message);

						await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
						{
							// Example: with 100 bytes recorded, a position of 101 is ignored while
							// 102 sets the count to 102.
							foreach (MailAttachment att in attachments)
							{
								//the file has uploaded more than one byte, which is more than where we calculated
								//because of message encryption
								if (item.Position - 1 > att.BytesUploaded)
								{
									att.IsUploading = true;
									att.BytesUploaded = item.Position;
									// Completion is marked once the reported position reaches
									// or passes the size.
									if (item.Position >= att.Size)
									{
										att.BytesUploaded = item.Position;
										att.IsUploaded = true;
										att.IsUploading = false;
										att.AttachmentStatus = ZendaVo.Messaging.API.ServiceModel.Enumerations.AttachmentStatusEnum.Uploaded;
									}

								}
							}
						});


					}
				}
			}, token);
		}

		#endregion
	}
}
