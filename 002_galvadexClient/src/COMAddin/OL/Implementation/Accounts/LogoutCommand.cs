/*
 * Logs out the account binding selected in an AccountsList. It hides that binding's messages,
 * clears and saves its tokens, stops sent-sync, drops its session and updates the list's display.
 */
using System;
using torvelia.Client.ToolbarUi;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    internal class LogoutCommand : BasicCommand
    {
        private AccountsList vm;

        public LogoutCommand(AccountsList vm) {
            this.vm = vm;
        }

        public override void OnExecute(object parameter) {
            try
            {
                // If nothing is selected or the selection has no binding, the method returns with
                // nothing changed.
                var binding = vm.SelectedActivation?.Binding;
                if (binding == null) return;

                foreach (SecureMessageViewModel msgVM in SecureMessageViewModel.All)
                {
                    if (msgVM == null)
                        continue;

                    // A message is hidden when either its pen info's binding or its own binding is
                    // the same object as the selected binding.
                    if (msgVM.PenInfo?.Binding == binding || msgVM.Binding == binding) {
                        logger.Info($"Hiding message {msgVM.MessageGuid} because user is logging out.");
                        Implementation.Messages.MessageHiding.HideMessageIfNeeded(null, msgVM, null, true);
                        msgVM.State = PelleMexState.Hidden;
                    }
                }
                // The tokens are set to null and then saved, so the stored binding keeps no
                // tokens.
                binding.AuthToken = null;
                binding.SessionToken = null;
                SecureAccountBinding.Save();

                // Sent-sync is stopped only if it is currently on for this binding.
                if (AddinModule.CurrentInstance.SentSync.IsSyncSentOn((SecureAccountBinding)binding))
                    AddinModule.CurrentInstance.SentSync.Stop((SecureAccountBinding)binding);
                AddinModule.CurrentInstance.Sessions.RemoveSession(binding);
                this.vm.IsLogoutVisible = false;
                this.vm.SelectedActivation.RecalcLongDisplayText();
                logger.Info($"User logged out: {binding.PortalUser} [{binding.ServiceSettings?.ServiceName} / {binding.PortalGuid}]");
                
            }
            catch (Exception exc) {
                // Any exception is logged, and the steps after the failing one are skipped.
                logger.Error(exc);
            }

        }

        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
