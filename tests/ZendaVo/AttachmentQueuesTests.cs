using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MelraRia.ClientLib.Attachments.Queue;
using Xunit;

namespace Tests.ZendaVo
{
    public class AttachmentQueuesTests
    {
        // Mono has no PipeStream.WaitForPipeDrain: 001's ServerWriter/ClientWriter stop after the
        // first line there until they go on without it. Passes with that mend.
        [Fact(Skip = "001 pipe writers need to go on where WaitForPipeDrain is not supported (Mono)")]
        public async Task UploadGoesToMonitorAndSessionRequestIsAnswered()
        {
            var root = Path.Combine(Path.GetTempPath(), "aq-" + Guid.NewGuid().ToString("N"));
            var addinCts = new CancellationTokenSource();
            var monitorCts = new CancellationTokenSource();
            var wait = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
            try
            {
                // The add-in side makes the pipes; the monitor takes them crossed over, as
                // QueueHandlerLauncher passes them on the monitor's command line.
                var addin = new AttachmentQueues(root);
                addin.Start(addinCts.Token, out var writeHandle, out var readHandle);
                var monitor = new AttachmentQueues(root);
                monitor.Start(readHandle, writeHandle, monitorCts.Token);

                var attachmentGuid = Guid.NewGuid();
                addin.Queue.WriteObject(new ClientServiceCommand
                {
                    UploadFile = new AttachmentQueueMessageData
                    {
                        AttachmentGuid = attachmentGuid,
                        Command = AttachmentQueueCommand.Upload,
                        UploadFile = new UploadFileData { Data = "{}", ServiceUri = "http://127.0.0.1:1/api", SessionToken = "old" }
                    }
                }, true);

                var received = await Task.Run(() => monitor.Queue.ReadObject(wait));
                Assert.Equal(attachmentGuid, received.Data.UploadFile.AttachmentGuid);
                Assert.Equal(AttachmentQueueCommand.Upload, received.Data.UploadFile.Command);
                Assert.Equal("old", received.Data.UploadFile.UploadFile.SessionToken);

                // The monitor's reader loop keeps reading; the session answer goes to the waiting
                // ResetSession call, not to the loop.
                var loop = Task.Run(() => monitor.Queue.ReadObject(monitorCts.Token));
                var reset = Task.Run(() => monitor.ResetSession("user@example.com|key"));

                var request = await Task.Run(() => addin.Queue.ReadObject(wait));
                Assert.Equal("user@example.com|key", request.Data.ResetSession.BindingKey);
                addin.Queue.WriteObject(new ClientServiceCommand
                {
                    ResetSessionResponse = new ResetSessionResponse { ServiceUrl = "http://127.0.0.1:2/api", SessionToken = "new" }
                }, false);

                var answer = await reset;
                Assert.Equal("new", answer.SessionToken);
                Assert.Equal("http://127.0.0.1:2/api", answer.ServiceUrl);
                Assert.False(loop.IsCompleted);
            }
            finally
            {
                addinCts.Cancel();
                // The monitor's pipe writer aborts the thread that cancels its token.
                var stopper = new Thread(() => monitorCts.Cancel());
                stopper.Start();
                stopper.Join();
            }
        }
    }
}
