/*
 * Reacts to items being added to a watched Outlook folder. Each added mail item is wrapped in a
 * SecureMessageViewModel that holds its body, either HTML or plain. Its item id is then checked
 * against the add-in's auto-retrieve cache, and a match hands the view model to the auto-retrieve
 * workflow. Change, remove and move notifications are overridden with empty bodies, so they do
 * nothing.
 */
using AddinExpress.MSO;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Workflow;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL
{
    public class adxOlItemsListEvents : ADXOutlookItemsEvents
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public adxOlItemsListEvents(AddinExpress.MSO.ADXAddinModule module) : base(module)
        {
        }

        /// <summary>
        /// Runs for each item added to the watched folder. Only mail items whose GetTorveliaItemId
        /// value is in the auto-retrieve cache start the workflow. Every other mail item is only
        /// logged.
        /// </summary>
        public override void ProcessItemAdd(object item)
        {
            // item can be IDispatch, which sucks.
            if (item == null || !(item is _MailItem))
                return;

            // Exceptions are logged and swallowed, so a failing item does not propagate back to
            // the event source.
            try
            {
                var mailItem = item as MailItem;
                var commsMessageViewModel = new SecureMessageViewModel();
                commsMessageViewModel.SetMailItem(mailItem);

                // This id is used for both the cache lookup and the log messages below.
                var torveliaItemId = mailItem.GetTorveliaItemId();

                // Only the HTML format uses HTMLBody and marks the notification as HTML. Every
                // other body format falls back to the plain Body text.
                if (mailItem.BodyFormat == OlBodyFormat.olFormatHTML)
                {
                    commsMessageViewModel.NotificationBody = mailItem.HTMLBody;
                    commsMessageViewModel.IsNotificationHtml = true;
                }
                else
                {
                    commsMessageViewModel.NotificationBody = mailItem.Body;
                    commsMessageViewModel.IsNotificationHtml = false;
                }

                // The view model is built for every mail item, but only the workflow call depends
                // on this lookup.
                if (AddinModule.CurrentInstance.AutoRetrieveCache.Contains(torveliaItemId))
                {
                    logger.Info($"Processing auto-retrieve for message with key: {torveliaItemId}.");
                    AutoRetrieveSentItemsWorkflow.ProcessAutoRetrieveSentItem(commsMessageViewModel);
                }
                else
                {
                    logger.Info($"Message with key: {torveliaItemId} was not found in auto-retrieve cache.");
                }
            }
            catch (System.Exception exception)
            {
                logger.Info(exception, nameof(ProcessItemAdd));
            }
        }

        public override void ProcessItemChange(object item)
        {
        }

        public override void ProcessItemRemove()
        {
        }

        public override void ProcessBeforeFolderMove(object moveTo, ADXCancelEventArgs e)
        {
        }

        public override void ProcessBeforeItemMove(object item, object moveTo, ADXCancelEventArgs e)
        {
        }
    }
}
