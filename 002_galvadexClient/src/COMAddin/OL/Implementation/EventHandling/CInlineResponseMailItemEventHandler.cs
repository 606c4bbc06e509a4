using Microsoft.Office.Interop.Outlook;


//we need to attach the already shown inline response item
namespace galvadex.Client.COMAddin.OL.Implementation.EventHandling
{
    public class CInlineResponseMailItemEventHandler : CMailItemEvents
    {
        /// <summary>
        /// Handlers are attached at construction because the inline response is already shown.
        /// </summary>
        public CInlineResponseMailItemEventHandler(MailItem mailItem)
        {
            AttachHandlers(mailItem);
        }
        public override EAttachedTo AttachedTo
        {
            get { return EAttachedTo.InlineResponse; }
        }
    }
}
