/*
 * Shows upload progress and failure for a file GUID on the matching attachments of every message
 * that is being edited. Both methods build a deferred LINQ query, and it is only enumerated inside
 * the lambda run through RunInUIThread. The message and attachment lists are therefore read, and
 * the attachment flags set, within that call. ResetSession returns a tuple whose two items are
 * both null.
 */
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using NLog;
using MelraRia.ClientLib.Attachments.Queue;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using System;
using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.SecureAttachments
{
	class UploadProgressDisplay
		: IClientService
	{
		private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
		public Tuple<string, string> ResetSession( string bindingKey )
		{
			SecureAccountBinding binding = SecureAccountBinding.FromKey( bindingKey );

			var outboxPath = null as string;

			return Tuple.Create( null as string, outboxPath );
		}

		/// <summary>
		/// Marks every attachment with this GUID as failed, across all messages being edited.
		/// </summary>
		public async void ShowFailed( Guid fileGuid )
		{
			var attachments = SecureMessageViewModel.All
						 .Where( sm => sm.IsEditing )
						 .SelectMany( sm => sm.Attachments.Concat( sm.ESignatureDocuments )
										   .Where( a => a.AttachmentGuid == fileGuid ) );

			await AddinModule.CurrentInstance.Runner.RunInUIThread( () =>
			 {
				 foreach( MailAttachment attachment in attachments )
				 {
					 attachment.IsFailed = true;
				 }
			 } );
		}
		public async void ShowProgress( Guid fileGuid, long bytesUploaded )
		{
			var attachments = SecureMessageViewModel.All
				.Where( sm => sm.IsEditing )
				.SelectMany( sm => sm.Attachments.Concat( sm.ESignatureDocuments )
								  .Where( a => a.AttachmentGuid == fileGuid ) );

			await AddinModule.CurrentInstance.Runner.RunInUIThread( () => 
			{
				foreach( MailAttachment attachment in attachments )
				{
					// Only forward progress is applied, so late or out-of-order reports cannot
					// move the counter or the status back.
					if( bytesUploaded > attachment.BytesUploaded )
					{
						attachment.AttachmentStatus = AttachmentStatusEnum.Processing;
						attachment.IsUploading = true;
						attachment.BytesUploaded = bytesUploaded;

						// Once the reported bytes reach the size, the attachment is marked
						// uploaded and Ready. For example, with Size 500, a report of 300 sets
						// Processing and 300, a report of 500 sets Ready, and a later 400 is
						// ignored by the check above.
						if( attachment.Size <= bytesUploaded )
						{
							attachment.IsUploaded = true;
							attachment.IsUploading = false;
							attachment.AttachmentStatus = AttachmentStatusEnum.Ready;
						}
					}
				}
			} );
		}
	}
}
