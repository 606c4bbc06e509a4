/*
 * Outlook item-context-menu handler that, while Enabled, passes a mail item to the inherited
 * AttachHandlers of CMailItemEvents; Enabled starts true.
 */
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System.Windows.Forms;

using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.EventHandling
{
    public class CApplicationMailItemEventHandler : CMailItemEvents
    {
        #region properties
        public bool Enabled { get; set; }
        #endregion

        #region constructor
        public CApplicationMailItemEventHandler()
        {
            Enabled = true;
        }

        public override EAttachedTo AttachedTo
        {
            get { return EAttachedTo.ItemContextMenu; }
        }
        #endregion

        #region handle the whole itemcontextmenu
        /// <summary>
        /// Empty: displaying the item context menu does nothing here, and attaching happens only
        /// through ApplicationItemContextMenuDisplay.
        /// </summary>
        public void adxOutlookAppEvents_ItemContextMenuDisplay(object sender, object commandBar, object target)
        {
        }
        #endregion

        #region handle any infobar in application context
        /// <summary>
        /// Returns without attaching when Enabled is false, so clearing Enabled stops new items
        /// being hooked.
        /// </summary>
        internal void ApplicationItemContextMenuDisplay(MailItem olMailItem)
        {
            if (!Enabled)
            {
                return;
            }
            
            AttachHandlers(olMailItem);
        }
        #endregion

    }
}
