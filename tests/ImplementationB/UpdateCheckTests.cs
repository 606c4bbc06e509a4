using System;
using System.Threading;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Update;
using Tests.Libs;
using Xunit;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace Tests.ImplementationB
{
    /// <summary>
    /// UpdateCheck.CheckForUpdates against the versions in the account's service settings (the
    /// add-in is version 0.0.0.0 here). True means no update dialog was needed; the dialog is WPF.
    /// </summary>
    public class UpdateCheckTests
    {
        public UpdateCheckTests() => LibsLog.UseTempFolder();

        private static Task<bool> Check(string required, DateTime? lastPrompt = null) => UpdateCheck.CheckForUpdates(null, new SecureAccountBinding
        {
            LastUpdatePrompt = lastPrompt,
            ServiceSettings = new GetServiceSettingsResponse { RequiredToolbarVersion = required, CurrentToolbarVersion = "0.0.0.0" }
        }, null, CancellationToken.None);

        [Fact]
        public async Task RequiredVersionWithOtherPartCountIsNotComparedAndAsksNothing()
        {
            Assert.True(await Check("1.0"));
        }

        [Fact]
        public async Task NewerRequiredVersionIsNotAskedForAgainWithinADay()
        {
            Assert.True(await Check("0.0.0.10", DateTime.Now.AddHours(-23)));
        }
    }
}
