/*
 * Launches the external queue monitor executable for attachment uploads and handles the commands
 * it sends back. The parameterless Start starts the add-in's attachment queues to get a pair of
 * pipe handles. The second overload passes those handles to the new process on its command line
 * and runs a background reader on the same queue. The reader answers session-reset requests with a
 * re-authenticated token and base URL, and applies failure and progress notices to matching
 * attachments of messages being edited. Static state records whether this is the first launch and
 * which process is live; when the pipe closes, the reader ends.
 */
using BasicMq;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using NLog;
using MelraRia.ClientLib.Attachments.Queue;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ServiceMq;
using RestSharp;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    public static class QueueHandlerLauncher
    {
        /// <summary>
        /// Makes the first launch in the process lifetime act as killAll, so that monitor is
        /// started with -stop-all.
        /// </summary>
        private static bool isFirstStart = true;

        /// <summary>
        /// Gets the writer and read-pipe handles by starting the add-in's attachment queues with
        /// the shutdown token, then hands them to the overload below; a null handle ends the call
        /// with true and launches nothing.
        /// </summary>
        public static bool Start(bool killAll = false)
        {
            string writerHandle;
            string readPipeHandle;
            AddinModule.CurrentInstance.AttachmentQueues.Start(AddinModule.CurrentInstance.ShutdownToken, out writerHandle, out readPipeHandle);

            // We failed while starting the queues.
            if (readPipeHandle == null || writerHandle == null)
                return true;

            return Start(writerHandle, readPipeHandle, killAll);
        }

        /// <summary>
        /// The last launched monitor process, read to decide whether a new launch is needed and set
        /// to null when the pipe closes or a launch throws.
        /// </summary>
        static Process qmProcess = null;

        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
        public static bool Start(string writerHandle, string readPipeHandle, bool killAll = false)
        {
            var queues = AddinModule.CurrentInstance.AttachmentQueues;

            // isFirstStart is cleared before anything can throw, so only the very first call is
            // forced into killAll, even if that launch fails.
            killAll = killAll || isFirstStart;
            isFirstStart = false;

            // With qmProcess null the null-conditional yields null, which is not false, so a
            // missing process always falls through to a new launch; a running one is kept unless
            // killAll.
            if (qmProcess?.HasExited == false && !killAll)
            {
                logger.Info(string.Format("QM Process {0} is still running, not starting new one.", qmProcess.Id));
                return true;
            }

            try
            {
                string assemblyPath = Assembly.GetAssembly(typeof(MessageQueue)).CodeBase;
                if (assemblyPath.StartsWith("file://"))
                {
                    assemblyPath = assemblyPath.Substring(8).Replace('/', '\\');
                }

                // The monitor executable is looked for in the directory of the assembly that
                // defines MessageQueue.
                var qmPath = Path.Combine(Path.GetDirectoryName(assemblyPath), @"MelraRia.QueueMonitor.exe");
                qmProcess = new Process();

                // If the combined path still begins with file:\, that prefix is removed before it
                // is used as the executable name.
                if (qmPath.StartsWith(@"file:\"))
                {
                    qmPath = qmPath.Substring(@"file:\".Length);
                }

                qmProcess.StartInfo.FileName = qmPath;
                // Both forms pass the read-pipe handle as -op and the writer handle as -ip;
                // -stop-all is added only when killAll holds.
                if (killAll)
                    qmProcess.StartInfo.Arguments = string.Format(@"runall-toolbar -stop-all -op={0} -ip={1}", readPipeHandle, writerHandle);
                else
                    qmProcess.StartInfo.Arguments = string.Format(@"runall-toolbar -op={0} -ip={1}", readPipeHandle, writerHandle);

                // With the shell off, the process is created directly, which lets the child
                // inherit the handle values named in its arguments.
                qmProcess.StartInfo.UseShellExecute = false;

                CancellationTokenSource exitSource = new CancellationTokenSource();
                // When the pipe closes, the process reference is dropped so the next Start
                // launches a new monitor, and exitSource is cancelled to stop the reader.
                queues.Queue.PipeClosed += (s, a) =>
                {
                    qmProcess = null;
                    exitSource.Cancel();
                };
                qmProcess.Start();

                // This happens only after the child has started, once it holds its own copies of
                // the handles.
                queues.Queue.DisposeLocalCopyOfHandles();

                // The reader stops on either a closed pipe or add-in shutdown.
                var source = CancellationTokenSource.CreateLinkedTokenSource(exitSource.Token, AddinModule.CurrentInstance.ShutdownToken);

                // Cancelling exitSource also closes the queue.
                exitSource.Token.Register(() =>
                {
                    queues.Queue.Close();
                });

                // The reader runs without being awaited, so Start returns true as soon as the
                // process launches.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        try
                        {
                        var msg = queues.Queue.ReadObject(source.Token);

                        logger.Info(string.Format("QHL ID: {0}.", (msg as BasicMessage)?.Id));

                        ClientServiceCommand cmd = msg.Data;

                        // The token is tested after the read, so a message obtained during
                        // cancellation is neither handled nor acknowledged.
                        if (source.Token.IsCancellationRequested)
                            break;

                        // A message with no command is skipped without Ack.
                        if (cmd == null)
                            continue;

                        // The monitor asks for a fresh session; the client re-authenticates with
                        // its auth token, and the new token and base URL go back on the same pipe.
                        if (cmd.ResetSession != null)
                        {
                            // Re-authentication runs on the thread pool and is waited for, so
                            // session and uri are set before the reply is written; if it throws,
                            // the loop's catch logs the error and no reply is sent.
                            var binding = SecureAccountBinding.FromKey(cmd.ResetSession.BindingKey);
                            string session = null;
                            string uri = null;

                            Task.WaitAll(Task.Run(async () =>
                            {
                                var s = await AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding).GetClient(true, false);
                                await s.ReAuthenticate(AddinModule.CurrentInstance.ShutdownToken);
                                session = s.SessionToken;
                                uri = ((RestClient)s).BaseUrl.AbsoluteUri;

                                logger.Debug("QM requested new session. Giving it a new session token.");
                                logger.Debug("Launching the queue monitor to retry it.");
                            }));

                            queues.Queue.WriteObject(new ClientServiceCommand()
                            {
                                ResetSessionResponse = new ResetSessionResponse()
                                {
                                    ServiceUrl = uri,
                                    SessionToken = session
                                }
                            }, false);
                        }
                        else if (cmd.ShowFailed != null)
                        {
                            logger.Info(string.Format("QHL ID: {0} - SHOW FAILED.", (msg as BasicMessage)?.Id));
                            // Gathers, across all view models that are editing, every attachment
                            // and e-signature document whose guid matches; the query is lazy and
                            // is only enumerated inside the UI-thread callback.
                            var attachments = SecureMessageViewModel.All.Where(sm => sm.IsEditing).Select(sm => sm.Attachments.Concat(sm.ESignatureDocuments).Where(a => a.AttachmentGuid == cmd.ShowFailed.AttachmentGuid)).SelectMany(e => e);

                            // The attachment flags are changed through the runner's UI thread.
                            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                            {
                                foreach (var a in attachments)
                                {
                                    a.IsFailed = true;
                                }
                            });
                        }
                        else if (cmd.ShowProgress != null)
                        {
                            logger.Info(string.Format("QHL ID: {0} - SHOW PROGRESS", (msg as BasicMessage)?.Id));

                            var attachments = SecureMessageViewModel.All.Where(sm => sm.IsEditing).Select(
                                                                                                sm => 
                                                                                                sm.Attachments.Concat(sm.ESignatureDocuments).Where(
                                                                                                                                                    a => a.AttachmentGuid == cmd.ShowProgress.AttachmentGuid)).SelectMany(e => e);
                            
                            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                            {
                                var foundAttachment = false;
                                foreach (var a in attachments)
                                {
                                    logger.Info(string.Format("MSG {0} - Uploading.", msg.Id));
                                    // Progress only moves forward: a count not larger than the
                                    // stored one is logged and ignored. Example: with 500 stored,
                                    // a message of 400 is ignored, while a message of 1000 for an
                                    // attachment of Size 1000 marks it uploaded and Attached.
                                    if (cmd.ShowProgress.BytesUploaded > a.BytesUploaded)
                                    {
                                        a.AttachmentStatus = ZendaVo.Messaging.API.ServiceModel.Enumerations.AttachmentStatusEnum.Uploading;
                                        a.IsUploading = true;
                                        a.BytesUploaded = cmd.ShowProgress.BytesUploaded;
                                        logger.Info(string.Format("MSG {0} - Bytes Uploaded: {1}.", msg.Id, a.BytesUploaded));
                                        if (a.Size <= cmd.ShowProgress.BytesUploaded)
                                        {
                                            logger.Info(string.Format("MSG {0} - Upload Complete.", msg.Id));
                                            a.IsUploaded = true;
                                            a.IsUploading = false;
                                            a.AttachmentStatus = ZendaVo.Messaging.API.ServiceModel.Enumerations.AttachmentStatusEnum.Attached;
                                        }
                                    }
                                    else
                                    {
                                        logger.Info(string.Format("MSG {0} - {1} <= {2}", msg.Id, cmd.ShowProgress.BytesUploaded, a.BytesUploaded));
                                    }
                                    // Set for any match, whether or not the count advanced.
                                    foundAttachment = true;
                                }

                                if (!foundAttachment)
                                {
                                    logger.Info(string.Format("MSG {0} - Can't find attachment with guid: {1}", msg.Id, cmd.ShowProgress.AttachmentGuid));
                                }
                                else
                                {
                                    logger.Info(string.Format("MSG {0} - Found attachment with guid: {1}", msg.Id, cmd.ShowProgress.AttachmentGuid));
                                }
                            });
                        }
                        else
                        {
                            logger.Info(string.Format("MSG {0} - Unknown msg {1}.", msg.Id, msg.Json));
                        }

                        // Reached for handled and unknown commands alike; an exception earlier in
                        // the body skips it.
                        msg.Ack();
                        }
                        catch (Exception ex)
                        {
                            // The error is logged and reading continues with the next message
                            // unless cancellation was requested, so one bad message does not stop
                            // the reader.
                            logger.Error(ex, "QHL: failed to handle a message from the queue monitor.");
                            if (source.Token.IsCancellationRequested)
                                break;
                        }
                    }
                });

                logger.Info("Started SecQueueMonitor.");
                return true;
            }
            catch (Exception ex)
            {
                // A failed launch is logged and reported as false rather than thrown; the pipes
                // are closed, so the next Start makes new ones and tries again.
                logger.Info(ex, "Async Upload failed: Couldn't start qm.");
                qmProcess = null;
                queues.Stop();
                return false;
            }
        }
    }
}
