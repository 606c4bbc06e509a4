using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using galvadex.Client.COMAddin.OL.Implementation.Workflow;
using galvadex.Utils;
using Tests.Libs;
using torvelia.Client.ToolbarUi;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>
    /// The part downloads of a secure message's attachments, run as Download runs them once the
    /// retrieve request has answered with the part URLs. Download itself awaits the WPF progress
    /// form, which Mono cannot load.
    /// </summary>
    public class AttachmentDownloadWorkflowTests
    {
        public AttachmentDownloadWorkflowTests() => LibsLog.UseTempFolder();

        private static CEncoding Child(string key, CEncoding child)
        {
            var parent = new CEncoding();
            parent.SetValue(key, child);
            return parent;
        }

        /// <summary>The network is gone when the part is fetched: nothing answers on the port.</summary>
        [Fact]
        public void PartThatFailsToDownloadEndsTheDownload()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/part1";
            listener.Stop();
            var attachment = new CEncoding();
            attachment.SetValue("int-attachId", 1);
            attachment.SetValue("str-baseName", "report-" + Guid.NewGuid().ToString("N"));
            attachment.SetValue("str-fileName", "report.pdf");
            attachment.SetValue("int-size", 10L);
            var part = new CEncoding();
            part.SetValue("str-downloadUrl", url);
            var workflow = new AttachmentDownloadWorkflow(null, Guid.NewGuid().ToString(), new[] { attachment }, null, Path.GetTempFileName());
            typeof(AttachmentDownloadWorkflow).GetField("_sessionData", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(workflow, Child("attachmentInfo0", Child("enc-parts", Child("enc-part1", part))));

            var thrown = Assert.Throws<TargetInvocationException>(() => typeof(AttachmentDownloadWorkflow)
                .GetMethod("DownloadAttachments", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(workflow, new object[] { (Func<bool>)(() => false), (Action<Action<ProgressViewModel>>)(update => { }) }));

            Assert.IsType<WebException>(thrown.InnerException);
        }
    }
}
