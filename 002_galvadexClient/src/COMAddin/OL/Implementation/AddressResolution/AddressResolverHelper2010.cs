/*
 * Replaces the sender lookup with the mail item's Sender property. The property is read late-bound
 * through dynamic, so the member is found at run time, and an object without it throws a runtime
 * binder exception.
 */
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class AddressResolverHelper2010 : AddressResolverHelper2003
    {
        public AddressResolverHelper2010(Outlook._Application outlookApp)
            :base(outlookApp)
        {
        }
        public override Outlook.AddressEntry GetSenderAddress(Outlook.MailItem mailItem)
        {
            return ((dynamic)mailItem).Sender;
        }
    }
}
