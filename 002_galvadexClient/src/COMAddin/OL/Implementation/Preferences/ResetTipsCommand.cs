/*
 * Resets the first-action tutorial flags to none and persists the settings before showing a
 * confirmation message, so the reset is already saved when the user sees it.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Dialogs;

namespace galvadex.Client.COMAddin.OL.Implementation.Preferences
{
    public class ResetTipsCommand : BasicCommand
    {
        public override void OnExecute(object parameter)
        {
            CConfig.settings.firstActionsFlags = Legacy.Utils.EFirstActionTutorial.fatNone;
            CConfig.SaveSettings();

            ToolbarMessage.ShowMessage(
                ToolbarCommon.ResetTipsConfirmationDialogBody,
                ToolbarCommon.ResetTipsConfirmationDialogTitle,
                EMail2MsgBoxType.selretecOK);
        }
    }
}
