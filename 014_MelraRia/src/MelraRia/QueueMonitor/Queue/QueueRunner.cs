/*
 * Reads attachment commands from a queue in a loop and runs each upload in the background,
 * tracking it by attachment GUID in three static collections shared by every instance. An Upload
 * message is dropped if its GUID is already registered, its file is missing, it was cancelled or
 * its status is Done. Otherwise an AttachmentUploader starts after a delay that grows with past
 * failures, and its continuation acknowledges the message, re-enqueues it or cleans up. Cancel and
 * DeleteAttachment messages, CancelFile and Dispose stop running uploads through their token
 * sources. When no GUID is in progress, an idle timer of TimeOut can shut the app down.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BasicMq;
using torvelia.Client;
using torvelia.Client.ToolbarUi;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Attachments;
using MelraRia.ClientLib.Attachments.Queue;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Models;
using ZendaVo.Common.Serialization;
using ServiceStack;
using NLog;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;

namespace MelraRia.QueueMonitor.Queue
{
    public class QueueRunner : IDisposable
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Maps each attachment GUID to the token source of its registered upload. A key here marks
        /// the GUID as already processing, so the key must be removed before a retry of the same
        /// message is read back.
        /// </summary>
        private static ConcurrentDictionary<Guid, CancellationTokenSource> tokenSources = new ConcurrentDictionary<Guid, CancellationTokenSource>();
        /// <summary>
        /// Used as a concurrent set of GUIDs whose uploads have not finished, including during
        /// retries; the bool values are never read. When the set becomes empty, the idle shutdown
        /// timer starts.
        /// </summary>
        private static ConcurrentDictionary<Guid, bool> inprogAttachmentGuids = new ConcurrentDictionary<Guid, bool>();
        /// <summary>
        /// GUIDs named by Cancel or DeleteAttachment messages, never removed in this code. It is
        /// not a concurrent collection, but every read and write of it happens in the RunQueue
        /// loop.
        /// </summary>
        private static HashSet<Guid> cancelledItems = new HashSet<Guid>();

        private bool disposedValue;

        /// <summary>
        /// Marks an upload finished and starts an idle timer if nothing is left in progress. The
        /// emptiness check runs even when the GUID was not in the set, and each call that finds the
        /// set empty starts its own timer.
        /// </summary>
        private void RemoveInProgAttachment(Guid attachmentGuid)

        {
            bool b;

            inprogAttachmentGuids.TryRemove(attachmentGuid, out b);

            if (!inprogAttachmentGuids.Any())
            {
                // Not awaited, so the caller carries on while the delay runs.
                StartTimeout();
            }
        }

        /// <summary>
        /// Waits TimeOut and then checks the set again, shutting down only if it is still empty.
        /// For example, with TimeOut at 30 seconds and an upload registered 10 seconds in, that
        /// timer does nothing.
        /// </summary>
        private async Task StartTimeout()

        {
            await Task.Delay(TimeOut);

            if (!inprogAttachmentGuids.Any())
            {
                // Shutdown runs through the app's dispatcher, whichever thread the delay resumes
                // on.
                App.CurrentApp.Dispatcher.Invoke(App.CurrentApp.Shutdown);
            }
        }

        /// <summary>
        /// Blocks while reading and handling commands until the token is cancelled or an exception
        /// is thrown. Depending on its command, each message is acknowledged, re-enqueued or left
        /// alone.
        /// </summary>
        public void RunQueue(CancellationToken token, string writePipeHandle, string readPipeHandle)
        {
            // Started before anything is read, so the app shuts down if nothing is in progress
            // once TimeOut has passed.
            StartTimeout();

            var q = App.Queues;

            logger.Info("Looking in {0} for queue message files.", App.AttachmentsUploadFolder);

            // The queues are started with both pipe handles and the token before the first read.
            q.Start(writePipeHandle, readPipeHandle, token);

            try
            {
                // The loop has no exit condition and ends only through an exception, after which
                // finally disposes the queues.
                while (true)
                {
                    // A null message, and so a null command, is skipped, and the next message is
                    // read.
                    var m = q.Queue.ReadObject(token);
                    var clientCommand = m?.Data;

                    // Checked after the read, so a message read after cancellation is neither
                    // handled nor acknowledged.
                    token.ThrowIfCancellationRequested();

                    if (m != null)
                    {
                        // Messages without an UploadFile command are neither handled nor
                        // acknowledged.
                        if (clientCommand.UploadFile != null)
                        {
                            var uploadFileData = clientCommand.UploadFile.UploadFile?.Data;

                            MelraRiaAttachment sma = null;

                            // When file data is present, only Upload and Cancel are handled; when
                            // it is absent, only DeleteAttachment is handled.
                            if (clientCommand.UploadFile.UploadFile != null)
                            {
                                switch (clientCommand.UploadFile.Command)
                                {
                                    case AttachmentQueueCommand.Upload:
                                        {
                                            sma = uploadFileData.Deserialize<MelraRiaAttachment>();

                                            logger.Info(string.Format("Received upload file request for file {0}", sma.FileName));

                                            var tokSrc = new CancellationTokenSource();

                                            // A GUID that still holds a token source counts as a
                                            // duplicate: the message is acknowledged and dropped,
                                            // and the running upload's entries are left as they
                                            // are.
                                            if (tokenSources.ContainsKey(sma.AttachmentGuid))
                                            {
                                                logger.Info(string.Format("File: {0} already processing.", sma.FileName));
                                                m.Ack();
                                            }
                                            else if (!File.Exists(sma.SourceFileFullPath))
                                            {
                                                logger.Warn(string.Format("File {0} does not currently exist. Can't upload. Skipping.", sma.SourceFileFullPath));
                                                m.Ack();
                                                // A retry's earlier attempt marked it in progress.
                                                RemoveInProgAttachment(sma.AttachmentGuid);
                                            }
                                            else
                                            {
                                                // Marked in progress only here, past the duplicate
                                                // and missing-file checks: a duplicate's GUID is
                                                // already marked by the upload that is running.
                                                inprogAttachmentGuids[sma.AttachmentGuid] = true;
                                                tokenSources[sma.AttachmentGuid] = tokSrc;

                                                // An Upload read after a Cancel or DeleteAttachment
                                                // for the same GUID is acknowledged and dropped
                                                // here.
                                                if (cancelledItems.Contains(sma.AttachmentGuid))
                                                {
                                                    logger.Error(string.Format("Item was cancelled. GUID: {0}, {1}", sma.AttachmentGuid, sma.SourceFileFullPath));
                                                    m.Ack();
                                                    RemoveInProgAttachment(sma.AttachmentGuid);
                                                }
                                                else if (clientCommand.UploadFile.UploadFile.Status == "Done")
                                                {
                                                    logger.Error(string.Format("Item is done. GUID: {0}, {1}", sma.AttachmentGuid, sma.SourceFileFullPath));
                                                    m.Ack();
                                                    RemoveInProgAttachment(sma.AttachmentGuid);

                                                }
                                                else
                                                {
                                                    // Prepare runs on the loop thread at once; only
                                                    // Start waits for the delay.
                                                    var uploader = new AttachmentUploader(q, clientCommand.UploadFile);

                                                    uploader.Prepare();

                                                    // The delay is 15 ms per past failure, counting at
                                                    // most 8 failures. Failures 0 gives no wait, 3 gives
                                                    // 45 ms, and 10 gives 120 ms. The continuation then
                                                    // sorts the outcome into cancelled, failed or
                                                    // succeeded.
                                                    Task.Delay(TimeSpan.FromMilliseconds(15 * Math.Min(clientCommand.UploadFile.Failures, 8))).ContinueWith(
                                                        c => uploader.Start(tokSrc.Token).ContinueWith(
                                                            t =>
                                                            {
                                                                // Pulls any service exception out of the task's
                                                                // exception; it is used only to detect the
                                                                // expired-session code.
                                                                var inner = t.Exception.GetInner<ZendaVoServicesException>();

                                                                // Canceled
                                                                if (t.Status == TaskStatus.Canceled)
                                                                {
                                                                    // Removing the token source lets a later message for
                                                                    // this GUID pass the duplicate check. The out
                                                                    // argument overwrites the captured tokSrc.
                                                                    tokenSources.TryRemove(sma.AttachmentGuid, out tokSrc);
                                                                    // The view model's file list is read and changed on
                                                                    // the dispatcher thread.
                                                                    App.CurrentApp.Dispatcher.Invoke(
                                                                        () =>
                                                                        {
                                                                            var file = App.CurrentApp.ViewModel.Files.FirstOrDefault(ma => ma.AttachmentGuid == sma.AttachmentGuid);

                                                                            // CancelFile sets Error before cancelling, so this
                                                                            // branch matches uploads cancelled from the UI. Only
                                                                            // then is the message acknowledged, the GUID marked
                                                                            // finished and the entry removed from the list.
                                                                            if (file != null && file.AttachmentStatus == AttachmentStatusEnum.Error)
                                                                            {
                                                                                var cancelled = clientCommand.UploadFile.UploadFile.Data.Deserialize<MelraRiaAttachment>();

                                                                                // The view model's display name is preferred,
                                                                                // falling back to the name in the message data.
                                                                                var cancelledName = file.DisplayName ?? cancelled?.FileName;
                                                                                var cancelledGuid = file.AttachmentGuid;

                                                                                logger.Info(string.Format("File {0} [{1} msg: {2}] cancelled.", cancelledName, cancelledGuid, cancelled.MessageGuid));
                                                                                m.Ack();
                                                                                RemoveInProgAttachment(sma.AttachmentGuid);
                                                                                App.CurrentApp.ViewModel.Files.Remove(file);
                                                                            }
                                                                        });
                                                                }
                                                                // failure
                                                                else if (t.Exception != null)
                                                                {
                                                                    // Service is no longer available. Need a new session.
                                                                    if (inner != null && inner.Response.ErrorCode == "811")
                                                                    {
                                                                        logger.Error(
                                                                            inner,
                                                                            "Session is no longer valid. Need a new session from Toolbar.");

                                                                        var attachment = clientCommand.UploadFile.UploadFile.Data.Deserialize<MelraRiaAttachment>();

                                                                        // The session is reset by the attachment's binding
                                                                        // key. The new service URL and session token replace
                                                                        // the old ones in this message's own file data, so
                                                                        // the re-enqueued message retries with them.
                                                                        var connectionState = App.Queues.ResetSession(attachment.BindingKey);

                                                                        clientCommand.UploadFile.UploadFile.ServiceUri = connectionState.ServiceUrl;
                                                                        clientCommand.UploadFile.UploadFile.SessionToken = connectionState.SessionToken;

                                                                        // As below: else the retry is skipped as "already processing".
                                                                        tokenSources.TryRemove(sma.AttachmentGuid, out tokSrc);
                                                                        // Failures is not increased on this path, so the
                                                                        // retry keeps its current delay. The GUID also stays
                                                                        // in progress, which keeps the idle timer from
                                                                        // starting.
                                                                        q.Queue.ReEnqueue(m);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Any other failure is acknowledged, logged and
                                                                        // re-enqueued with Failures one higher, which
                                                                        // lengthens the next delay. The GUID stays in
                                                                        // progress throughout the retry.
                                                                        m.Ack();
                                                                        logger.Error(t.Exception, "Uploading attachment failed. Will retry.");

                                                                        tokenSources.TryRemove(sma.AttachmentGuid, out tokSrc);
                                                                        // Changes the command object that m carries, and m
                                                                        // is what ReEnqueue receives.
                                                                        clientCommand.UploadFile.Failures++;
                                                                        q.Queue.ReEnqueue(m);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // success
                                                                    logger.Info(string.Format("Done with msg {0} for attachment {1}", m.Id, sma.SourceFileFullPath));
                                                                    // On success both registrations are cleared; if this
                                                                    // was the last upload in progress, the idle timer
                                                                    // starts.
                                                                    m.Ack();
                                                                    tokenSources.TryRemove(sma.AttachmentGuid, out tokSrc);
                                                                    RemoveInProgAttachment(sma.AttachmentGuid);

                                                                    var att = App.CurrentApp.ViewModel.Files.FirstOrDefault(
                                                                        ma => ma.AttachmentGuid == sma.AttachmentGuid);
                                                                    // The message data is deserialized again only to
                                                                    // name the file in the log. The view-model entry's
                                                                    // name and GUID are preferred when the entry exists.
                                                                    var sma2 = clientCommand.UploadFile.UploadFile.Data.Deserialize<MelraRiaAttachment>();

                                                                    var fn = att?.DisplayName ?? sma2?.FileName;
                                                                    var guid = att?.AttachmentGuid ?? sma.AttachmentGuid;

                                                                    logger.Info(string.Format("File {0} [{1} msg: {2}] completed.", fn, guid, sma2.MessageGuid));
                                                                }
                                                            }));
                                                }
                                            }

                                            break;
                                        }

                                    // Marks the GUID so later Upload messages for it are dropped,
                                    // marks it finished, and cancels its upload if a token source
                                    // is registered. The source stays in the map here; the
                                    // Canceled continuation removes it.
                                    case AttachmentQueueCommand.Cancel:
                                        {
                                            sma = uploadFileData.Deserialize<MelraRiaAttachment>();

                                            cancelledItems.Add(sma.AttachmentGuid);
                                            RemoveInProgAttachment(sma.AttachmentGuid);

                                            CancellationTokenSource tok;

                                            if (tokenSources.TryGetValue(sma.AttachmentGuid, out tok))
                                            {
                                                tok.Cancel();
                                            }

                                            // The Cancel message is acknowledged whether or not an
                                            // upload was running.
                                            m.Ack();

                                            break;
                                        }
                                }
                            }
                            else if (clientCommand.UploadFile.Command == AttachmentQueueCommand.DeleteAttachment)
                            {
                                // The add-in removed the attachment from its message and sends no file
                                // data: its upload stops and is not retried, as on Cancel.
                                cancelledItems.Add(clientCommand.UploadFile.AttachmentGuid);
                                // With no file data, the GUID comes from the command itself.
                                RemoveInProgAttachment(clientCommand.UploadFile.AttachmentGuid);

                                CancellationTokenSource tok;

                                if (tokenSources.TryGetValue(clientCommand.UploadFile.AttachmentGuid, out tok))
                                {
                                    tok.Cancel();
                                }

                                m.Ack();
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on cancellation and on any exception from reading or handling a message.
                q.Dispose();
            }
        }

        /// <summary>
        /// Idle time allowed once nothing is in progress. At its default of zero, the first check
        /// runs without waiting and, if nothing is in progress, shuts the app down.
        /// </summary>
        public TimeSpan TimeOut { get; set; }

        /// <summary>
        /// Cancels every registered upload, across all instances because the map is static; entries
        /// are neither removed nor disposed. After the first call the flag makes later calls do
        /// nothing, and with disposing false the call only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var keyValuePair in tokenSources)
                    {
                        keyValuePair.Value.Cancel();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }

        /// <summary>
        /// Does nothing if the GUID has no token source. Otherwise it sets the view-model status to
        /// Error before cancelling, so the Canceled continuation acknowledges the message and
        /// removes the entry. The view model must hold an entry for the GUID, or the assignment
        /// throws before Cancel runs.
        /// </summary>
        public void CancelFile(Guid fileGuid)
        {
            CancellationTokenSource source;

            if (tokenSources.TryGetValue(fileGuid, out source))
            {
                App.CurrentApp.ViewModel.Files.FirstOrDefault(ma => ma.AttachmentGuid == fileGuid).AttachmentStatus = AttachmentStatusEnum.Error;

                source.Cancel();
            }
        }
    }

    /// <summary>
    /// Event data that carries an upload state, set once by the constructor.
    /// </summary>
    public class UploadEvent : EventArgs
    {
        public UploadAttachmentState State { get; private set; }

        public UploadEvent(UploadAttachmentState state)
        {
            State = state;
        }
    }

    /// <summary>
    /// Base for upload states. Derived types implement Pause and Resume and set Progress, Error and
    /// IsCancelled through protected setters. Item is fixed at construction, while Attachment has a
    /// public setter.
    /// </summary>
    public abstract class UploadAttachmentState
    {
        public UploadAttachmentState(UploadFileData item)
        {
            Item = item;
        }

        public abstract void Pause();

        public abstract void Resume();

        public MelraRiaAttachment Attachment { get; set; }

        public UploadFileData Item { get; private set; }

        public AttachmentUploadProgress Progress { get; protected set; }

        public Exception Error { get; protected set; }

        public bool IsCancelled { get; protected set; }

        public bool IsFailed { get; private set; }
    }
}
