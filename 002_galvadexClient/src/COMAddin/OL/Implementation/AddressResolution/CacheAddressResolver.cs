/*
 * Fills unresolved results with SMTP addresses that MapiHelper finds for their original address
 * strings. It reads only the results list and ignores the address entries.
 */
using System.Collections.Generic;
using AddressEntry = Microsoft.Office.Interop.Outlook.AddressEntry;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution {
    public class CacheAddressResolver : AddressResolver
    {
        public CacheAddressResolver(IAddressResolverHelper helper, AddressResolver innerResolver)
            : base(helper, innerResolver)
        { }

        public override void Resolve(List<AddressEntry> addressEntries, List<ResolvedAddress> nameResolutions)
        {
            foreach (var resolution in nameResolutions)
            {
                // Results already resolved by an outer level are left untouched.
                if (resolution.IsResolved)
                {
                    continue;
                }
                string resolvedSmtp = string.Empty;
                resolvedSmtp = MapiHelper.FindCachedSmtpAddress(resolution.OriginalAddress);
                // A found value is used only if it is non-empty and passes IsValidSmtp. Otherwise
                // the result stays unresolved for the inner levels; for example, a found "a b@c"
                // is ignored.
                if (resolvedSmtp != string.Empty && IsValidSmtp(resolvedSmtp))
                {
                    LogResolution(resolution.OriginalAddress, resolvedSmtp);
                    resolution.PrimarySmtpAddress = resolvedSmtp;
                }
            }
        }
    }
}
