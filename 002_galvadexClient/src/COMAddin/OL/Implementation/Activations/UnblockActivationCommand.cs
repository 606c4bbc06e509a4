/*
 * Re-authenticates a blocked account binding for a secure message and, if that succeeds, retrieves
 * that account's messages. OnExecuteAsync calls Activate, then resolves the binding again in the
 * same way: the pen's binding first, otherwise the message's binding.
 */
using System;
using torvelia.Client.ToolbarUi;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
    public class UnblockActivationCommand : galvadex.client.OL.OutlookToolbar.Wpf.AsyncCommand
    {
        SecureMessageViewModel message;

        public UnblockActivationCommand(SecureMessageViewModel message)
        {
            this.message = message;
        }

        public override async Task OnExecuteAsync(object arg)
        {
            PenInformation selectedPen = message.PenInfo;
            string firstName = message?.PenInfo?.AccountFirstName;
            string lastName = message?.PenInfo?.AccountLastName;
            // Only a successful dialog leads to retrieval; a missing or unblocked binding gives
            // false here.
            bool wasActivated = await Activate(selectedPen, firstName, lastName);
            if (wasActivated)
            {
                var binding = selectedPen?.Binding
                    ?? message.Binding;
                if (binding != null)
                {
                    if (selectedPen != null)
                    {
                        // Writes the resolved binding back, so a pen that had none now holds the
                        // message's binding.
                        selectedPen.Binding = binding;
                    }
                    // The "D" format gives the hyphenated 32-digit form, matching the string the
                    // dialog received.
                    Messages.MessageRetriever.RetrieveAll(binding.PortalUser, binding.PortalGuid.ToString("D"));
                }
                else
                {
                    logger.Warn("Binding is null.");
                }
            }
        }

        protected async Task<bool> Activate(PenInformation selectedPen, string firstName, string lastName)
            {
            bool successful = false;

            var binding = selectedPen?.Binding
                ?? message.Binding;
            // The dialog is shown only for a blocked binding.
            if (binding != null && binding.IsBlocked)
            {
                var result = await Accounts.AccountAuthentication.AuthenticateInDialog(binding.PortalUser, $"{binding.PortalGuid}");
                // A null dialog result counts as failure.
                successful = result != null;
            }
            return successful;
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
