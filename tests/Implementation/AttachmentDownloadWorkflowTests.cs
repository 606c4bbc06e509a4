using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Downloads the attachments of one message whose parts, each one file at a file: URL, hold
        /// the given texts; every attachment has the base name given.
        /// </summary>
        private static List<string[]> DownloadParts(string baseName, params string[] texts)
        {
            var attachments = new List<CEncoding>();
            var session = new CEncoding();
            for (int i = 0; i < texts.Length; i++)
            {
                var attachment = new CEncoding();
                attachment.SetValue("int-attachId", i + 1);
                attachment.SetValue("str-baseName", baseName);
                attachment.SetValue("str-fileName", "report" + i + ".pdf");
                attachment.SetValue("int-size", (long)texts[i].Length);
                attachments.Add(attachment);
                var source = Path.GetTempFileName();
                File.WriteAllText(source, texts[i]);
                var part = new CEncoding();
                part.SetValue("str-downloadUrl", new Uri(source).AbsoluteUri);
                session.SetValue("attachmentInfo" + i, Child("enc-parts", Child("enc-part1", part)));
            }
            var folder = Path.Combine(Path.GetTempPath(), "download-" + Guid.NewGuid().ToString("N"));
            var workflow = new AttachmentDownloadWorkflow(null, Guid.NewGuid().ToString(), attachments, null, folder);
            typeof(AttachmentDownloadWorkflow).GetField("_sessionData", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(workflow, session);
            return (List<string[]>)typeof(AttachmentDownloadWorkflow)
                .GetMethod("DownloadAttachments", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(workflow, new object[] { (Func<bool>)(() => false), (Action<Action<ProgressViewModel>>)(update => { }) });
        }

        /// <summary>Two attachments of one message were both stored on the portal as "scan".</summary>
        [Fact]
        public void AttachmentsWithTheSameBaseNameKeepTheirOwnParts()
        {
            var parts = DownloadParts("scan-" + Guid.NewGuid().ToString("N"), "first attachment", "second attachment");

            Assert.Equal("first attachment", File.ReadAllText(parts[0][0]));
            Assert.Equal("second attachment", File.ReadAllText(parts[1][0]));
        }

        /// <summary>Two messages are opened one after the other, each with an attachment stored as "scan".</summary>
        [Fact]
        public void DownloadsOfAttachmentsWithTheSameBaseNameKeepTheirOwnParts()
        {
            var baseName = "scan-" + Guid.NewGuid().ToString("N");
            var first = DownloadParts(baseName, "first message");
            DownloadParts(baseName, "second message");

            Assert.Equal("first message", File.ReadAllText(first[0][0]));
        }
    }
}
