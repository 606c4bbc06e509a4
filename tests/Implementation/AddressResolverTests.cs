using System;
using System.Linq;
using System.Reflection;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Implementation.AddressResolution;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Tests.Libs;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>
    /// The resolver chain the add-in builds (AddressResolver.CreateInstance) over the Outlook and
    /// Redemption stand-ins; the chain reads only the module's host application. Under Mono the
    /// Redemption link runs only until some code in the process has tried to load
    /// SecureMessageViewModel (WPF); after that Mono rejects its CMailItemEvents and the Outlook
    /// link resolves instead, so the address-book test holds for either link.
    /// </summary>
    [Collection("CConfig")]
    public class AddressResolverTests : IDisposable
    {
        private readonly ApplicationClass outlook = new ApplicationClass("Tests", "Ann", "ann@example.test");
        private readonly AddressResolver chain;

        public AddressResolverTests()
        {
            LibsLog.UseTempFolder();
            CRegistry.productName = "Tests.Implementation " + Guid.NewGuid().ToString("N");
            CRegistry.CreateCUKey();
            AddinModuleWithoutWpf.Create(outlook);
            chain = AddressResolver.CreateInstance(outlook.Version.Split('.').Select(int.Parse).First());
            // the stored alias cache as the add-in's start-up loads it (COlState.Init)
            LoadAliasCache("{\"/o=example/ou=exchange/cn=carol\":\"carol@example.test\"}");
        }

        public void Dispose()
        {
            AddinModuleWithoutWpf.Release();
            Registry.CurrentUser.DeleteSubKeyTree(CRegistry.registryHome, false);
            CRegistry.productName = string.Empty;
        }

        private static void LoadAliasCache(string json) =>
            typeof(AddinModule).Assembly.GetType("galvadex.Client.MapiHelper")
                .GetMethod("ImportCachedSmtpDictionary", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { json });

        private MailItem Mail(string to)
        {
            var mail = (MailItem)outlook.CreateItem(OlItemType.olMailItem);
            mail.Recipients.Add(to);
            return mail;
        }

        [Fact]
        public void DirectoryAddressIsResolvedFromTheStoredCache()
        {
            var resolved = chain.Resolve(Mail("Carol </o=example/ou=exchange/cn=carol>"), EResolveWhat.All).First();

            Assert.Equal("/o=example/ou=exchange/cn=carol", resolved.OriginalAddress);
            Assert.Equal("carol@example.test", resolved.PrimarySmtpAddress);
        }

        [Fact]
        public void UncachedAddressIsLookedUpInTheAddressBookAndTheCacheIsSaved()
        {
            var resolved = chain.Resolve(Mail("Bob <bob@example.test>"), EResolveWhat.All).ToList();

            Assert.Equal("bob@example.test", resolved[0].PrimarySmtpAddress);
            Assert.Equal("ann@example.test", resolved.Last().PrimarySmtpAddress);
            var saved = CCryptoEngine.Decrypt(CRegistry.GetCUValue("B3DV56KX"));
            Assert.Contains("\"bob@example.test\"", saved);
            Assert.Contains("carol@example.test", saved);
        }
    }
}
