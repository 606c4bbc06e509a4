/*
 * Toggles the block state of the account selected in an AccountsList. An unblocked account is
 * blocked only after the user confirms, and SecureAccountBinding.Save persists the new flag. A
 * blocked account goes through the inherited Activate call, and its boolean result decides the new
 * status. That status string then picks the message step: any status other than allowed hides the
 * messages being read, while allowed starts retrieval of all messages for the account.
 */
using System;
using MelraRia.ClientLib.Utilities;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using System.Threading.Tasks;
using System.Linq;
using NLog;
using System.Windows.Forms;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Activations;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    /// <summary>
    /// Blocks account.
    /// </summary>
    public class BlockAccountCommand : UnblockActivationCommand
    {
        /// <summary>
        /// The list whose SelectedActivation is acted on; IsDeletable is written back to it after
        /// each change.
        /// </summary>
        private readonly AccountsList Vm;

        /// <summary>
        /// Initializes a new instance of the BlockAccountCommand class.
        /// </summary>
        public BlockAccountCommand(AccountsList vm) : base(null) { this.Vm = vm; }

        /// <summary>
        /// SelectedActivation must be non-null, because its Binding is read at once and a null
        /// selection throws before any dialog appears.
        /// </summary>
        public override async Task OnExecuteAsync(object arg)
        {
            var selected = Vm.SelectedActivation;
            var binding = selected.Binding;

            if (binding.IsBlocked == false) //If not blocked
            {
                if (ToolbarMessage.ShowMessage(
                    string.Format(MelraRiaResources.Instance["*Preferences.ConfirmBlockMessage"],
                    selected.Name, selected.AccountEmailAddress),
                    MelraRiaResources.Instance["Preferences.ConfirmBlockTitle"],
                    EMail2MsgBoxType.selretecYesNo) == System.Windows.Forms.DialogResult.No)
                {
                    // Declining leaves the binding unblocked, reports the status as allowed and
                    // returns before the message step, so nothing is hidden or retrieved.
                    selected.Status = EMail2ActStatus.e2asAllowed.ToString();
                    return;
                }

                binding.IsBlocked = true;
                selected.Status = EMail2ActStatus.e2asBlocked.ToString(); //To preserve behaviour with old code.
                SecureAccountBinding.Save();

                // True on this path, since IsBlocked was just set, so a newly blocked account
                // becomes deletable.
                Vm.IsDeletable = binding.IsBlocked;
            }
            else //If blocked
            {
                // The status follows only the boolean result, while IsDeletable below reads
                // IsBlocked again and so reflects whatever the call left on the binding.
                var result = await Activate(selected, selected.AccountFirstName, selected.AccountLastName);

                if (result)
                    selected.Status = EMail2ActStatus.e2asAllowed.ToString(); //To preserve behaviour with old code.
                else
                    selected.Status = EMail2ActStatus.e2asBlocked.ToString(); //To preserve behaviour with old code.

                Vm.IsDeletable = binding.IsBlocked;
            }

            // Statuses are compared as enum name strings, so a blocked account and a failed
            // reactivation both reach the hiding branch.
            if (selected.Status != EMail2ActStatus.e2asAllowed.ToString())
            {
                // If activation is blocked (potentially), clear messages on screen.
                foreach (var msg in SecureMessageViewModel.All)
                {
                    if (msg.IsReading)
                    {
                        MessageHiding.HideMessageIfNeeded(null, msg, null, true);
                        msg.State = PelleMexState.Empty;
                    }
                }
            }
            else
            {
                //If activation is allowed - auto sync all messages.
                MessageRetriever.RetrieveAll(selected.AccountEmailAddress, selected.PenGuid);
            }

        }
    }
}
