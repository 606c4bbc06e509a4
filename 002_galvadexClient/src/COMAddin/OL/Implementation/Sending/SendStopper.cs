using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending
{
    public static class SendStopper
    {
        /// <summary>
        /// Stop sending.
        /// </summary>
        public static void Stop(_MailItem mailItem)
        {
            ((MailItem)mailItem).SetXHeader("Secure-Ignore", "true");
        }

        /// <summary>
        /// Determine if item is the currently sending item that the user wants to stop sending.
        /// </summary>
        /// <param name="mailItem">item being sent</param>
        /// <returns><c>true</c> if the send should be stopped.</returns>
        public static bool IsSendStopped(_MailItem mailItem)
        {
            // A null item is treated as not stopped rather than failing.
            if (mailItem == null) return false;
            return "true" == ((MailItem)mailItem).GetXHeader("Secure-Ignore");
        }
    }
}
