/*
 * Shows a modal recall dialog owned by the main window and reads the reason the user entered from
 * its view model.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    /// <summary>
    /// Contains code for message recall implementation.
    /// </summary>
    internal static class MessageRecall
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        internal static bool GetRecallReason(out string sReason)
        {
            sReason = string.Empty;

            var wpfForm = new RecallMessageForm();
            wpfForm.SetOwnerToMainWindow();
            var vm = new RecallMessageVm();
            wpfForm.DataContext = vm;
            // Only an explicit true result counts as confirmed. False or null leaves sReason empty
            // and returns false.
            if (wpfForm.ShowDialog() == true)
            {
                sReason = vm.Reason;
                return true;
            }
            return false;
        }
    }
}
