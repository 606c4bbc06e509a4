/*
 * Carries the Outlook mail item that a full-refresh event hands to its handlers.
 */
using System;

namespace galvadex.Client.COMAddin.OL.Panes
{
    public class FullRefreshEventArgs : EventArgs
    {
        /// <summary>
        /// Outlook mail item
        /// </summary>
        public Microsoft.Office.Interop.Outlook._MailItem MailItem { get; set; }
    }
}
