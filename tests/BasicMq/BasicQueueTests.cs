using System;
using System.IO;
using System.Linq;
using System.Threading;
using BasicMq;
using Xunit;

namespace Tests.BasicMq
{
    public class BasicQueueTests
    {
        public class Note
        {
            public string Text { get; set; }
            public int Number { get; set; }
        }

        private static string NewFolder() => Path.Combine(Path.GetTempPath(), "bq-" + Guid.NewGuid().ToString("N"));

        /// <summary>The monitor end takes the add-in's handles crossed over (-op = the add-in's read pipe, -ip = its write pipe).</summary>
        private static BasicQueue<Note> Connect(BasicQueue<Note> server, string serverFolder, string clientFolder, CancellationToken token)
        {
            server.Run(serverFolder, token, out var writeHandle, out var readHandle);
            var client = new BasicQueue<Note>();
            client.Run(clientFolder, token, readHandle, writeHandle);
            return client;
        }

        private static void WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        [Fact]
        public void MessagesGoBothWaysAndTheAckClearsTheStore()
        {
            var root = NewFolder();
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            var server = new BasicQueue<Note>();
            var client = Connect(server, Path.Combine(root, "addin"), Path.Combine(root, "monitor"), cts.Token);

            server.WriteObject(new Note { Text = "upload", Number = 1 }, true);
            server.WriteObject(new Note { Text = "cancel", Number = 2 }, true);
            var first = client.ReadObject(cts.Token);
            var second = client.ReadObject(cts.Token);
            Assert.Equal(new[] { "upload", "cancel" }, new[] { first.Data.Text, second.Data.Text });

            client.WriteObject(new Note { Text = "progress", Number = 50 }, false);
            var answer = server.ReadObject(cts.Token);
            Assert.Equal("progress", answer.Data.Text);
            Assert.Equal(50, answer.Data.Number);

            // The monitor end acknowledged both lines, so the add-in end deletes its stored copies.
            WaitUntil(() => !Directory.EnumerateFiles(Path.Combine(root, "addin", "out")).Any());
            cts.Cancel();
            server.Close();
            client.Close();
        }

        [Fact]
        public void UnacknowledgedMessageIsSentAgainAfterARestart()
        {
            var root = NewFolder();
            var addinFolder = Path.Combine(root, "addin");
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));

            // No monitor ever connects to this end, so nothing acknowledges the message.
            var before = new BasicQueue<Note>();
            before.Run(addinFolder, cts.Token, out _, out _);
            before.WriteObject(new Note { Text = "upload", Number = 7 }, true);
            Assert.Single(Directory.GetFiles(Path.Combine(addinFolder, "out")));
            before.Close();

            var after = new BasicQueue<Note>();
            var client = Connect(after, addinFolder, Path.Combine(root, "monitor"), cts.Token);
            var again = client.ReadObject(cts.Token);
            Assert.Equal("upload", again.Data.Text);
            Assert.Equal(7, again.Data.Number);
            WaitUntil(() => !Directory.EnumerateFiles(Path.Combine(addinFolder, "out")).Any());
            cts.Cancel();
            after.Close();
            client.Close();
        }

        [Fact]
        public void AcknowledgedMessageIsStillReadAfterAReconnect()
        {
            var root = NewFolder();
            var addinFolder = Path.Combine(root, "addin");
            var monitorFolder = Path.Combine(root, "monitor");
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            var server = new BasicQueue<Note>();
            var client = Connect(server, addinFolder, monitorFolder, cts.Token);

            client.WriteObject(new Note { Text = "progress", Number = 3 }, true);
            // The add-in end acknowledged the line, so the monitor end deleted its stored copy.
            WaitUntil(() => !Directory.EnumerateFiles(Path.Combine(monitorFolder, "out")).Any());

            // A reconnect on the open pipes before anything read the message.
            server.Run(addinFolder, cts.Token, out _, out _);
            var message = server.ReadObject(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
            Assert.Equal("progress", message.Data.Text);
            message.Ack();
            Assert.Empty(Directory.GetFiles(Path.Combine(addinFolder, "in")));
            cts.Cancel();
            server.Close();
            client.Close();
        }
    }
}
