/*
 * Exercises AttachmentQueues from both ends of its pipe pair, and the QueueHandlerLauncher start
 * path. One test shows that a failed monitor launch returns false on each of two Start calls. The
 * other sends an upload command from the add-in end to a monitor end, then answers the monitor's
 * ResetSession request. It checks that the reply reaches that caller while the monitor's read loop
 * stays blocked.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using MelraRia.ClientLib.Attachments.Queue;
using Microsoft.Office.Interop.Outlook;
using Tests.Implementation;
using Xunit;

namespace Tests.ZendaVo
{
    /// <summary>
    /// Tests in the same xunit collection never run in parallel, so this class does not overlap
    /// others that touch the shared add-in state.
    /// </summary>
    [Collection("CConfig")]
    public class AttachmentQueuesTests
    {
        [Fact]
        public void FailedLaunchOfTheMonitorLeavesTheNextStartFreeToTryAgain()
        {
            // Under Mono the monitor cannot be started where QueueHandlerLauncher looks for it.
            AddinModuleWithoutWpf.Create(new ApplicationClass("Tests", "Ann", "ann@example.test")).AttachmentQueues =
                new AttachmentQueues(Path.Combine(Path.GetTempPath(), "aq-" + Guid.NewGuid().ToString("N")));
            try
            {
                Assert.False(QueueHandlerLauncher.Start());
                Assert.False(QueueHandlerLauncher.Start());
            }
            finally
            {
                // Release runs in finally, so the add-in module created above is dropped even when
                // an assertion fails.
                AddinModuleWithoutWpf.Release();
            }
        }

        [Fact]
        public async Task UploadGoesToMonitorAndSessionRequestIsAnswered()
        {
            var root = Path.Combine(Path.GetTempPath(), "aq-" + Guid.NewGuid().ToString("N"));
            // The 60-second token bounds every blocking read below, so a message that never
            // arrives ends the wait instead of hanging the run.
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));

            // The add-in end makes the pipes; the monitor end takes them crossed over, as
            // QueueHandlerLauncher passes them on the monitor's command line.
            var addin = new AttachmentQueues(root);
            addin.Start(cts.Token, out var writeHandle, out var readHandle);
            var monitor = new AttachmentQueues(root);
            monitor.Start(readHandle, writeHandle, cts.Token);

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

            // ReadObject blocks, so it runs on a pool thread and the test awaits it.
            var received = await Task.Run(() => monitor.Queue.ReadObject(cts.Token));
            Assert.Equal(attachmentGuid, received.Data.UploadFile.AttachmentGuid);
            Assert.Equal(AttachmentQueueCommand.Upload, received.Data.UploadFile.Command);
            Assert.Equal("old", received.Data.UploadFile.UploadFile.SessionToken);

            // The monitor's reader loop keeps reading; the session answer goes to the waiting
            // ResetSession call, not to the loop.
            var loop = Task.Run(() => monitor.Queue.ReadObject(cts.Token));
            var reset = Task.Run(() => monitor.ResetSession("user@example.com|key"));

            var request = await Task.Run(() => addin.Queue.ReadObject(cts.Token));
            Assert.Equal("user@example.com|key", request.Data.ResetSession.BindingKey);
            addin.Queue.WriteObject(new ClientServiceCommand
            {
                ResetSessionResponse = new ResetSessionResponse { ServiceUrl = "http://127.0.0.1:2/api", SessionToken = "new" }
            }, false);

            var answer = await reset;
            Assert.Equal("new", answer.SessionToken);
            Assert.Equal("http://127.0.0.1:2/api", answer.ServiceUrl);
            // The loop read is still pending, which shows the response went to ResetSession and
            // was not consumed by the general reader.
            Assert.False(loop.IsCompleted);

            // Cancelling first lets pending reads such as the loop task end before both ends are
            // disposed.
            cts.Cancel();
            addin.Dispose();
            monitor.Dispose();
        }
    }
}
