/*
 * Checks how attachments are split into fixed-size chunks and joined back together. The tests
 * cover the chunk count for a given size, the merging of numbered part files into one output, and
 * two upload paths that post each chunk over HTTP. The upload tests point the client at a local
 * HttpListener that answers every request with an empty success and records each request's body
 * length. This lets the number and sizes of the chunks be checked once the listener is stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using galvadex.API.Deprecated;
using galvadex.Client;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.Utils;
using Xunit;
using Deprecated = galvadex.Client.API.Deprecated;
using DeprecatedEncoding = galvadex.Utils.Deprecated.CEncoding;

namespace Tests.Libs
{
    public class ChunkCountTests
    {
        [Fact]
        public void LastChunkCarriesTheRest()
        {
            // 2500 bytes in 1000-byte chunks gives 1000, 1000 and a last chunk of 500, so three.
            // An exact multiple such as 2000 gives two, with no empty chunk.
            Assert.Equal(3, CAttachments.GetChunksCount(2500, 1000));
            Assert.Equal(2, CAttachments.GetChunksCount(2000, 1000));
        }

        [Fact]
        public void MergedPartsReplaceALongerOldFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // The parts carry numbered suffixes, and merged in order they form "new text".
            File.WriteAllText(Path.Combine(folder, "doc.00001"), "new ");
            File.WriteAllText(Path.Combine(folder, "doc.00002"), "text");
            string output = Path.Combine(folder, "out", "doc.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            // The output already exists and is longer than the merged result, so any leftover
            // bytes would show if the file were not replaced.
            File.WriteAllText(output, "an older and much longer download");

            CfsHelper.MergeFiles(2, folder, "doc", output, 5, false);

            Assert.Equal("new text", File.ReadAllText(output));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MergeFailsOnAPartItCannotRead()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "doc.00001"), "new ");
            File.WriteAllText(Path.Combine(folder, "doc.00002"), "text");

            // The second part is held open with no sharing, so the merge cannot read it and must
            // let the IOException out.
            using (new FileStream(Path.Combine(folder, "doc.00002"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.ThrowsAny<IOException>(() => CfsHelper.MergeFiles(2, folder, "doc", Path.Combine(folder, "doc.txt"), 5, false));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UploadSendsTheRestOfTheFileAsLastChunk()
        {
            string file = Path.GetTempFileName();
            // The file holds 2500 zero bytes, so the three chunks are 1000, 1000 and 500 long.
            File.WriteAllBytes(file, new byte[2500]);
            string url = $"http://127.0.0.1:{Server.BackendServer.FreePort()}/attachments/";
            var posts = new List<long>();
            var listener = Listen(url, posts);
            var act = new CActivation("user@mail.example", Guid.NewGuid().ToString(), "https://pen.mail.example/services/services.aspx");
            act.SetPEN(new CPEN("Portal", act.penGuid));

            try
            {
                // The chunk size is 1000, and "chunk" is passed as the base name.
                CClientServices.UploadAttachment(act, url, file, 1, 1000, "chunk");
            }
            finally
            {
                listener.Stop();
                File.Delete(file);
            }

            // Only the count is checked here; the listener records one entry per request.
            Assert.Equal(3, posts.Count);
        }

        [Fact]
        public void MonitoredUploadSendsEveryChunkAndReportsTheEnd()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[2500]);
            string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(temp);
            string url = $"http://127.0.0.1:{Server.BackendServer.FreePort()}/attachments/";
            var posts = new List<long>();
            var listener = Listen(url, posts);
            var attach = new DeprecatedEncoding();
            // A single attachment for the multi-attachment upload: the file to read, its base name
            // and the URL the parts go to.
            attach.SetValue("str-attachId", "a-1");
            attach.SetValue("str-filename", "doc.bin");
            attach.SetValue("str-tmpFullFileName", file);
            attach.SetValue("str-baseName", "chunk");
            attach.SetValue("str-uploadUrl", url);
            var list = new DeprecatedEncoding();
            list.SetValue("enc-attach1", attach);
            var request = new CRequestServiceMessage(EMail2Service.e2sSvcUploadAttachmentPart, "cpguid", "e2uk", "pen", 0, 0, 0, 0);
            var ended = new ManualResetEventSlim();
            galvadex.Client.API.UploadCompletedEventArgs result = null;

            try
            {
                Deprecated.CAttachmentHandling.UploadMultiAttachAsync2(list, request, temp, 1000, (s, e) => { result = e; ended.Set(); }, null);
                // The upload reports through the callback, and the timed wait keeps the test from
                // hanging if the callback never comes.
                Assert.True(ended.Wait(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                listener.Stop();
                File.Delete(file);
            }

            Assert.False(result.cancelled);
            // The lengths are in the order received, so the chunks arrived one after another with
            // the remainder last.
            Assert.Equal(new long[] { 1000, 1000, 500 }, posts);
        }

        /// <summary>Answers every request at the URL with an empty 200, noting each body's length.</summary>
        private static HttpListener Listen(string url, List<long> posts)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Serves requests on a background task until Stop makes GetContext throw, which ends
            // the loop quietly.
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        // The lock guards the list, which this background task fills while the
                        // test thread may read it.
                        lock (posts) posts.Add(context.Request.ContentLength64);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            });
            return listener;
        }
    }
}
