#region

using System.Collections.Generic;
using System.Linq;
using galvadex.Client.COMAddin.OL.Legacy;
using Microsoft.Office.Interop.Outlook;
using NLog;

#endregion

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class OutlookAddressResolver : AddressResolver
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        public OutlookAddressResolver(IAddressResolverHelper helper, AddressResolver innerResolver) : base(helper,
            innerResolver)
        {
        }

        /// <summary>
        /// Fills PrimarySmtpAddress in place on the matching ResolvedAddress; failures are only
        /// logged and leave the entry unresolved for later resolvers.
        /// </summary>
        public override void Resolve(List<AddressEntry> addressEntries, List<ResolvedAddress> nameResolutions)
        {
            // Everything added to the container is released when the method exits, including on
            // exceptions.
            using var com = new CComContainer();
            // Entries and resolutions are paired by position; if one list is longer, the extra
            // items are silently skipped, so callers must keep both lists aligned.
            foreach (var ae in addressEntries.Zip(nameResolutions, (ae, nr) =>new{ Entry =  ae, Resolution = nr}))
            {
                // A resolution filled by an earlier resolver is left untouched, so only
                // still-unresolved addresses reach Outlook.
                if (ae.Resolution.IsResolved) continue;


                // Only Exchange entries go through GetExchangeUser; every other type is expected
                // to carry its SMTP address directly in Address.
                if (ae.Entry.Type == "EX")
                {
                    // must always cleanup exchangeUser object or outlook will keep sorta-hanging until dead address book
                    // oddly enough explictly calling marshalreleasecomobject doesn't work, but whatever. gotta work.
                    // If this is not cleaned up, then returns wrong object and outlook gets stuck.
                    dynamic exchangeUser = com.Add(((dynamic) com.Add(ae.Entry, "Resolve")).GetExchangeUser());

                    // But even then GetExchangeUser() can fail, because of lack of configuration,
                    // so we will only update resolution if the GetExchangeUser gave us proper SMTP address
                    if (CUtils.IsSingleEmailAddressValid(exchangeUser.PrimarySmtpAddress))
                    {
                        ae.Resolution.PrimarySmtpAddress = exchangeUser.PrimarySmtpAddress;
                        LogResolution(ae.Resolution.OriginalAddress, exchangeUser.PrimarySmtpAddress);
                    }
                    else
                    {
                        logger.Info("Trying to resolve " + ae.Resolution.OriginalAddress +
                                    " with Outlook returned " + exchangeUser.PrimarySmtpAddress);
                    }
                }
                else
                {
                    if (CUtils.IsSingleEmailAddressValid(ae.Entry.Address))
                    {
                        ae.Resolution.PrimarySmtpAddress = ae.Entry.Address;
                        LogResolution(ae.Resolution.OriginalAddress, ae.Entry.Address);
                    }
                    else
                    {
                        logger.Info("Trying to resolve " + ae.Resolution.OriginalAddress + " with Outlook failed.");
                    }
                }
            }
        }
    }
}
