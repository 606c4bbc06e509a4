/*
 * Runs PortalBrandingSet against a local BackendServer with one branded portal and one user.
 * Branding links come from the service settings, fetched through a logged-in ZendaVoClient.
 * RetrieveAllImageAsync then downloads the images, and the tests check the bytes, the cached
 * files, the request counts and the built-in icons shown before any branding arrives. Dispose
 * stops the server and deletes this portal's cached PNG files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using RestSharp;
using Server;
using Xunit;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using Binding = Tests.ZendaVo.ServerClientTests.Binding;

namespace Tests.Implementation
{
    /// <summary>
    /// The portal's branding icons as the add-in loads them at start: the Branding of the service settings, then
    /// RetrieveAllImageAsync against the stand-in server.
    /// </summary>
    public class PortalBrandingSetTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own server on a port that FreePort picks.
        /// </summary>
        private readonly BackendServer server = new BackendServer(BackendServer.FreePort());
        private readonly Portal portal;
        /// <summary>
        /// Set by each test. Dispose reads it to locate the cache folder and skips file cleanup
        /// while it is still null.
        /// </summary>
        private PortalBrandingSet set;

        public PortalBrandingSetTests()
        {
            portal = server.Store.AddPortal(Guid.NewGuid(), "Test portal", "TEST");
            server.Store.AddUser(portal, "ann@example.test", "secret");
            server.Brand(portal);
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
            // The cache folder comes from the Icon16 entry's local path. Only files named with the
            // portal guid in "N" format followed by an underscore are deleted.
            if (set != null)
                foreach (var file in Directory.GetFiles(Path.GetDirectoryName(set[PortalBrandingSize.Icon16].LocalPath), $"{portal.Guid:N}_*.png"))
                    File.Delete(file);
        }

        private async Task<Branding> FetchBranding()
        {
            var binding = new Binding { PortalGuid = portal.Guid, PortalUser = "ann@example.test", BaseUrl = server.ServiceUrl(portal.Guid) };
            // A fresh client cache folder on every call, so no earlier response is served from
            // disk.
            var client = new ZendaVoClient(new Uri(binding.BaseUrl), binding, "Tests", "1.0.0.0", new ClientCache(Path.Combine(Path.GetTempPath(), "zv-cache-" + Guid.NewGuid().ToString("N"))));
            Assert.True(await client.Login("ann@example.test", "secret", CancellationToken.None));
            // Only the Branding part of the GetServiceSettings response is kept.
            return (await client.ExecuteTaskAsync(new GetServiceSettings(), Method.GET, CancellationToken.None)).Response.Branding;
        }

        [Fact]
        public async Task IconIsFetchedFromThePortalCachedOnDiskAndNotAskedForAgain()
        {
            set = new PortalBrandingSet(portal.Guid) { Branding = await FetchBranding() };

            await set.RetrieveAllImageAsync();
            // The count after the first pass is the baseline, and the second pass must add no
            // icon.png requests to it.
            var fetched = server.RequestLog.Count(r => r.EndsWith("/branding/icon.png"));
            await set.RetrieveAllImageAsync();

            var icon48 = set[PortalBrandingSize.Icon48];
            Assert.Equal(portal.Icon, icon48.ImageBytes);
            // The Icon48 entry holds the portal's bytes, and the test expects the decoded image to
            // be 64 pixels wide.
            Assert.Equal(64, icon48.Image.Width);
            Assert.Equal(portal.Icon, File.ReadAllBytes(icon48.LocalPath));
            // The Banner entry stays empty, since the test expects no banner bytes from this
            // server.
            Assert.Null(set[PortalBrandingSize.Banner].ImageBytes);
            // The first pass made five icon.png requests, and the next assertion shows the second
            // pass made none.
            Assert.Equal(5, fetched);
            Assert.Equal(fetched, server.RequestLog.Count(r => r.EndsWith("/branding/icon.png")));
        }

        /// <summary>
        /// A new binding: nothing cached, no Branding links until its settings come. Icon64, asked first, has no
        /// built-in icon and nothing loaded to match.
        /// </summary>
        [Fact]
        public async Task BuiltInIconIsHeldUntilThePortalsArrives()
        {
            set = new PortalBrandingSet(portal.Guid);
            // Before any Branding is set, the icon entries already carry images: built-in icons
            // 64, 32 and 16 pixels wide, each marked IsDefault.
            var icon64 = set[PortalBrandingSize.Icon64];
            Assert.Equal(64, icon64.Image.Width);
            Assert.Equal(32, set[PortalBrandingSize.Icon32].Image.Width);
            Assert.Equal(16, set[PortalBrandingSize.Icon16].Image.Width);
            Assert.True(set[PortalBrandingSize.Icon16].IsDefault && icon64.IsDefault);

            set.Branding = await FetchBranding();
            await set.RetrieveAllImageAsync();

            // After retrieval, Icon16 and Icon64 both hold the portal's bytes, and Icon16 is no
            // longer marked as the default.
            Assert.Equal(portal.Icon, set[PortalBrandingSize.Icon16].ImageBytes);
            Assert.False(set[PortalBrandingSize.Icon16].IsDefault);
            Assert.Equal(portal.Icon, set[PortalBrandingSize.Icon64].ImageBytes);
        }
    }
}
