/*
 * Fills in unresolved addresses through Redemption. An RDO session is attached to an Outlook MAPI
 * session and each unresolved entry is looked up in the address book by its ID. A valid SMTP
 * address becomes the primary address, and the proxy-address property supplies the aliases. COM
 * objects added to the container are released when Resolve returns.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using galvadex.Client.COMAddin.OL.Legacy;
using Microsoft.Office.Interop.Outlook;
using NLog;
using Redemption;

#endregion

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class RedemptionAddressResolver : AddressResolver
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private const string PR_EMS_AB_PROXY_ADDRESSES = "http://schemas.microsoft.com/mapi/proptag/0x800F101E";

        public RedemptionAddressResolver(IAddressResolverHelper helper, AddressResolver innnerResolver) : base(helper,
            innnerResolver)
        {
        }

        public override void Resolve(List<AddressEntry> addressEntries, List<ResolvedAddress> nameResolutions)
        {
            using var com = new CComContainer();

            RDOSession rdoSession = RedemptionLoader.NewRdoSession();
            NameSpace nameSpace = _session;
            // Sessions are tried in order: the stored _session, then the active explorer's
            // session, then the application's session.
            if (nameSpace is null) {
            try
            {
                    Explorer explorer = CMailItemEventHandlerCollection.Instance.ActiveExplorer.Explorer;
                    if (explorer != null)
            {
                        nameSpace = com.Add(explorer.Session);
            }
                else
                {
                        nameSpace = com.Add(AddinModule.CurrentInstance.outlookApp.Session);
                    }
                }
                catch (Exception)
                {
                    nameSpace = com.Add(AddinModule.CurrentInstance.outlookApp.Session);
                }

            }

            // Sharing Outlook's MAPIOBJECT makes Redemption use Outlook's existing logon, so this
            // must happen before any address-book call.
            rdoSession.MAPIOBJECT = nameSpace.MAPIOBJECT;
            logger.Info($"ExchangeConnectionMode is {rdoSession.ExchangeConnectionMode}");

            // Zip pairs entries and resolutions by position and stops at the shorter list.
            foreach (var abSenderEntry in addressEntries.Zip(nameResolutions,
                (ae, nr) => new {Entry = ae, Resolution = nr}))
            {
                // Resolutions that are already filled in are left unchanged.
                if (abSenderEntry.Resolution.IsResolved) continue;

                // Redemption already cheats if the sender is from exchange to get SMTP address
                var userSmtp = rdoSession.CurrentUser.SMTPAddress;

                RDOAddressEntry rdoAddress = rdoSession.AddressBook.GetAddressEntryFromID(abSenderEntry.Entry.ID);

                // An ID that is not found is logged, and that resolution stays unresolved.
                if (rdoAddress is null)
                {
                    logger.Info("Cannot get address entry for ID: " + abSenderEntry.Entry.ID + " while resolving: " +
                                abSenderEntry.Resolution.OriginalAddress);
                }
                else if (CUtils.IsSingleEmailAddressValid(rdoAddress.SMTPAddress))
                {
                    abSenderEntry.Resolution.PrimarySmtpAddress = rdoAddress.SMTPAddress;
                    abSenderEntry.Resolution.Aliases = ExtractAliases(rdoAddress);

                    LogResolution(
                        abSenderEntry.Resolution.OriginalAddress,
                        $"{abSenderEntry.Resolution.PrimarySmtpAddress} ({string.Join(",", abSenderEntry.Resolution.Aliases)})");
                }
                else
                {
                    logger.Info("Redemption gave us " + rdoAddress.SMTPAddress + " while resolving " +
                                abSenderEntry.Resolution.OriginalAddress + " which is not valid.");
                }
            }
        }

        private IEnumerable<string> ExtractAliases(RDOAddressEntry rdoAddress)
        {
            try
            {
                // If the property is not an object array, nothing here runs and an empty array is
                // returned.
                if (rdoAddress[PR_EMS_AB_PROXY_ADDRESSES] is object[] addresses)
                {
                    // The prefix test is case-sensitive. For example, from "SMTP:a@x", "smtp:b@x"
                    // and "SIP:c@x", only "b@x" is kept.
                    var aliases = addresses.Select(address => new {saddress = (string) address})
                        .Where(a => a.saddress.StartsWith("smtp:"))
                        .Select(a => a.saddress.Substring("smtp:".Length));
                    // If no value has the lowercase prefix, every raw value is returned, prefixes
                    // included.
                    if (!aliases.Any())
                        aliases = addresses.Select(address => (string) address);

                    return aliases;
                }
            }
            catch (Exception e)
            {
                logger.Info("Couldn't get aliases from exchange user using Redemption.", e);
            }

            // An empty array is returned when the property is missing, is not an array, or cannot
            // be read.
            return new string[0];
        }
    }
}
