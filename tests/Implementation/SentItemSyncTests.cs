using System;
using System.Threading;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.SyncSentItems;
using MelraRia.ClientLib;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using Tests.Libs;
using Xunit;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace Tests.Implementation
{
    /// <summary>
    /// The sent-items sync takes a session only when its Outlook account is an Exchange (or
    /// EAS) one; the profile's account is that of its Exchange mailbox. The token is cancelled, so
    /// the sync loop that AddSession starts makes one pass and stops.
    /// </summary>
    [Collection("CConfig")]
    public class SentItemSyncTests : IDisposable
    {
        private readonly ApplicationClass outlook = new ApplicationClass("Tests", "Ann", "ann@example.test");

        public SentItemSyncTests()
        {
            LibsLog.UseTempFolder();
            AddinModuleWithoutWpf.Create(outlook);
        }

        public void Dispose() => AddinModuleWithoutWpf.Release();

        [Fact]
        public void ExchangeAccountWithSyncSentItemsIsRegistered()
        {
            var portal = Guid.NewGuid();
            var rdo = RedemptionLoader.NewRdoSession();
            rdo.MAPIOBJECT = outlook.Session.MAPIOBJECT;
            var binding = new SecureAccountBinding
            {
                PortalUser = "ann@example.test",
                PortalGuid = portal,
                OutlookAccountEntryId = rdo.Accounts.Item(1).CurrentUser.EntryID,
                ServiceSettings = new GetServiceSettingsResponse { SyncSentItems = new BoolFeature { Enabled = true } }
            };
            SecureAccountBinding.Add(binding);
            var sync = new SentItemSynchronizer(new CancellationToken(true));

            sync.AddSession(new Session(binding, () => throw new InvalidOperationException("no server here"), null,
                Guid.Empty, portal, binding.PortalUser, new ClientCache(null)));

            Assert.True(sync.IsSyncSentOn(binding));
        }
    }
}
