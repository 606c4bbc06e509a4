/*
 * Opens the contact-support dialog with the report-error caption and title from the toolbar
 * resources, passing empty strings and a zero code for the other arguments, so no error details
 * are filled in.
 */
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.client.OL.OutlookToolbar.Wpf;


namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    public class ReportAnErrorCommand : BasicCommand
    {
        public ReportAnErrorCommand()
        {
        }

        public override void OnExecute(object parameter)
        {
            ToolbarErrors.ShowContactSupportDialog(Properties.Toolbar.tbrReportErrorCaption,
                                                   Properties.Toolbar.tbrReportErrorTitle,
                                                   "", 0, "", "");
        }
    }
}
