/*
 * Resolves the addresses on Outlook mail items through a chain of resolvers and remembers each
 * single received-by result by conversation index. A later item in the same conversation that has
 * neither entry ID can then take its address from the cache instead of the inner resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class TopicCacheResolver : AddressResolver
    {
        /// <summary>
        /// Pairs of (conversation index, resolved address), searched linearly; the shown code only
        /// adds entries, keeping the first result for each index.
        /// </summary>
        private List<Tuple<string,ResolvedAddress>> _conversationAddressCache;

        public TopicCacheResolver(IAddressResolverHelper helper, AddressResolver innerResolver)
            : base(helper, innerResolver)
        {
            _conversationAddressCache = new List<Tuple<string, ResolvedAddress>>();
        }

        public override void Resolve(List<AddressEntry> addressEntries, List<ResolvedAddress> nameResolutions)
        {
        }

        public override IEnumerable<ResolvedAddress> Resolve(MailItem mailItem, EResolveWhat what)
        {
            // The cache is consulted only for received-by lookups on items that have no EntryID
            // and no ReceivedByEntryID.
            if (what == EResolveWhat.ReceivedByOnly && mailItem.EntryID == null && mailItem.ReceivedByEntryID == null)
            {
                // Takes every cached key contained in this item's index and keeps the longest;
                // with keys "AB" and "ABCD" and index "ABCDEF", the entry for "ABCD" wins.
                var address = _conversationAddressCache
                    .Where(item => mailItem.ConversationIndex.Contains(item.Item1))
                    .OrderByDescending(item => item.Item1.Length).Select(item => item.Item2).FirstOrDefault();
                // A hit whose primary SMTP address fails validation is ignored, and the code falls
                // through to the inner resolver.
                if (address != null && galvadex.Client.COMAddin.OL.Legacy.CUtils.IsSingleEmailAddressValid(address.PrimarySmtpAddress))
                {
                    LogResolution(address.OriginalAddress, address.PrimarySmtpAddress);
                    return new []{address};
                }                
            }

            var ret = base.Resolve(mailItem, what);

            // Only an unambiguous result (exactly one address) is cached, and only if this exact
            // index is not cached yet.
            if (what == EResolveWhat.ReceivedByOnly && ret.Count() == 1 &&
                _conversationAddressCache.All(tup => tup.Item1 != mailItem.ConversationIndex))
            {
                _conversationAddressCache.Add(new Tuple<string, ResolvedAddress>(mailItem.ConversationIndex, ret.First()));
            }
            return ret;
        }
    }
}
