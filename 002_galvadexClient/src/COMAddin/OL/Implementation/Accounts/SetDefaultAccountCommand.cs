/*
 * Makes the selected account the default. When its view item already reports IsDefault, the
 * binding is made default and saved, and every other item in the list is cleared. Otherwise only
 * the item's IsDefault is set, with no storage change here.
 */
using torvelia.Client.ToolbarUi;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    public class SetDefaultAccountCommand : BasicCommand
    {
        private AccountsList vm;

        public SetDefaultAccountCommand(AccountsList vm)
        {
            this.vm = vm;
        }

        public override void OnExecute(object parameter)
        {
            var activation = vm.SelectedActivation;

            if (activation.IsDefault)
            {
                SecureAccountBinding.MakeDefault(activation.Binding, true);
                SecureAccountBinding.Save();

                foreach (var act in vm.Activations)
                {
                    if (act.IsDefault && act != activation)
                        act.IsDefault = false;
                }
            }
            else
            {
                activation.IsDefault = true;
            }
        }
    }
}
