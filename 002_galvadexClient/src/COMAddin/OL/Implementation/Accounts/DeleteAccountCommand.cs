/*
 * Deletes the selected account once the user answers Yes. The binding is removed and saved, the
 * item leaves the view list, and the matching legacy activation is removed from CConfig when the
 * binding carries an activation guid. If the deleted binding was the default, the first activated
 * binding becomes the default both in storage and in the list, and the ribbon icons are reloaded.
 */
using torvelia.Client.ToolbarUi;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using System.Windows.Forms;
using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    /// <summary>
    /// Deletes an account.
    /// </summary>
    public class DeleteAccountCommand : BasicCommand
    {
        private AccountsList Vm;

        /// <summary>
        /// Initializes a new instance of the DeleteAccountCommand class.
        /// </summary>
        public DeleteAccountCommand(AccountsList vm) { this.Vm = vm; }

        public override void OnExecute(object parameter)
        {
            // SelectedActivation must be non-null, since its Name is read while the prompt text is
            // built.
            var activation = Vm.SelectedActivation;

            if (ToolbarMessage.ShowMessage(
                $"Are you sure you want to delete the activation to '{activation.Name}' for the email address '{activation.AccountEmailAddress}'.?\n\nDeleting an account will remove access to secure messages in MS Outlook®, but will not delete your account with the ZendaVo Platform. You can still access your secure messages through the Secure Message Center (Webmail). You can easily re-activate later by selecting a secure message in your MS Outlook® inbox.\n",
                "Confirm Deleting Account",
                EMail2MsgBoxType.selretecYesNo) == DialogResult.Yes)
            {
                SecureAccountBinding.Remove(activation.Binding);
                SecureAccountBinding.Save();

                // The selection is cleared before the item leaves Activations, so the view does
                // not keep a removed item selected.
                Vm.SelectedActivation = null;
                Vm.Activations.Remove(activation);

                // The cast expects the binding to be a SecureAccountBinding; a null or empty guid
                // skips the CConfig removal.
                string actguid = ((SecureAccountBinding)activation.Binding).ActivationGuid;
                if (!string.IsNullOrEmpty(actguid))
                    CConfig.RemoveActivation(CConfig.GetActivationByGUID(actguid));

                if (activation.Binding.IsDefault)
                {
                    //Make another one default
                    var newDefault = SecureAccountBinding.Activated.FirstOrDefault();

                    if (newDefault != null)
                    {
                        SecureAccountBinding.MakeDefault(newDefault);
                        // The list item is found by reference equality with the new default
                        // binding; if none matches, only storage changes.
                        var newdefactivation = Vm.Activations.FirstOrDefault(vm => vm.Binding == newDefault);
                        if (newdefactivation != null)
                        {
                            newdefactivation.IsDefault = true;
                        }
                    }
                }

                AddinModule.CurrentInstance.LoadPenIconsAndActivateRibbonButtons();
            }

        }
    }
}
