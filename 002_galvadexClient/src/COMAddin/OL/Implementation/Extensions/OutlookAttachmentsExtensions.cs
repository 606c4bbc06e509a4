/*
 * Deletes every attachment from an Outlook Attachments collection.
 */
using Microsoft.Office.Interop.Outlook;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class OutlookAttachmentsExtensions
    {
        public static void Clear(this Attachments attachments) 
        {
            // The attachments are first copied into a list held by the container, so the deletes
            // do not run while the live COM collection is being enumerated.
            using(CComContainer cc = new CComContainer()) 
            {
                attachments.ToList<Attachment>(cc)
                    .ForEach(att => att.Delete());
            }            
        }
    }
}
