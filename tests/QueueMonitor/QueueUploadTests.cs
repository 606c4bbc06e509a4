/*
 * Drives one attachment upload through two AttachmentQueues sharing a root folder, one acting as
 * the add-in end and one as the monitor end. Queue logs in, pre-creates a message and registers
 * the file on it through ChunkedAttachmentUploader. It then writes an UploadFile command, with the
 * current session and the serialized attachment, to the add-in end. Read takes the next message
 * from either end, and Upload builds an AttachmentUploader from a message and runs it. Progress
 * and failure reports come back at the add-in end, so tests read them there after the upload. One
 * cancellation source bounds every blocking read and wait, and Dispose cancels it before closing
 * both queues and the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BasicMq;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Attachments;
using MelraRia.ClientLib.Attachments.Queue;
using MelraRia.ClientLib.Models;
using MelraRia.ClientLib.Utilities;
using RestSharp;
using Server;
using Xunit;
using ZendaVo.API.ServiceModel;
using ZendaVo.Common.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Services;

using Binding = Tests.ZendaVo.ServerClientTests.Binding;

namespace Tests.QueueMonitor
{
    /// <summary>
    /// The queue monitor's upload of a queued attachment, step by step as QueueRunner.RunQueue does
    /// it (QueueRunner itself needs the WPF App, which Mono lacks): the add-in pre-creates and queues
    /// the upload as AttachmentHandler.UploadAsync does, the monitor end reads it from the pipe and
    /// hands it to AttachmentUploader, against the stand-in server.
    /// </summary>
    public class QueueUploadTests : IDisposable
    {
        private readonly BackendServer server = new BackendServer(BackendServer.FreePort());
        /// <summary>
        /// Only PortalUser is fixed here; PortalGuid and BaseUrl are filled in the constructor once
        /// the portal exists and the server is running.
        /// </summary>
        private readonly Binding binding = new Binding { PortalUser = "ann@example.test" };
        /// <summary>
        /// The sixty-second limit bounds every queue read and event wait here, so a stuck pipe ends
        /// the test rather than hanging the run.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        /// <summary>
        /// A fresh folder per test instance holds both queue ends, the client cache, the queued
        /// file and the session cache of the expired-session test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "qm-" + Guid.NewGuid().ToString("N"));
        private readonly AttachmentQueues addin, monitor;
        private readonly ZendaVoClient client;
        /// <summary>
        /// The 25 bytes a to y; with the chunk size of 10 set below, they go up as chunks of 10, 10
        /// and 5.
        /// </summary>
        private readonly byte[] content = Enumerable.Range(0, 25).Select(i => (byte)('a' + i)).ToArray();

        public QueueUploadTests()
        {
            var portal = server.Store.AddPortal(Guid.NewGuid(), "Test portal", "TEST");
            server.Store.AddUser(portal, binding.PortalUser, "secret");
            // Sets the three-chunk split that the progress totals 10, 20, 25 and the single stored
            // chunk key in the cancel test rely on.
            server.Store.ChunkSize = 10;
            server.Start();
            binding.PortalGuid = portal.Guid;
            binding.BaseUrl = server.ServiceUrl(portal.Guid);
            client = new ZendaVoClient(new Uri(binding.BaseUrl), binding, "Tests", "1.0.0.0", new ClientCache(Path.Combine(root, "cache")));

            // The monitor gets the add-in's handles crossed over, as on its command line.
            addin = new AttachmentQueues(root);
            // The monitor end can only start after this call, because it needs the handles created
            // here.
            addin.Start(cts.Token, out var writeHandle, out var readHandle);
            monitor = new AttachmentQueues(root);
            monitor.Start(readHandle, writeHandle, cts.Token);
        }

        public void Dispose()
        {
            // Cancelled first, so a read still blocked on a queue returns before the queues are
            // disposed.
            cts.Cancel();
            addin.Dispose();
            monitor.Dispose();
            server.Dispose();
        }

        private async Task<MelraRiaAttachment> Queue()
        {
            // Login must succeed before PreCreateMessage, which runs with the session it sets up.
            Assert.True(await client.Login(binding.PortalUser, "secret", cts.Token));
            var messageGuid = (await client.ExecuteTaskAsync(new PreCreateMessage(), Method.POST, cts.Token)).Response.MessageGuid;
            var path = Path.Combine(root, "report.txt");
            File.WriteAllBytes(path, content);
            // BindingKey is what the monitor end later passes to ResetSession to ask for a new
            // session for this account.
            var attachment = new MelraRiaAttachment(path) { BindingKey = binding.GetKey() };
            await new ChunkedAttachmentUploader().Upload(client, messageGuid, new List<MelraRiaAttachment> { attachment }, cts.Token, true);
            // The command carries the session token and service url as they are now; the
            // expired-session test rewrites both in the message before re-enqueuing it.
            addin.Queue.WriteObject(new ClientServiceCommand
            {
                UploadFile = new AttachmentQueueMessageData
                {
                    AttachmentGuid = attachment.AttachmentGuid,
                    UploadFile = new UploadFileData { SessionToken = client.SessionToken, ServiceUri = client.BaseUrl.AbsoluteUri, Data = Serializer.Serialize(attachment) }
                }
            }, true);
            return attachment;
        }

        private Task Upload(BasicMessage<ClientServiceCommand> m, CancellationToken token)
        {
            // The uploader is given no client; it works from the session token and service url in
            // the message, and reports through the monitor end.
            var uploader = new AttachmentUploader(monitor, m.Data.UploadFile);
            uploader.Prepare();
            return uploader.Start(token);
        }

        /// <summary>
        /// ReadObject blocks, so it runs on the thread pool and .Result waits on it, with the
        /// shared token ending the read if nothing comes.
        /// </summary>
        private BasicMessage<ClientServiceCommand> Read(AttachmentQueues end) => Task.Run(() => end.Queue.ReadObject(cts.Token)).Result;

        [Fact]
        public async Task QueuedUploadIsSentInChunksAcknowledgedAndReported()
        {
            var attachment = await Queue();

            // The first message at the monitor end is the UploadFile command that Queue wrote.
            var m = Read(monitor);
            Assert.Equal(AttachmentQueueCommand.Upload, m.Data.UploadFile.Command);
            await Upload(m, cts.Token);
            // Acknowledged only after the upload; the empty out folder checked last depends on
            // this.
            m.Ack();

            Assert.Equal(content, server.Store.Attachments[attachment.AttachmentGuid].Content());
            // The uploader writes its status into the message's own data, so the object read above
            // now shows Done.
            Assert.Equal("Done", m.Data.UploadFile.UploadFile.Status);
            // One progress report per chunk arrives at the add-in end, and BytesUploaded is the
            // running total 10, 20, 25.
            var progress = Enumerable.Range(0, 3).Select(_ => Read(addin).Data.ShowProgress).ToList();
            Assert.All(progress, p => Assert.Equal(attachment.AttachmentGuid, p.AttachmentGuid));
            Assert.Equal(new long[] { 10, 20, 25 }, progress.Select(p => p.BytesUploaded));
            // The monitor end acknowledged the line, so the add-in end dropped its stored copy.
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "toolbar", "out")));
        }

        [Fact]
        public async Task CancelCommandStopsTheUploadAfterTheCurrentChunkAndTheAddinIsTold()
        {
            var attachment = await Queue();
            var m = Read(monitor);
            // Kept apart from cts, so cancelling the upload leaves the test's own reads and waits
            // running.
            var upload = new CancellationTokenSource();
            var reached = new ManualResetEventSlim();
            var cancelled = new ManualResetEventSlim();
            // Holds the upload after its first chunk until the cancel has come through the queue.
            EventHandler<AttachmentUploadProgress> hold = (s, p) => { if (p.Position > 0) { reached.Set(); cancelled.Wait(cts.Token); } };
            // Progress is a static event, so the handler is removed in finally to keep it from
            // firing in later tests.
            AttachmentUploader.Progress += hold;
            try
            {
                // Off the test's context, which the waits below hold.
                var task = Task.Run(() => Upload(m, upload.Token));

                // Returns once the first chunk is done, so the cancel arrives mid-upload.
                reached.Wait(cts.Token);
                // The cancel goes through the queue as an add-in command would, reusing the upload
                // data of the message being processed.
                addin.Queue.WriteObject(new ClientServiceCommand
                {
                    UploadFile = new AttachmentQueueMessageData { AttachmentGuid = attachment.AttachmentGuid, Command = AttachmentQueueCommand.Cancel, UploadFile = m.Data.UploadFile.UploadFile }
                }, true);
                var cancel = Read(monitor);
                Assert.Equal(AttachmentQueueCommand.Cancel, cancel.Data.UploadFile.Command);
                // Acting for the runner after reading the Cancel command, the test cancels the
                // upload's token and only then lets the held progress handler return.
                upload.Cancel();
                cancelled.Set();

                // Released after its token was cancelled, the upload stops before a second chunk
                // and its task ends cancelled.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => task);
                Assert.True(task.IsCanceled);
                // The 10-byte report was sent before the hold, and the failure report follows it
                // at the add-in end.
                Assert.Equal(10, Read(addin).Data.ShowProgress.BytesUploaded);
                Assert.Equal(attachment.AttachmentGuid, Read(addin).Data.ShowFailed.AttachmentGuid);
                // Only chunk 1 reached the server.
                Assert.Equal(new[] { 1 }, server.Store.Attachments[attachment.AttachmentGuid].Data.Keys);
            }
            finally
            {
                AttachmentUploader.Progress -= hold;
            }
        }

        [Fact]
        public async Task ExpiredSessionAsksTheAddinForANewOneAndTheRetrySucceeds()
        {
            var attachment = await Queue();
            // the auth token the add-in keeps from its sign-in
            Assert.True(await client.GetAuthToken(cts.Token));
            // With the session dropped on the server, the uploader's call fails with 811, which
            // surfaces here as an exception rather than a retry by the uploader.
            server.Store.Sessions.Remove(client.SessionToken);
            var m = Read(monitor);

            var error = await Assert.ThrowsAsync<ZendaVoServicesException>(() => Upload(m, cts.Token));
            Assert.Equal("811", error.Response.ErrorCode);

            // The add-in's end answers with a new session as QueueHandlerLauncher's ResetSession
            // branch does (its read loop runs only beside a started monitor, which Mono cannot
            // start); the runner's read loop goes on meanwhile and gets the message again once it
            // is re-enqueued.
            ZendaVoClient.LocalCacheRootPath = Path.Combine(root, "sessions");
            binding.PublicServiceInfo = new PublicGetServiceResponse();
            // Started before the re-enqueue, so a read is already waiting at the monitor end when
            // the message comes back.
            var again = Task.Run(() => monitor.Queue.ReadObject(cts.Token));
            // Plays the add-in end: it reads the ResetSession request, re-authenticates a client
            // built from the binding, writes the new session back, and acknowledges the request.
            var addinEnd = Task.Run(async () =>
            {
                var request = addin.Queue.ReadObject(cts.Token);
                Assert.Equal(binding.GetKey(), request.Data.ResetSession.BindingKey);
                var s = await new SessionManager { AppName = "Tests", AppVersion = "1.0.0.0" }.GetSessionFromBinding(() => binding).GetClient(true, false);
                Assert.True(await s.ReAuthenticate(cts.Token));
                addin.Queue.WriteObject(new ClientServiceCommand { ResetSessionResponse = new ResetSessionResponse { ServiceUrl = s.BaseUrl.AbsoluteUri, SessionToken = s.SessionToken } }, false);
                request.Ack();
            });
            // Returns the reply's service url and session token, so it needs the add-in end task
            // above already running to answer it.
            var state = monitor.ResetSession(attachment.BindingKey);
            await addinEnd;
            // The uploader reads its session from the message, so the new values must be written
            // into it before re-enqueuing.
            m.Data.UploadFile.UploadFile.ServiceUri = state.ServiceUrl;
            m.Data.UploadFile.UploadFile.SessionToken = state.SessionToken;
            monitor.Queue.ReEnqueue(m);

            // The retry with the new session uploads all 25 bytes.
            await Upload(await again, cts.Token);
            Assert.Equal(content, server.Store.Attachments[attachment.AttachmentGuid].Content());
        }
    }
}
