/*
 * Toggles a composed message between secure and regular, asking for confirmation before it leaves
 * secure mode. The secure flag, the basic-user check and the reset of options all act on the
 * shared view model. As a result, the option values written here are the ones other commands on
 * that view model read next.
 */
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class SwitchToSecureCommand : BasicCommand
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private SecureMessageViewModel message;

        public SwitchToSecureCommand(SecureMessageViewModel viewModel)
        {
            this.message = viewModel;
        }

        public override void OnExecute(object parameter)
        {
            logger.Info("User clicked make secure.");

            // willBeSecure starts as the opposite of the current state, and MakeSecureAction may
            // override it for basic users below.
            var currentSecureStatus = message.IsSecure;
            var willBeSecure = !currentSecureStatus;

            if (currentSecureStatus) //test for changing from secure message to regular
            {
                Message questionMessage = new Message
                {
                    Body = MelraRiaResources.Instance[MelraRiaResourceKey.Outlook.DISCARD_SECURE_MESSAGE.TEXT],
                    Title = MelraRiaResources.Instance[MelraRiaResourceKey.Outlook.DISCARD_SECURE_MESSAGE.TITLE],
                    ConfirmButtonText = MelraRiaResources.Instance[MelraRiaResourceKey.Outlook.DISCARD_SECURE_MESSAGE.OK],
                    CancelButtonText = MelraRiaResources.Instance[MelraRiaResourceKey.Outlook.DISCARD_SECURE_MESSAGE.CANCEL],
                    IsCancelVisible = true,
                    IsAlternateVisible = false
                };

                var messageForm = new MessageForm() { DataContext = questionMessage };
                messageForm.ShowDialog();

                // Cancelling keeps the message secure: IsSecure is written back with its current
                // value and nothing else changes.
                if (questionMessage.IsCancelled)
                {
                    message.IsSecure = currentSecureStatus;
                    return;
                }
            }

            // There are three cases. A regular message from a basic user lets MakeSecureAction
            // decide the outcome. A secure message, already confirmed, drops to basic and regular.
            // A regular message from a user who is not basic becomes secure at once.
            if (currentSecureStatus == false && willBeSecure && message.PenInfo.IsBasic == true)
                willBeSecure = SecureMessageViewModel.MakeSecureAction(message);
            else if (currentSecureStatus && !willBeSecure)
            {
                message.SetBasic();
                message.IsSecure = false; //Don't make secure
            }
            else
            {
                message.IsSecure = true; //Make secure
            }

            // Becoming secure turns on tracking, reply, forward and shared tracking, and expands
            // the details. Otherwise reply and forward end on, tracking and shared tracking end
            // off, FYEO, confidential and expiry are cleared, and attachments and e-signature
            // documents are emptied. This also runs when MakeSecureAction returns false.
            if (willBeSecure)
            {
                message.Options.AllowTracking = true;
                message.Options.AllowReply = true;
                message.Options.AllowForward = true;
                message.Options.ShareTracking = true;
                message.IsDetailsExpanded = true;
            }
            else
            {
                message.Options.AllowTracking = true;
                message.Options.AllowReply = true;
                message.Options.AllowForward = true;
                message.Options.ShareTracking = false;
                message.Options.AllowTracking = false;
                message.Options.IsFYEO = false;
                message.Options.IsConfidential = false;
                message.Options.ExpiryDate = null;
                message.Options.IsExpirySet = false;
                message.ESignatureDocuments.Clear();
                message.Attachments.Clear();
                message.IsSecure = willBeSecure;
            }
        }
    }
}
