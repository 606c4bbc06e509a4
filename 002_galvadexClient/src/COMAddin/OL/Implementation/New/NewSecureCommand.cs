/*
 * Opens a new secure compose action tagged with the given account's key, which is null when no
 * account is given.
 */
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace galvadex.Client.COMAddin.OL.Implementation.New
{
    internal class NewSecureCommand : BasicCommand
    {
        private string description;

        public NewSecureCommand(SecureAccountBinding binding)
        {
            this.description = binding?.GetKey();
        }

        /// <summary>
        /// The key must be pushed before DoAction runs the same NewSecure action.
        /// </summary>
        public override void OnExecute(object parameter)
        {
            ComposeActionRegistry.Push(ComposeAction.NewSecure, description);
            Composing.DoAction(ComposeAction.NewSecure);
        }
    }
}
