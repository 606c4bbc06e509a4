/*
 * Takes the command parameter as a minute, writes it to the expiry view model and sets
 * ShowMinutePickers to false, so picking a minute also closes the picker.
 */
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using System;
using ViewModelBase = torvelia.Client.ToolbarUi.ViewModelBase;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class MinutePickerCommand : BasicCommand
    {
        ExpiryDateViewModel vm;

        public MinutePickerCommand(ExpiryDateViewModel vm)
        {
            this.vm = vm;
        }
        public override void OnExecute(object parameter)
        {
            var minute = System.Convert.ToInt32(parameter);
            vm.Minute = minute;
            vm.ShowMinutePickers = false;
        }
    }
}
