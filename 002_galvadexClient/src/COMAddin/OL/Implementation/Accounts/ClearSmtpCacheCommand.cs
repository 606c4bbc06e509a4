/*
 * Resets cached account state in a fixed order. The alias cache is dropped, every legacy
 * activation loses its stored Outlook entry id and the activations are saved, and a notice is
 * shown. Then every SecureAccountBinding has its session token cleared, and the bindings are saved
 * once.
 */
using torvelia.Client.ToolbarUi.Resources;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    /// <summary>
    /// Clear out the SMTP cache from the CActivations
    /// </summary>
    public class ClearSmtpCacheCommand : BasicCommand
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public override void OnExecute(object parameter)
        {
            logger.Info("Clearing SMTP cache.");

            COlState.RemoveAliasesCache();

            foreach (var act in CConfig.activations.activationGUIDs)
            {
                // With EntryId empty, UpgradeActivationsToBindings falls back to finding the
                // Outlook account by its email address.
                CConfig.GetActivationByGUID(act).EntryId = null;
            }

            CConfig.SaveActivations();
            

            ToolbarMessage.ShowMessage(ToolbarCommon.ClearSmtpCacheDialogBody,
            ToolbarCommon.ClearSmtpCacheDialogTitle,
            EMail2MsgBoxType.selretecOK);

            foreach (var bind in SecureAccountBinding.All)
            {
                //Get new session token
                bind.SessionToken = null;
            }

            SecureAccountBinding.Save();

        }
    }
}
