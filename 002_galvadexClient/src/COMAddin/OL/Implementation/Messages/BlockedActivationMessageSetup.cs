/*
 * Switches a message view model into the blocked-activation state: it offers the unblock action,
 * sets the error state, and fills subject and error text from localized resources.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public static class BlockedActivationMessageSetup
    {
        public static void SetupMessageForBlockedActivation(Microsoft.Office.Interop.Outlook._MailItem mailItem, SecureMessageViewModel message)
        {
            message.ShowUnblockActivation = true;
            message.SetError();
            message.Subject = MelraRiaResources.Instance["Message.Blocked.Title"];
            message.ErrorMessage = MelraRiaResources.Instance["Message.Blocked.Body"];
        }
    }
}
