/*
 * Shows a modal 800 by 800 audit dialog centred on the main window. Its view model has two
 * commands: one audits files chosen or dropped by the user, the other looks up a hash code the
 * user types in. ShowDialog blocks until the dialog is closed.
 */
using System.Windows;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;

namespace galvadex.Client.COMAddin.OL.Implementation.Audit
{
	public class AuditDocumentCommand : BasicCommand
	{
		public override void OnExecute(object parameter)
		{
            var control = new AuditDocumentControl();
            var dlg = new PageDialog
            {
                Width = 800,
                Height = 800,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dlg.SetOwnerToMainWindow();
            var viewModel = new AuditDocumentViewModel();

            // Neither command is given an account binding, so both search every activated account.
            viewModel.AuditFileCommand = new OpenAndAuditDocCommand(viewModel);
            viewModel.AuditHashCodeCommand = new OpenAndAuditDocCommand(viewModel, isAdvancedMode: true);
            // With no default binding the null-conditional yields null, and the user name is left
            // unchanged.
            var firstName = SecureAccountBinding.Default?.UserSettings.FirstName;
            if (firstName != null) {
                viewModel.UserName = firstName;
            }
            control.DataContext = viewModel;

            dlg.Push(control, false);

            dlg.ShowDialog();
        }
	}
}
