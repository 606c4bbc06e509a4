/*
 * Takes the command parameter as an hour, writes it to the expiry view model and sets
 * ShowHourPickers to false, so picking an hour also closes the picker.
 */
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using ViewModelBase = torvelia.Client.ToolbarUi.ViewModelBase;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class HourPickerCommand : BasicCommand
    {
        ExpiryDateViewModel vm;

        public HourPickerCommand(ExpiryDateViewModel vm)
        {
            this.vm = vm;
        }
        public override void OnExecute(object parameter)
        {
            // A boxed number or a numeric string such as "14" converts here.
            var hour = System.Convert.ToInt32(parameter);
            vm.Hour = hour;
            vm.ShowHourPickers = false;
        }
    }
}
