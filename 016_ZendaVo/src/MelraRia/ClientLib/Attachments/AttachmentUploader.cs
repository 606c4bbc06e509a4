using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using MelraRia.ClientLib.Attachments.Queue;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Models;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel;
using ZendaVo.Common.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace MelraRia.ClientLib.Attachments
{
    /// <summary>
    /// The queue monitor's upload of one queued attachment, pre-created by the add-in: the chunks
    /// go to UploadFileData.ServiceUri with its session token, and the progress goes back to the
    /// add-in as ShowProgress (ShowFailed on a cancel or a failure the add-in cannot mend with a new
    /// session).
    /// </summary>
    public class AttachmentUploader
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly AttachmentQueues queues;
        private readonly AttachmentQueueMessageData item;
        private MelraRiaAttachment attachment;
        private ZendaVoClient client;

        /// <summary>
        /// The start and progress of every upload in this process, for the queue monitor's display.
        /// </summary>
        public static event EventHandler<AttachmentUploadProgress> Progress;

        public AttachmentUploader(AttachmentQueues queues, AttachmentQueueMessageData item)
        {
            this.queues = queues;
            this.item = item;
        }

        /// <summary>
        /// Reads the attachment and makes the client for its service and session.
        /// </summary>
        public void Prepare()
        {
            attachment = item.UploadFile.Data.Deserialize<MelraRiaAttachment>();
            var binding = new QueuedAccountBinding
            {
                BaseUrl = item.UploadFile.ServiceUri,
                SessionToken = item.UploadFile.SessionToken
            };
            client = new ZendaVoClient(new Uri(item.UploadFile.ServiceUri), binding, "MelraRia.QueueMonitor", typeof(AttachmentUploader).Assembly.GetName().Version.ToString(), null);
        }

        public async Task Start(CancellationToken token)
        {
            var uploader = new ChunkedAttachmentUploader();
            uploader.UploadStart += (s, p) => Progress?.Invoke(this, p);
            uploader.UploadProgress += (s, p) => Progress?.Invoke(this, p);
            uploader.UploadProgress += (s, p) => queues.Queue.WriteObject(new ClientServiceCommand
            {
                ShowProgress = new ShowProgress { AttachmentGuid = p.Attachment.AttachmentGuid, BytesUploaded = p.Position }
            }, false);

            try
            {
                await uploader.UploadChunks(client, attachment, token);
                item.UploadFile.Status = "Done";
            }
            catch (Exception e)
            {
                if ((e as ZendaVoServicesException)?.Response?.ErrorCode != "811")
                    queues.Queue.WriteObject(new ClientServiceCommand { ShowFailed = new ShowFailed { AttachmentGuid = attachment.AttachmentGuid } }, false);
                throw;
            }
            finally
            {
                // A retry of this job goes on from the chunk reached.
                item.UploadFile.Data = Serializer.Serialize(attachment);
            }
        }

        /// <summary>
        /// The account as far as the monitor knows it: a service and a session, nothing to save.
        /// </summary>
        private class QueuedAccountBinding : IAccountBinding
        {
            public Guid PortalGuid { get; set; }
            public string PortalUser { get; set; }
            public string BaseUrl { get; set; }
            public string SessionToken { get; set; }
            public string AuthToken { get; set; }
            public bool IsBlocked { get; set; }
            public bool IsDefault { get; set; }
            public bool IsActivated { get; set; }
            public bool IsRegistered { get; set; }
            public bool? IsSso { get; set; }
            public bool IsUserDrivenSso => false;
            public string SsoIdProxyUrl { get; set; }
            public PublicGetServiceResponse PublicServiceInfo { get; set; }
            public GetServiceSettingsResponse ServiceSettings { get; set; }
            public GetUserSettingsResponse UserSettings { get; set; }
            public System.Collections.Generic.List<string> Aliases { get; set; }
            public void CommitChanges() { }
        }
    }
}
