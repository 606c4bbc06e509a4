/*
 * Turns a message's attachments still marked New into upload records and hands them off for
 * background upload. Each record carries the account binding key, message GUID, file length,
 * attachment type and deadline. UploadAsync runs the chunked uploader on the whole batch, starts
 * the queue handler, then writes one serialized upload command per record to the add-in's shared
 * attachment queue. Only when the client has a base URL are the source attachments marked Pending,
 * which keeps them out of the New filter on the next call. UploadSync is a variant that uploads
 * directly and reports start and progress lines to a progress page.
 */
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Implementation.Workflow;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Attachments;
using MelraRia.ClientLib.Attachments.Queue;
using MelraRia.ClientLib.Models;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Common.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;
using File = System.IO.File;
using OutlookApplication = Microsoft.Office.Interop.Outlook.Application;
using Path = System.IO.Path;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending
{
    public class AttachmentHandler
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly bool useAsync;
        private readonly long asyncThreshold;

        public AttachmentHandler(bool useAsync, long asyncThreshold)
        {
            this.useAsync = useAsync;
            this.asyncThreshold = asyncThreshold;
        }

        /// <summary>
        ///     Finds any attachments that are "New" and uploads them to the portal
        /// </summary>
        /// <param name="client"></param>
        /// <param name="binding"></param>
        /// <param name="messageGuid"></param>
        /// <param name="attachments"></param>
        /// <param name="progressPage"></param>
        /// <param name="forceAsync"></param>
        /// <param name="deleteAfterwards"></param>
        public async Task UploadAttachments(ZendaVoClient client, IAccountBinding binding, Guid messageGuid, IEnumerable<MailAttachment> attachments,
            ProgressPage progressPage, bool forceAsync = false, bool deleteAfterwards = false)
        {
            var tokenSource = new CancellationTokenSource();
            // Only New attachments are taken, so attachments already marked Pending by an earlier
            // successful call are not queued again.
            var viableAttachments = attachments.Where(a => a.AttachmentStatus== AttachmentStatusEnum.New).ToList();
            // Each Select wraps the previous anonymous object, so a.a.a.a is the source
            // MailAttachment, a.a.a.fn its path and a.a.fi the FileInfo. FileInfo.Length throws
            // for a missing file when ToList runs. binding must be a SecureAccountBinding, or the
            // cast throws, though only when at least one New attachment exists. When the uploader
            // calls PreCreateAction, the record's AttachmentGuid is copied back onto the source
            // attachment.
            var result = viableAttachments.Select(a => new { a, fn = a.FullPath }).Select(a => new { a, fi = new FileInfo(a.fn)})
                .Select(a => new {a, attType = a.a.a is ESignatureAttachmentViewModel ? AttachmentTypeEnum.ESign : AttachmentTypeEnum.Attached})
                .Select(a => new MelraRiaAttachment(a.a.a.fn)
                {
                    BindingKey = ((SecureAccountBinding) binding).GetKey(),
                    MessageGuid = messageGuid,
                    FileLength = a.a.fi.Length,
                    AttachmentType = a.attType,
                    Deadline = a.a.a.a.Deadline,
                    PreCreateAction = sma => a.a.a.a.AttachmentGuid = sma.AttachmentGuid,
                    IsTemporaryFile = deleteAfterwards
                }).ToList();
            // With nothing new, statuses are left untouched and nothing is queued.
            if (result.Any() == false)
            {
                logger.Debug("No new attachments/e-sig docs to upload.");
                return;
            }
            // UploadAsync can return early without queuing anything, for example when the client
            // has no BaseUrl. The attachments are then left as New so a later call can queue them.
            await UploadAsync(client, result);
            if (client?.BaseUrl == null)
            {
                return;
            }

            //UN-block everything
            viableAttachments.ForEach(a => a.AttachmentStatus = AttachmentStatusEnum.Pending);
        }

        /// <summary>
        /// Validates the batch and client before any upload. A null or empty list, or a client
        /// without a base URL, logs and returns without queuing anything.
        /// </summary>
        private async Task UploadAsync(ZendaVoClient client, IEnumerable<MelraRiaAttachment> uploads)
        {
            logger.Trace("Using Async upload. Adding to the queue");
            
            //get(create) Queue, then .Write... to it
            var q = AddinModule.CurrentInstance.AttachmentQueues;
            // Materialized once so the checks, First() and the later projection all work on the
            // same list.
            var uploadsList = uploads?.ToList();
            
            if (uploadsList == null)
            {
                logger.Error("uploads is null.");
                return;
            }

            if (uploadsList.Any() == false)
            {
                logger.Warn("uploads is empty.");
                return;
            }
            
            // Checked after the empty test, so an empty batch with no base URL logs only the
            // warning.
            if (client?.BaseUrl == null)
            {
                logger.Error("Client has no BASE URL. Portal settings issue. Cannot continue.");
                return;
            }
            
            // The first record's MessageGuid stands for the whole batch; UploadAttachments gives
            // every record the same one.
            await new ChunkedAttachmentUploader().Upload(client,
                uploadsList.First().MessageGuid,
                uploadsList, CancellationToken.None, true);
            
            //we need to get these out, into strings
            var items = uploadsList.Select(u => new AttachmentQueueMessageData
            {
                AttachmentGuid = u.AttachmentGuid,
                UploadFile = new UploadFileData
                {
                    SessionToken = client.SessionToken,
                    ServiceUri = client.BaseUrl.AbsoluteUri,
                    Data =  Serializer.Serialize(u)
                }
            });

            //before writing, launch the handler
           QueueHandlerLauncher.Start();
            await Task.Delay(TimeSpan.FromSeconds(2)); //give it a bit to open...
            // items is a deferred query, so each record is serialized here, after the chunked
            // upload and the wait, together with the client's session token and absolute base URI.
            foreach (var item in items)
            {
                logger.Info("Sending attachment {0} to Queue Monitor.", item.AttachmentGuid);
                // Each attachment becomes its own ClientServiceCommand holding only UploadFile,
                // written one at a time.
                q.Queue.WriteObject(new ClientServiceCommand()
                {
                    UploadFile = item
                }, true);
            }
        }

        /// <summary>
        /// Uploads directly under the caller's cancellation token. Start and progress events are
        /// marshalled through the page's Dispatcher.Invoke, which blocks until the UI thread has
        /// pushed the message. A null page skips the messages.
        /// </summary>
        private async Task UploadSync(ZendaVoClient client, ProgressPage progressPage, CancellationTokenSource tokenSource, List<MelraRiaAttachment> uploads)
        {
            var u = new ChunkedAttachmentUploader();
            u.UploadStart += (sender, started) =>
            {
                progressPage?.Dispatcher.Invoke(() =>
                {
                    // A DataContext that is not a ProgressViewModel yields null, and the message
                    // is dropped.
                    var pvm = progressPage.DataContext as ProgressViewModel;
                    pvm?.PushMessage(string.Format("Uploading {0} started.", started.Attachment.FileName));
                });
            };
            u.UploadProgress += (sender, uploadProgress) =>
            {
                progressPage?.Dispatcher.Invoke(() =>
                {
                    var pvm = progressPage.DataContext as ProgressViewModel;
                    // For example, a 1048576-byte file reported at position 524288 shows
                    // "Completed: 524288/1048576".
                    pvm?.PushMessage(string.Format("Uploading: {0}; Completed: {1}/{2}", uploadProgress.Attachment.FileName, uploadProgress.Position, uploadProgress.Attachment.FileLength));
                });
            };
            // uploads must be non-empty, since First() supplies the message GUID.
            await u.Upload(client, uploads.First().MessageGuid, uploads, tokenSource.Token);
        }
    }
}
