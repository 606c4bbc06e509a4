/*
 * Starts a named Outlook transaction tied to the view model, fetches the message's mail item
 * inside a COM container and hands it to the pane's selection-change continuation. OnExecute uses
 * transaction code RFRSH and no cancellation. RetryLoad uses RETRY, passes the message's own token
 * and calls ContinueSelectionChangeWithoutTReset instead.
 */
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;
using System.Threading;
using Outlook = Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    /// <summary>
    /// Reloads the pellemex for the message it was created with, through the pane's
    /// selection-change path.
    /// </summary>
    public class RefreshPelleMexCommand : BasicCommand
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private SecureMessageViewModel message;
        private WpfPelleMexControl control;

        public RefreshPelleMexCommand(WpfPelleMexControl control, SecureMessageViewModel message)
        {
            this.control = control;
            this.message = message;
        }

        public override void OnExecute(object arg)
        {
            // The container's lifetime covers both the mail-item fetch and the selection-change
            // call that uses the item.
            using (CComContainer ctr = new CComContainer())
            {
                var transaction = OutlookTransaction.Start("RFRSH", $"Refresh PelleMex");

                transaction.ViewModel = message;

                var email = message.GetMailItem(ctr);

                control.ContinueSelectionChange(email, CancellationToken.None);
            }
        }

        public void  RetryLoad(SecureMessageViewModel msg)
        {
            using (CComContainer ctr = new CComContainer())
            {
                var transaction = OutlookTransaction.Start("RETRY", $"Refresh PelleMex");

                transaction.ViewModel = msg;

                // Set on msg before the reload starts, so the retried load runs with shared
                // sent-items read rights disabled.
                msg.DisableSharedSentItemsReadRights = true;
                
                var email = message.GetMailItem(ctr);

                control.ContinueSelectionChangeWithoutTReset(email, msg.Token);
            }

        }
    }

}
