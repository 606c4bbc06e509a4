using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Microsoft.Office.Interop.Outlook;
using NLog;
using System.Linq;
using torvelia.Client.ToolbarUi;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// Composing messages.
    /// </summary>
    public static class Composing
    {
        /// <summary>
        /// Logger instance.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Does an action.
		/// </summary>
		/// <param name="action">Action.</param>
		/// <param name="description">Description.</param>
		/// <param name="mailItem">Mail item.</param>
        /// <param name="parentMessage">The message that was originally composed. Useful when the outlook MailItem is null, e.g. on forwards.</param>
        public static void DoAction(ComposeAction action, string description = null, _MailItem mailItem = null, SecureMessageViewModel parentMessage = null)
        {
            using (var handler = new CComContainer())
            {
                // Every action except NewSecure needs a parent item; New is rejected here too when
                // no item is passed, and with an item it creates nothing because DoOutlookAction
                // has no case for it.
                if (action != ComposeAction.NewSecure && mailItem == null)
                {
                    // Make sure that if an action requiring a parent mail item is invoked without one, it doesn't crash.
                    // This covers a case where someone filled up the space of emails and the plugin couldn't undo MS Office's 'creation'.
                    logger.Warn($"Attempt to do action {action} without a parent MailItem.");
                    return;
                }

                // Get the account associated with this action.
                SecureAccountBinding associationBinding = null;
                // Only NewSecure picks an account; replies and forwards keep the sender Outlook
                // assigns.
                if (action == ComposeAction.NewSecure)
                {
                    // For new actions, the description should be the associated account, otherwise, use the default.
                    if (description != null)
                    {
                        associationBinding = SecureAccountBinding.FromKey(description);
                    }
                    if (associationBinding == null)
                    {
                        // Use the default account, i.e. the top account, i.e. one specified in email2config.
                        associationBinding = SecureAccountBinding.All.FirstOrDefault(b => b.IsDefault);
                    }
                    if (associationBinding == null)
                    {
                        logger.Info("New secure action but no default account/any account. Proceeding to create new email.");
                    }
                }

                // The created item is registered with the container so its COM reference is
                // released when the using block ends, after the sender change.
                var result = handler.Add(DoOutlookAction(action, mailItem), "DoAction");
                if (associationBinding != null)
                {
                    // The sender is changed after Display has already shown the window.
                    result.ChangeSender(associationBinding.PortalUser);
                }
            }
        }

        /// <summary>
        /// Does Outlook action.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="mailItem">Mail item.</param>
        /// <returns>Result mail item</returns>
        private static _MailItem DoOutlookAction(ComposeAction action, _MailItem mailItem)
        {
            _MailItem result = null;
            // Actions without a case, including New and None, leave result null, so nothing is
            // displayed.
            switch (action)
            {
                case ComposeAction.NewSecure:
                    result = AddinModule.CurrentInstance.outlookApp.CreateItem(OlItemType.olMailItem);
                    logger.Info($"New secure MailItem created.");
                    break;
                case ComposeAction.ReplySecure:
                    result = mailItem.Reply();
                    logger.Info($"Reply to secure MailItem created Subject {mailItem.Subject}.");
                    break;
                case ComposeAction.ReplyAllSecure:
                    result = mailItem.ReplyAll();
                    logger.Info($"ReplyAll to secure MailItem created Subject {mailItem.Subject}.");
                    break;
                case ComposeAction.ForwardSecure:
                    result = mailItem.Forward();
                    logger.Info($"Forward secure MailItem created Subject {mailItem.Subject}.");
                    break;
            }
            if (result != null)
            {
                result.Display();
            }
            return result;
        }
    }
}
