using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Attachments.Queue;
using Tests.Libs;
using Xunit;
using ZendaVo.API.ServiceModel;

namespace Tests.ImplementationB
{
    /// <summary>
    /// QueueHandlerLauncher's reader loop answering the queue monitor over the pipe queue. The
    /// monitor end runs in this process on its own copies of the pipe handles (as the child
    /// inherits them), since the launcher closes the add-in's copies once the monitor is started.
    /// The launcher names the monitor by a Windows path, which on Linux leaves the bare file name,
    /// and Mono starts such a name only from PATH and with its execute bit: a copy of the monitor
    /// goes into a folder on PATH. The monitor itself (WPF) exits at once.
    /// </summary>
    public class QueueHandlerLauncherTests : IDisposable
    {
        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int chmod(string path, uint mode);

        private readonly string root = Path.Combine(Path.GetTempPath(), "qhl-" + Guid.NewGuid().ToString("N"));
        private readonly CancellationTokenSource shutdown = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        private readonly AttachmentQueues addin, monitor;

        public QueueHandlerLauncherTests()
        {
            LibsLog.UseTempFolder();
            var folder = Path.Combine(root, "bin");
            Directory.CreateDirectory(folder);
            var exe = Path.Combine(folder, "MelraRia.QueueMonitor.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelraRia.QueueMonitor.exe"), exe);
            chmod(exe, 0x1ED);
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            addin = new AttachmentQueues(root);
            monitor = new AttachmentQueues(root);
            var module = AddinModuleWithoutWpf.Create(null);
            AddinModuleWithoutWpf.Set(module, "AttachmentQueues", addin);
            AddinModuleWithoutWpf.Set(module, "Sessions", new SessionManager());
            // set by the add-in at start-up; sessions keep their cache under it
            ZendaVoClient.LocalCacheRootPath = Path.Combine(root, "cache");
            AddinModuleWithoutWpf.Set(module, "shutdownTokenSource", shutdown);
        }

        public void Dispose()
        {
            shutdown.Cancel();
            addin.Dispose();
            monitor.Dispose();
            AddinModuleWithoutWpf.Release();
        }

        private static string Dup(string handle) => dup(int.Parse(handle)).ToString();

        [Fact]
        public async Task SessionRequestOfTheMonitorIsAnsweredWithTheAccountsSessionAndUrl()
        {
            var binding = new SecureAccountBinding
            {
                PortalUser = "ann@example.test",
                PortalGuid = Guid.NewGuid(),
                BaseUrl = "http://127.0.0.1:1/portal/api",
                SessionToken = "session-1",
                PublicServiceInfo = new PublicGetServiceResponse()
            };
            SecureAccountBinding.Add(binding);
            addin.Start(shutdown.Token, out var writeHandle, out var readHandle);
            monitor.Start(Dup(readHandle), Dup(writeHandle), shutdown.Token);

            Assert.True(QueueHandlerLauncher.Start(writeHandle, readHandle));
            var loop = Task.Run(() => monitor.Queue.ReadObject(shutdown.Token));
            var answer = await Task.Run(() => monitor.ResetSession(binding.GetKey()));

            Assert.Equal("session-1", answer.SessionToken);
            Assert.Equal("http://127.0.0.1:1/portal/api", answer.ServiceUrl);
        }
    }
}
