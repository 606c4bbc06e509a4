/*
 * Configure stores a new ShowPenInfoCommand on the view model and returns the same control so
 * calls can chain. Running the command opens a RegistrationForm owned by the main window, bound to
 * a view model built from the pellemex, and blocks until it closes.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.client.OL.OutlookToolbar.Wpf;
using System.Windows;
using System.Windows.Forms.Integration;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    public static class PelleMexExtensions 
    {
        public static WpfPelleMexControl Configure(this WpfPelleMexControl pelleMex, SecureMessageViewModel viewModel)
        {
            viewModel.ShowPenInformationCommand = new ShowPenInfoCommand(viewModel);
            return pelleMex;
        }
    }

    public class ShowPenInfoCommand : BasicCommand
    {
        private readonly SecureMessageViewModel vm;

        public ShowPenInfoCommand(SecureMessageViewModel vm)
        {
            this.vm = vm;
        }

        public override void OnExecute(object parameter)
        {
            var form = new RegistrationForm();
            form.SetOwnerToMainWindow();

            
            form.DataContext = RegistrationViewModel.FromPelleMex(vm);
            // Lets the WPF window receive keyboard input while it is shown from the add-in's
            // Windows Forms host.
            ElementHost.EnableModelessKeyboardInterop(form);
            form.ShowDialog();
        }
    }
}
