/*
 * Contract for turning a mail item's sender, or an address string, into an Outlook AddressEntry.
 */
using Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public interface IAddressResolverHelper
    {
        AddressEntry GetSenderAddress(MailItem mailItem);
        AddressEntry GetAddress(string address);
    }
}
