using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// The pen (portal) icons of the legacy toolbar, by pen guid: taken from the account binding's
    /// branding, or from a branding set of its own for a pen with no binding, and the built-in pen
    /// icon when none is loaded.
    /// </summary>
    public class PenIconCollection
    {
        private readonly ConcurrentDictionary<Guid, PortalBrandingSet> unboundSets = new ConcurrentDictionary<Guid, PortalBrandingSet>();

        public async Task<byte[]> RetrieveImage(string penGuid, int size)
        {
            var brandingSize = size <= 16 ? PortalBrandingSize.Icon16
                             : size <= 24 ? PortalBrandingSize.Icon24
                             : size <= 32 ? PortalBrandingSize.Icon32
                             : size <= 48 ? PortalBrandingSize.Icon48
                             : PortalBrandingSize.Icon64;
            if (!Guid.TryParse(penGuid, out var guid))
            {
                return PortalBrandingSet.GetDefault(brandingSize);
            }

            var set = SecureAccountBinding.All.FirstOrDefault(b => b.PortalGuid == guid)?.Branding;
            if (set == null)
            {
                set = unboundSets.GetOrAdd(guid, g => new PortalBrandingSet(g));
                await set.RetrieveAllImageAsync();
            }
            return set[brandingSize]?.ImageBytes ?? PortalBrandingSet.GetDefault(brandingSize);
        }
    }
}
