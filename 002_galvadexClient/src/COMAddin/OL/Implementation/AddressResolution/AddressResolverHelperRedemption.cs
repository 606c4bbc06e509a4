/*
 * Finds Outlook AddressEntry objects with Redemption. Each lookup opens a new RDO session attached
 * to the Outlook session's MAPIOBJECT and finds an RDOAddressEntry. GetOutlookAddressEntry then
 * converts that entry back to an Outlook AddressEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImpromptuInterface;
using Redemption;
using Outlook = Microsoft.Office.Interop.Outlook;
using AddressEntry = Microsoft.Office.Interop.Outlook.AddressEntry;
using NameSpace = Microsoft.Office.Interop.Outlook.NameSpace;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class AddressResolverHelperRedemption : IAddressResolverHelper
    {
        private Outlook.Application outlookApp;
        public AddressResolverHelperRedemption(Outlook.Application outlookApp)
        {
            this.outlookApp = outlookApp;
        }
        /// <summary>
        /// Reads the sender from the RDOMail wrapper of the item and returns null when Redemption
        /// reports no sender.
        /// </summary>
        public AddressEntry GetSenderAddress(Outlook.MailItem mailItem)
        {
            using (var cContainer = new CComContainer())
            {
                RDOSession session = cContainer.Add(RedemptionLoader.NewRdoSession());
                NameSpace outlookSession = cContainer.Add(mailItem.Session);
                session.MAPIOBJECT = outlookSession.MAPIOBJECT;
                var idList = new List<string>();
                foreach (RDOStore store in cContainer.AddRange(session.Stores.Cast<RDOStore>()))
                {
                    idList.Add(store.EntryID);
                }
                RDOAddressEntry entry = cContainer.Add((RDOMail)session.GetRDOObjectFromOutlookObject(mailItem)).Sender;
                if (entry != null)
                {
                    return GetOutlookAddressEntry(outlookSession, entry);
                }
                return null;
            }
        }

        /// <summary>
        /// Converts by EntryID through a late-bound GetAddressEntryFromID call on the namespace. If
        /// that throws for any reason, it returns the Redemption entry wrapped by ActLike, a proxy
        /// that exposes the Outlook AddressEntry interface over the RDO object.
        /// </summary>
        private static AddressEntry GetOutlookAddressEntry(NameSpace nameSpace, RDOAddressEntry addressEntry)
        {
            try
            {
                return ((dynamic)nameSpace).GetAddressEntryFromID(addressEntry.EntryID);
            }
            catch (Exception)
            {
                return addressEntry.ActLike<AddressEntry>();
            }
        }

        public AddressEntry GetAddress(string address)
        {
            using (var cContainer = new CComContainer())
            {
                RDOSession session = RedemptionLoader.NewRdoSession();
                NameSpace outlookSession = cContainer.Add(outlookApp.Session);
                session.MAPIOBJECT = outlookSession.MAPIOBJECT;
                
                // ResolveNameEx can yield several candidates; only the first is used, and an empty
                // result gives null.
                RDOAddressEntry addressEntry = session.AddressBook.ResolveNameEx(address).GetFirst();
                if (addressEntry != null)
                {
                    return GetOutlookAddressEntry(outlookSession, addressEntry);
                }
                return null;
            }
        }
    }
}
