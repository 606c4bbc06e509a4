/*
 * Two toolbar commands for the error-report dialog. The first closes the dialog with a true
 * result, but only once the view model holds an email address. The second opens the add-in's log
 * path in the default browser.
 */
using torvelia.Client.ToolbarUi;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.ErrorReporting
{
    public class ContactSupportCommand : BasicCommand
    {
        private readonly ReportErrorVm Vm;

        public ContactSupportCommand(ReportErrorVm vm)
        {
            Vm = vm;
        }

        public override void OnExecute(object parameter)
        {
            // A null or empty address keeps the dialog open and shows a prompt instead of closing
            // it.
            if (string.IsNullOrEmpty(Vm.EmailAddress))
            {
                ToolbarMessage.ShowMessage("Please include an email address where you can be reached.",
                    "PortalUser Missing", EMail2MsgBoxType.selretecOK);
                return;
            }
            RaiseCloseRequested(true);
        }
    }

    public class ViewSupportInfoCommand : BasicCommand
    {
        public override void OnExecute(object parameter)
        {
            CUtils.OpenDefaultBrowser(AddinModule.LogPath);
        }
    }
}
