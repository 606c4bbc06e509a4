/*
 * Removes an attachment from a secure message, first from the view model and then from the service
 * and the local attachment queue, all while the message's send lock is held. The attachment is
 * taken out of the e-signature list or the regular list. The command then waits for any pending
 * pre-create task, resolves a message GUID and issues a DELETE to the service. Finally it starts
 * the queue handler and enqueues a delete command for the same attachment. Failures are traced
 * inside the lock and rethrown, which releases the lock as the using block exits.
 */
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using RestSharp;
using MelraRia.ClientLib.Attachments.Queue;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Threading.Tasks;
using AddinModule = galvadex.Client.COMAddin.OL.AddinModule;

namespace galvadex.Client.COMAddin.OL.Implementation.SecureAttachments
{
    public class RemoveAttachmentCommand : galvadex.client.OL.OutlookToolbar.Wpf.AsyncCommand
    {
        private SecureMessageViewModel message;
        private MailAttachment attachment;

        public RemoveAttachmentCommand(SecureMessageViewModel vm, MailAttachment attachment)
        {
            this.message = vm;
            this.attachment = attachment;
        }

        public override async Task OnExecuteAsync(object parameter)
        {
            using (message.LockSend())
            {
                try
                {
                    // The pattern match decides which collection holds the item; an e-signature
                    // attachment is looked for only in ESignatureDocuments.
                    if (attachment is torvelia.Client.ToolbarUi.ViewModels.ESignatureAttachmentViewModel es)
                    {
                        message.ESignatureDocuments.Remove(es);
                    }
                    else
                    {
                        message.Attachments.Remove(attachment);
                    }

                    var session = (await AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(message.PenInfo.Binding)
                        .GetClient());
                    // The pending pre-create task is awaited first so that a GUID it produces can
                    // be read from NewMessageDetails below.
                    var preCreateTask = message?.NewMessageDetails?.PreCreateTask;
                    if (preCreateTask != null)
                    {
                        await preCreateTask;
                    }
                    var messageGuid = message.MessageGuid;
                    if (messageGuid == Guid.Empty)
                    {
                        messageGuid = message?.NewMessageDetails?.MessageGuid ?? Guid.Empty;
                    }

                    // With no GUID from either source there is nothing to address the DELETE to,
                    // so the method returns after the local removal, and no service call or queue
                    // command is sent.
                    if (messageGuid == Guid.Empty)
                    {
                        return;
                    }

                    var removeAttachment = await session.ExecuteTaskAsync(new RemoveAttachment()
                    {
                        MessageGuid = messageGuid,
                        AttachmentGuid = attachment.AttachmentGuid,
                    }, Method.DELETE, System.Threading.CancellationToken.None);
                    
                    // The queue command carries only the attachment GUID, wrapped as a
                    // DeleteAttachment command inside an UploadFile payload; the message GUID is
                    // not passed along.
                    QueueHandlerLauncher.Start();
                    AddinModule.CurrentInstance.AttachmentQueues.Queue.WriteObject(new MelraRia.ClientLib.Attachments.Queue.ClientServiceCommand()
                    {
                        UploadFile = new MelraRia.ClientLib.Attachments.Queue.AttachmentQueueMessageData
                        {
                            AttachmentGuid = attachment.AttachmentGuid,
                            Command = MelraRia.ClientLib.Attachments.Queue.AttachmentQueueCommand.DeleteAttachment
                        }
                    }, true);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError("Removing attachment {0} failed: {1}", attachment.AttachmentGuid, e);
                    throw;
                }
            }
        }
    }
}
