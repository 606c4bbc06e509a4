using Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL
{
    public static class MailItemCopyExtensions
    {
        /// <summary>
        /// The item as a MailItem: the same wrapper when it is one, otherwise a new wrapper of the
        /// same COM object, which the container holds and releases.
        /// </summary>
        public static MailItem GetRealOrCopy(this _MailItem mailItem, CComContainer cc)
        {
            if (mailItem == null) return null;
            return mailItem as MailItem ?? cc.Add(mailItem.CopyRCW()) as MailItem;
        }
    }
}
