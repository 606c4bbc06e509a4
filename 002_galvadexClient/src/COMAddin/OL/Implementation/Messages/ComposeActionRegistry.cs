using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Legacy;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// Class to determine next action to take on compose.
    /// </summary>
    public static class ComposeActionRegistry
    {
        /// <summary>
        /// Pops the pending action and clears it.
        /// </summary>
        /// <param name="binding">Account binding for the action.</param>
        /// <returns>Action to take.</returns>
        public static ComposeAction Pop(out SecureAccountBinding binding)
        {
            // Pop reads and resets both the action and the binding, so each pushed action is
            // consumed once; a second Pop returns None and null.
            var result = action;
            action = ComposeAction.None;
            binding = ComposeActionRegistry.binding;
            ComposeActionRegistry.binding = null;
            return result;
        }

        /// <summary>
        /// Gets an action based on the ribbon button id.
        /// </summary>
        /// <param name="buttonId">Button identifier.</param>
        /// <param name="description">Description.</param>
        /// <returns>Action to perform.</returns>
        public static ComposeAction Push(int buttonId, string description)
        {
            logger.Info($"Button ID: {buttonId}, source description: {description}.");
            // The button-id overload sets the action but leaves any previously stored binding
            // untouched, so a later Pop can return a binding from an earlier push.
            return action = ButtonIdToComposeAction(buttonId);
        }

        /// <summary>
        /// Convert the button ID to a compose action.
        /// </summary>
        /// <returns>The compose action.</returns>
        /// <param name="buttonId">Button identifier.</param>
        public static ComposeAction ButtonIdToComposeAction(int buttonId)
        {
            ComposeAction a;
            // Unknown ids map to None and overwrite any pending action when called through Push.
            switch (buttonId)
            {
                case 0:
                    a = ComposeAction.NewSecure;
                    break;
                case 1757:
                    a = ComposeAction.New;
                    break;
                case 354:
                    a = ComposeAction.ReplySecure;
                    break;
                case 355:
                    a = ComposeAction.ReplyAllSecure;
                    break;
                case 356:
                    a = ComposeAction.ForwardSecure;
                    break;
                default:
                    a = ComposeAction.None;
                    logger.Info($"Unrecognized default action. Don't recognize button ID: {buttonId}.");
                    break;
            }
            return a;
        }

        /// <summary>
        /// Pushes the specified action onto the stack of actions.
        /// </summary>
        /// <param name="action">Action to push.</param>
        /// <param name="description">Description of source of action (useful for troubleshooting).</param>
        public static void Push(ComposeAction action, string description)
        {
            logger.Info($"User action: {action}, source description: {description}.");
            ComposeActionRegistry.action = action;
            // Parse out the account binding, if any, from the description. This is associated with the next action.
            var newBinding = SecureAccountBinding.FromKey(description);
            // A description that does not parse as an account key keeps the previous binding
            // rather than clearing it.
            if (newBinding != null)
            {
                // Store it for later reference. Store the account binding associated with the action, because the
                // action may be fetched later than the push action.
                binding = newBinding;
            }
        }

        /// <summary>
        /// Converts the compose action to the legacy enum EInspectorAction.
        /// </summary>
        /// <returns>The e action.</returns>
        /// <param name="action">Action.</param>
        public static EInspectorAction ToEAction(ComposeAction action)
        {
            switch (action)
            {
                case ComposeAction.NewSecure:
                    return EInspectorAction.iaNewSELRETEC;
                case ComposeAction.New:
                    return EInspectorAction.iaNewMail;
                case ComposeAction.ReplySecure:
                    return EInspectorAction.iaReplayMail;
                case ComposeAction.ReplyAllSecure:
                    return EInspectorAction.iaReplyAllMail;
                case ComposeAction.ForwardSecure:
                    return EInspectorAction.iaForwardMail;
                default:
                    return EInspectorAction.iaUnknown;
            }
        }

        /// <summary>
        /// Converts a mailmessage object.
        /// </summary>
        /// <returns>The compose action.</returns>
        public static ComposeAction ToComposeAction(EMail2MsgType eMail2MsgType)
        {
            switch (eMail2MsgType)
            {
                case EMail2MsgType.compose:
                    return ComposeAction.NewSecure;
                case EMail2MsgType.forward:
                    return ComposeAction.ForwardSecure;
                case EMail2MsgType.reply:
                    return ComposeAction.ReplySecure;
                case EMail2MsgType.replyAll:
                    return ComposeAction.ReplyAllSecure;
                default:
                    return ComposeAction.None;
            }
        }

        #region Private Fields

        /// <summary>
        /// Static state shared by all callers; one pending action and binding exist at a time, and
        /// a newer push replaces an unconsumed one.
        /// </summary>
        private static ComposeAction action = ComposeAction.None;

        /// <summary>
        /// Backup the account binding.
        /// </summary>
        private static SecureAccountBinding binding = null;

        /// <summary>
        /// Logger.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
