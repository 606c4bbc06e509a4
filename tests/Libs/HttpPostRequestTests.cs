/*
 * Posts a support request, encoded as a sys-msg, to a BackendServer started on a free port, then
 * checks what the server stored and what the reply decodes to. Each test gets a fresh server from
 * the field initializer. The constructor starts it after CLog output is sent to the temp folder,
 * and Dispose stops it. Received reads the one support report the server stored. Two form posts
 * are covered, the utils CHttpPostRequest and the legacy one with url-encoded data. A third test
 * checks that the legacy asynchronous buffer upload reports its end to a progress monitor.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using galvadex.Utils;
using Server;
using Xunit;
using Legacy = galvadex.Client.COMAddin.OL.Legacy;
using LegacySupport = galvadex.Client.COMAddin.OL.Legacy.Support;
using Support = galvadex.Services.Support;

namespace Tests.Libs
{
    /// <summary>The support sys-msg posted as form field encodedData to the stand-in server, by each CHttpPostRequest.</summary>
    public class HttpPostRequestTests : IDisposable
    {
        /// <summary>
        /// Holds &amp;, &lt;, &gt;, +, % and double quotes, so equality after the round trip shows
        /// the value survived both the sys-msg encoding and the form encoding.
        /// </summary>
        private const string Description = "R&D <team> + 50% = \"done\"";
        private readonly BackendServer server = new BackendServer(BackendServer.FreePort());

        public HttpPostRequestTests()
        {
            // Runs before Start, so CLog points at the temp folder before any code in the test can
            // log.
            LibsLog.UseTempFolder();
            server.Start();
        }

        public void Dispose() => server.Dispose();

        /// <summary>
        /// Single throws when the server stored no report or more than one, so each assertion made
        /// through it also checks that exactly one post arrived.
        /// </summary>
        private SupportReport Received() => server.Store.SupportReports.Single();

        [Fact]
        public void UtilsFormPostDeliversSupportMessageAndDecodesTheAnswer()
        {
            var request = new Support.CRequestSupportMessage(Legacy.EMail2Service.e2spSvcLogCPData, "cp-1", "e2uk-1", "ann@example.test");
            request.SetValue("desc", Description);
            // The log travels as base64 text, and the final assertion expects the server to hold
            // the decoded bytes 1, 2, 3.
            request.SetValue("log", Convert.ToBase64String(new byte[] { 1, 2, 3 }));
            var http = new CHttpPostRequest();
            http.AddPostData("encodedData", request.Encode());

            string err = "";
            // GetUrl returns the response text and passes errors out through err, which starts
            // empty so the assertion below shows nothing was written to it.
            var response = new Support.CResponseSupportMessage(http.GetUrl(server.SupportUrl, ref err));

            Assert.Equal("", err);
            Assert.Equal(0, response.errCode);
            Assert.Equal(Legacy.EMail2Service.e2spSvcLogCPData, response.command);
            Assert.Equal("ann@example.test", Received().EmailAddress);
            // The second constructor argument of the request arrives at the server as the cp-guid
            // field.
            Assert.Equal("cp-1", Received().Fields["cp-guid"]);
            Assert.Equal(Description, Received().Fields["desc"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, Received().File);
        }

        [Fact]
        public void LegacyFormPostSendsZippedLogsAsSupportServicesDoes()
        {
            string logs = Path.Combine(Path.GetTempPath(), "legacy-logs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(logs);
            File.WriteAllText(Path.Combine(logs, "libx-001.log"), "log line");
            var request = new LegacySupport.CRequestSupportMessage(Legacy.EMail2Service.e2spSvcLogCPData, "cp-2", "e2uk-2", "bob@example.test");
            request.SetValue("pen", "pen-2");
            request.SetValue("desc", Description);
            request.SetValue("txid", "tx-2");
            // The zipped folder becomes the log value, so the stored file should be a zip archive.
            request.SetValue("log", Legacy.Utils.CZipLogUtils.ZipLogFolder(logs));
            // etUrlEncoded sends the form url-encoded, which is where the & and + in Description
            // could be lost.
            var http = new Legacy.CHttpPostRequest(Legacy.EFormEncType.etUrlEncoded);
            http.AddPostData("encodedData", request.Encode());

            string err = "";
            var response = new LegacySupport.CResponseSupportMessage(http.GetUrl(server.SupportUrl, ref err));

            Assert.Equal("", err);
            Assert.Equal(0, response.errCode);
            Assert.Equal("bob@example.test", Received().EmailAddress);
            Assert.Equal("pen-2", Received().Fields["pen"]);
            Assert.Equal(Description, Received().Fields["desc"]);
            Assert.Equal("tx-2", Received().Fields["txid"]);
            // Only the zip signature's first two bytes are checked, not the archive contents.
            Assert.Equal(new byte[] { (byte)'P', (byte)'K' }, Received().File.Take(2));
        }

        [Fact]
        public void LegacyBufferUploadTellsTheMonitorItEnded()
        {
            var request = new Legacy.CEncoding();
            request.SetValue("str-fileName", "part.001");
            var monitor = new EndMonitor();

            // The true return only shows the upload was accepted; the wait below is what shows it
            // finished.
            Assert.True(Legacy.CHttpPostRequest.UploadFileAsync(server.SupportUrl, request, new byte[] { 1, 2, 3 }, monitor));

            // The ten-second bound makes a callback that never comes fail the test instead of
            // hanging it.
            Assert.True(monitor.Ended.Wait(TimeSpan.FromSeconds(10)));
        }

        /// <summary>
        /// Overrides only the completion callback, which sets the event the test thread waits on.
        /// </summary>
        private class EndMonitor : Legacy.CHttpPostRequest.CProgressMonitor
        {
            public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();

            public override void OnUploadFileCompleted(object sender, AsyncCompletedEventArgs e) => Ended.Set();
        }
    }
}
