/*
 * Saves results that are already in the resolution list: each resolved entry maps its original
 * address to its primary SMTP address in the alias cache. The cache is written once, after the
 * loop.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class CacheSaver : AddressResolver
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public CacheSaver(IAddressResolverHelper helper) : this(helper, null)
        {
        }

        public CacheSaver(IAddressResolverHelper helper, AddressResolver innerResolver) : base(helper, innerResolver)
        {
        }

        public override void Resolve(List<AddressEntry> addressEntries, List<ResolvedAddress> nameResolutions)
        {
            // This flag limits saving to calls that added at least one entry. With no resolved
            // entries, or an empty list, nothing is written.
            var configChanged = false;
            foreach (var nr in nameResolutions)
            {
                if (nr.IsResolved)
                {
                    logger.Debug("Saving alias cache");
                    configChanged = true;
                    MapiHelper.AddCachedSmtpAddress(nr.OriginalAddress, nr.PrimarySmtpAddress);
                }
            }

            if (configChanged)
                CConfig.SaveAliasesCache();
        }
    }
}
