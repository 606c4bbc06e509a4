/*
 * Looks up an Outlook AddressEntry for an address string by adding it as a recipient on a
 * temporary mail item and letting Outlook resolve it. The sender is found the same way, from the
 * item's SenderEmailAddress.
 */
using System;
using NLog;
using System.Diagnostics;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class AddressResolverHelper2003 : IAddressResolverHelper
    {
        private Outlook._Application outlookApp;
        private Random random = new Random();
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public AddressResolverHelper2003(Outlook._Application outlookApp)
        {
            this.outlookApp = outlookApp;
        }
        public virtual Outlook.AddressEntry GetSenderAddress(Outlook.MailItem mailItem)
        {
            string email = mailItem.SenderEmailAddress;
            return GetAddress(email);
        }

        /// <summary>
        /// Null or empty input returns null without touching Outlook. Any exception is logged at
        /// debug level and also returns null. Once the temporary item exists, the finally block
        /// passes it to TerminateBySubject whatever the outcome.
        /// </summary>
        public virtual Outlook.AddressEntry GetAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }
            using(var cContainer = new CComContainer())
            {
                Outlook.MailItem tempItem = null;
                try
                {
                    tempItem = cContainer.Add((Outlook.MailItem)outlookApp.CreateItem(Outlook.OlItemType.olMailItem));
                    // Random.Next(1, 999) yields 1 to 998, padded to three digits, so a draw of 7
                    // gives "Temporary PortalUser-007".
                    tempItem.Subject = string.Format("Temporary PortalUser-{0:000}", random.Next(1, 999));
                    Outlook.Recipients recipients = cContainer.Add(tempItem.Recipients);
                    Outlook.Recipient recipient = cContainer.Add(recipients.Add(address));
                    tempItem.Save();
                    bool resolved = recipient.Resolve();
                    if (resolved)
                    {
                        Outlook.AddressEntry addressEntry = recipient.AddressEntry;
                        // A resolved entry has its Type set to "EX" before it is returned; a
                        // recipient that does not resolve gives null.
                        addressEntry.Type = "EX";
                        return addressEntry;
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    logger.Debug(ex, string.Format("Unable to get AddressEntry for '{0}'.", address));
                    return null;
                }
                finally
                {
                    if (tempItem != null)
                        tempItem.TerminateBySubject();
                }
            }
        }
    }
}
